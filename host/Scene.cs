using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds scene objects in code, as Unity would load them from a scene file. A path "A/B/C" is
	/// made below a parent, reusing the objects already there; a segment that starts with '!' is made
	/// inactive. Objects below a UI root get a RectTransform.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// The roots of the scene being built, inactive ones included, so commands can reach any path.
		/// </summary>
		public static readonly List<GameObject> Roots = new List<GameObject>();

		/// <summary>
		/// A scene root, made inactive so that nothing on it wakes before the whole scene is there.
		/// </summary>
		public static GameObject Root(string name)
		{
			GameObject root = Prefab(name);
			Roots.Add(root);
			return root;
		}

		/// <summary>
		/// An inactive root for a prefab, to be passed to Resources.Add.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			return root;
		}

		public static GameObject Make(GameObject parent, string path, params Type[] components)
		{
			Transform t = parent.transform;
			Transform top = parent.transform;
			while (top.parent)
				top = top.parent;
			bool ui = top.name == "UI";
			foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				string name = part.TrimStart('!');
				Transform child = t.Find(name);
				if (child == null)
				{
					GameObject o = new GameObject(name);
					if (ui)
						o.AddComponent<RectTransform>();
					o.transform.SetParent(t, false);
					if (part.StartsWith("!"))
						o.SetActive(false);
					child = o.transform;
				}
				t = child;
			}
			foreach (Type type in components)
				t.gameObject.AddComponent(type);
			return t.gameObject;
		}

		public static T Add<T>(GameObject parent, string path) where T : Component
		{
			return Make(parent, path, typeof(T)).GetComponent<T>();
		}

		/// <summary>
		/// An object placed in world space: position and heading (degrees about the vertical axis).
		/// </summary>
		public static GameObject Place(GameObject parent, string path, Vector3 position, float heading = 0, params Type[] components)
		{
			GameObject o = Make(parent, path, components);
			o.transform.position = position;
			o.transform.rotation = Quaternion.Euler(0, heading, 0);
			return o;
		}

		public static Text Text(GameObject parent, string path, string text = "")
		{
			Text t = Add<Text>(parent, path);
			t.text = text;
			return t;
		}

		/// <summary>
		/// A button whose onClick calls the given handler, as bound in the editor.
		/// </summary>
		public static Button Button(GameObject parent, string path, UnityAction onClick = null)
		{
			Button b = Make(parent, path, typeof(Image), typeof(Button)).GetComponent<Button>();
			if (onClick != null)
				b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>
		/// A toggle in a group: the group's other toggles go off when it goes on, then onChanged runs.
		/// </summary>
		public static Toggle Toggle(GameObject parent, string path, UnityAction onChanged)
		{
			Toggle toggle = Make(parent, path, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(on =>
			{
				if (!on)
					return;
				foreach (Transform sibling in toggle.transform.parent)
				{
					Toggle other = sibling.GetComponent<Toggle>();
					if (other && other != toggle)
						other.isOn = false;
				}
			});
			toggle.onValueChanged.AddListener(on => onChanged());
			return toggle;
		}

		public static BoxCollider Box(GameObject parent, string path, Vector3 size, bool trigger = true)
		{
			BoxCollider box = Add<BoxCollider>(parent, path);
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		public static MeshRenderer Renderer(GameObject parent, string path, Material material)
		{
			MeshRenderer renderer = Add<MeshRenderer>(parent, path);
			renderer.sharedMaterial = material;
			return renderer;
		}

		public static Material Material(string name, string shader = "Standard")
		{
			Material material = new Material(Shader.Find(shader));
			material.name = name;
			return material;
		}

		/// <summary>
		/// A path of the scene, inactive objects included: an active match first, else one below a root.
		/// </summary>
		public static GameObject Find(string path)
		{
			path = path.Trim().TrimEnd('/');
			GameObject found = GameObject.Find(path);
			if (found)
				return found;
			foreach (GameObject root in Roots)
			{
				if (!root)
					continue;
				if (root.name == path)
					return root;
				if (path.StartsWith(root.name + "/"))
				{
					Transform t = root.transform.Find(path.Substring(root.name.Length + 1));
					if (t)
						return t.gameObject;
				}
			}
			return null;
		}
	}
}
