using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
	/// <summary>
	/// The assets that Resources.Load finds, as Unity would import them from the Resources folders,
	/// with blank art: the truck and trailer prefabs with every child and component the scripts reach,
	/// paint textures, add-ons, the route pieces, the park spot, the tutorial, the reflection cubemap
	/// and the post-processing profile. The project's own layers are set here too.
	/// </summary>
	public static class Prefabs
	{
		public static readonly string[] Trucks = { "Volvo", "Renault", "Daf", "Iveco", "Ford", "Mercedes", "Scania" };
		public static readonly string[] Trailers = { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" };
		public static readonly string[] Colors = { "Red", "Yellow", "Orange", "Green", "Blue", "Grey" };

		/// <summary>
		/// The ground's plain material, which CheckSplat puts back on a ground piece it leaves.
		/// </summary>
		public static Material Grass;

		/// <summary>
		/// A wiper's sweep: one 1.5 s clip, as long as the wiper sound, whose events call
		/// WiperAnim.StartFrame at its start and EndFrame at its end.
		/// </summary>
		static readonly RuntimeAnimatorController WiperSweep = new RuntimeAnimatorController
		{
			name = "Wiper",
			animationClips = new[]
			{
				new AnimationClip
				{
					name = "Sweep",
					length = 1.5f,
					events = new[] { new AnimationEvent { time = 0, functionName = "StartFrame" }, new AnimationEvent { time = 1.5f, functionName = "EndFrame" } }
				}
			}
		};

		public static void Load()
		{
			string[] layers = { "PlayerBlock", "World", "Road", "Props", "Buildings", "Tree", "FarPlane", "Upgrade" };
			for (int i = 0; i < layers.Length; i++)
				EngineLoop.SetLayer(layers[i], 8 + i);
			Grass = Material("Grass");
			foreach (string truck in Trucks)
				Resources.Add("Truck/" + truck, Truck(truck));
			foreach (string trailer in Trailers)
				Resources.Add("Trailer/" + trailer, Trailer(trailer));
			foreach (string color in Colors)
				Resources.Add("Truck/Colors/" + color, new Texture2D { name = color });
			foreach (string item in new[] { "Top/1", "Top/2", "Middle/1", "Middle/2", "Middle/3", "Bottom/1", "Bottom/2", "Bottom/3" })
			{
				GameObject prefab = Prefab(item.Replace("/", ""));
				prefab.AddComponent<MeshRenderer>().sharedMaterial = Material(prefab.name);
				Resources.Add("Truck/Upgrade/" + item, prefab);
			}
			Resources.Add("Navigation", Navigation());
			GameObject park = Prefab("ParkSpot");
			park.AddComponent<ParkSpot>();
			Box(park, "", new Vector3(4, 4, 14));
			Resources.Add("ParkSpot", park);
			GameObject tutorial = Prefab("Tutorial");
			Add<Text>(tutorial, "Start/Page1/Shadow/Welcome");
			Resources.Add("Tutorial", tutorial);
			Resources.Add("Cubemap", new Cubemap { name = "Cubemap" });
			Resources.Add("PostProfile", new PostProcessingProfile { name = "PostProfile" });
		}

		static GameObject Truck(string name)
		{
			GameObject t = Prefab(name);
			t.tag = "Player";
			Make(t, "", typeof(Rigidbody), typeof(RCC_CarControllerV3), typeof(TruckDamage));
			Box(t, "", new Vector3(2.6f, 3.8f, 7f), false);
			Make(t, "Chassis", typeof(RCC_Chassis));
			Renderer(t, "Chassis/Body", Material(name + "Body"));
			Make(t, "Chassis/Body", typeof(BoxCollider));
			Renderer(t, "Chassis/Head", Material(name + "Head"));
			Transform head = Make(t, "Chassis/Head", typeof(ConfigurableJoint), typeof(Rigidbody)).transform;
			head.localPosition = new Vector3(0, 1.85f, 1.7f);
			// These models come with their cab turned -90 degrees on X, as RescueTruck puts it back.
			head.localRotation = Quaternion.Euler(Array.IndexOf(new[] { "Daf", "Iveco", "Ford", "Renault", "Scania" }, name) < 0 ? 0 : -90, 0, 0);
			Renderer(t, "Chassis/Head/Interior/Interior", Material(name + "Interior"));
			Renderer(t, "Chassis/Head/Interior/Wheel", Material(name + "Wheel"));
			Material drops = Material("RainDrops");
			Renderer(t, "Chassis/Head/Interior/Wiper/!Rain", drops);
			Renderer(t, "Chassis/Head/Interior/Wiper/!Rain2", drops);
			foreach (string wiper in new[] { "Wiper1", "Wiper2" })
				Make(t, "Chassis/Head/Interior/Wiper/!" + wiper, typeof(Animator), typeof(WiperAnim)).GetComponent<Animator>().runtimeAnimatorController = WiperSweep;
			// MirrorCamera renders its camera by hand, so the engine does not render it too.
			Make(t, "Chassis/Head/Interior/Mirror", typeof(Camera), typeof(MirrorCamera)).GetComponent<Camera>().enabled = false;
			Make(t, "Chassis/Head/Upgrade/Top");
			Make(t, "Chassis/Upgrade/Middle");
			Make(t, "Chassis/Upgrade/Bottom");
			Make(t, "Chassis/Shadow");
			Make(t, "Chassis/!Lights", typeof(Light));
			Make(t, "Static/ConnectPoint").transform.localPosition = new Vector3(0, 1.2f, -2.6f);
			foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
			{
				Make(t, "Wheel Colliders/" + wheel, typeof(RCC_WheelCollider));
				Make(t, "Wheel Models/" + wheel);
			}
			// The truck's sensing box: stations and depots react to it, and it offers the hitch when it meets
			// a trailer's ConnectCollider.
			Box(t, "PlayerTraffic", new Vector3(2.6f, 3.8f, 7f)).gameObject.tag = "PlayerTraffic";
			Make(t, "PlayerTraffic", typeof(ConnectCollider));
			foreach (string part in new[] { "Sounds", "All Contact Particles", "All Audio Sources", "COM" })
				Make(t, part);
			Make(t, "CameraPos").transform.localPosition = new Vector3(-0.5f, 2.6f, 2.2f);
			Box(t, "SplatCheck", new Vector3(60, 20, 60));
			Add<CheckSplat>(t, "SplatCheck").grass = Grass;
			return t;
		}

		static GameObject Trailer(string name)
		{
			GameObject t = Prefab(name);
			t.tag = "Trailer";
			Make(t, "", typeof(Rigidbody), typeof(ConfigurableJoint), typeof(RCC_TruckTrailer));
			Renderer(t, "Chassis/Body", Material(name));
			Make(t, "Chassis/Shadow");
			Box(t, "Collider", new Vector3(2.6f, 4f, 13f), false).center = new Vector3(0, 2, 0);
			Make(t, "Static/ConnectPoint").transform.localPosition = new Vector3(0, 0, 6);
			Box(t, "Static/ConnectCollider", Vector3.one).transform.localPosition = new Vector3(0, 0, 6);
			foreach (string wheel in new[] { "LF", "LM", "LR", "RF", "RM", "RR" })
			{
				Make(t, "Wheel Colliders/" + wheel, typeof(RCC_WheelCollider));
				Make(t, "Wheel Models/" + wheel);
			}
			return t;
		}

		/// <summary>
		/// The route pieces Init.SetNavigation copies: each city's Exit and Enter (one drawn from the
		/// depot out, the Enter taken in reverse), a lane a direction for each highway (the reverse
		/// lane keeps the points' order and has IsArrowsStraight off), and a Junction piece where a
		/// route passes through a city. Each road and junction lists the jobs whose shortest route
		/// uses it. The root sits as Init places the route's root, so copies land where drawn.
		/// </summary>
		static GameObject Navigation()
		{
			GameObject nav = Prefab("Navigation");
			nav.transform.position = new Vector3(0, -2, 0);
			nav.transform.rotation = Quaternion.Euler(180, 0, 0);
			Make(nav, "Roads");
			Make(nav, "Junction");
			string[] cities = Roads.Cities;
			for (int c = 0; c < cities.Length; c++)
			{
				Spline(nav, "City/" + cities[c] + "Exit", Roads.Depot(c), Roads.Node(c));
				Spline(nav, "City/" + cities[c] + "Enter", Roads.Depot(c), Roads.Node(c));
			}
			for (int h = 0; h < Roads.Highways.GetLength(0); h++)
			{
				int a = Roads.Highways[h, 0], b = Roads.Highways[h, 1];
				Spline(nav, "Roads/" + cities[a] + cities[b], Roads.Node(a), Roads.Node(b)).AddComponent<NavigationPath>();
				Spline(nav, "Roads/" + cities[b] + cities[a], Roads.Node(a), Roads.Node(b)).AddComponent<NavigationPath>().IsArrowsStraight = false;
			}
			for (int from = 0; from < cities.Length; from++)
				for (int to = 0; to < cities.Length; to++)
				{
					List<int> route = Roads.Route(from, to);
					for (int k = 1; k < route.Count; k++)
					{
						Use(nav.transform.Find("Roads/" + cities[route[k - 1]] + cities[route[k]]).gameObject, from, to);
						if (k == route.Count - 1)
							continue;
						Vector3 node = Roads.Node(route[k]);
						string junction = "Junction/" + cities[route[k - 1]] + cities[route[k]] + cities[route[k + 1]];
						if (!nav.transform.Find(junction))
							Spline(nav, junction, node + (Roads.Node(route[k - 1]) - node).normalized * 100, node, node + (Roads.Node(route[k + 1]) - node).normalized * 100).AddComponent<NavigationPath>();
						Use(nav.transform.Find(junction).gameObject, from, to);
					}
				}
			return nav;
		}

		/// <summary>
		/// A spline through the points, drawn 3 above the road; halfway points are added between them.
		/// </summary>
		public static GameObject Spline(GameObject parent, string path, params Vector3[] points)
		{
			GameObject spline = Make(parent, path, typeof(CurvySpline));
			for (int i = 0; i < points.Length * 2 - 1; i++)
			{
				Vector3 point = i % 2 == 0 ? points[i / 2] : (points[i / 2] + points[i / 2 + 1]) / 2;
				Place(spline, "CP" + i, point + Vector3.up * 3, 0, typeof(CurvySplineSegment));
			}
			return spline;
		}

		static void Use(GameObject piece, int from, int to)
		{
			NavigationPath path = piece.GetComponent<NavigationPath>();
			if (path.NavigateTo == null)
				path.NavigateTo = new List<NavigationPath.Navigate>();
			NavigationPath.Navigate navigate = path.NavigateTo.Find(n => (int)n.From == from);
			if (navigate == null)
				path.NavigateTo.Add(navigate = new NavigationPath.Navigate { From = (Custom.Cities)from, To = new List<Custom.Cities>() });
			navigate.To.Add((Custom.Cities)to);
		}
	}
}
