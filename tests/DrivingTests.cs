/*
 * Starts the game scene from saves kept in their own PlayerPrefs files and checks the driving
 * session through the host's commands. Save writes an empty save or the Container job, hooked or
 * parked. The tests then build the scene and run or wait on the engine loop. They read the
 * trailer's physics, the dashboard's route fill and km text, and what a quit writes back to the
 * file.
 */
using FluffyUnderware.Curvy;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The driving session (jobs 1, 2, 3, 9, 10): started as the host starts it, from a save in its own
/// PlayerPrefs file, driven with the host's commands.
/// </summary>
public class DrivingTests : HostTest
{
	/// <summary>
	/// An empty save; with a job, the one a player took in Berlin for Bremen with a Container.
	/// </summary>
	static void Save(string name, bool job = false, bool hooked = false)
	{
		// Each test writes its own temp file, so the restore test reloads exactly what its quit
		// saved.
		NewSave("DrivingTests-" + name);
		if (job)
			SavedJob(hooked);
	}

	static Vector3 Node(int city)
	{
		return Roads.Node(city);
	}

	static float Fill()
	{
		return GameObject.Find("UI/DashBoard/NavPercentage").GetComponent<Image>().fillAmount;
	}

	static string KmLeft()
	{
		return GameObject.Find("UI/DashBoard/Nav/Text/KmLeft").GetComponent<Text>().text;
	}

	[Fact]
	public void StartWithASavedJobParksOrHooksItsTrailer()
	{
		Save("parked", job: true);
		Prefs.LastPosition = Node(0);
		Scenes.BuildGame();
		GameObject trailer = GameObject.FindWithTag("Trailer");
		Assert.Equal(GameObject.Find("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position, trailer.transform.position);
		Assert.True(trailer.GetComponent<Rigidbody>().isKinematic);
		Assert.True(GameObject.Find("Truck/Arrow").activeSelf);
		// While the trailer is parked, the arrow guides the player and the route stays hidden.
		Assert.False(Camera.main.GetComponent<Init>()._navPath.gameObject.activeSelf);
		Assert.StartsWith("至: 不莱梅, ", GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text);

		Save("hooked", job: true, hooked: true);
		Scenes.BuildGame();
		Transform truck = GameObject.Find("Truck/Renault").transform;
		trailer = GameObject.FindWithTag("Trailer");
		Assert.Equal(truck.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
		Assert.False(trailer.GetComponent<Rigidbody>().isKinematic);
		// The hooked trailer spawns jointed to the truck and more than 5 behind it in the truck's
		// local space.
		Assert.True(truck.InverseTransformPoint(trailer.transform.position).z < -5);
		Assert.True(GameObject.Find("NavigationPath"));
		// Waits past 4 seconds before the km text is checked, since route progress is only shown
		// once an update has run.
		EngineLoop.Run(4.1f);
		Assert.EndsWith(" KM", KmLeft());
	}

	[Fact]
	public void StartingTheEngineHandsOverToTheCameraAndWarnsOnce()
	{
		Save("engine");
		Scenes.BuildGame();
		Camera camera = Camera.main;
		Do("wait 1", "tap UI/StartEngine", "wait 1.1");
		Assert.True(GameObject.Find("UI/DashBoard/RPM").GetComponent<Animation>().isPlaying);
		Assert.False(GameObject.Find("UI/Controls").GetComponent<Animation>().isPlaying);
		// The controls' animation starts some seconds after the RPM gauge's.
		Do("wait 6");
		Assert.True(GameObject.Find("UI/Controls").GetComponent<Animation>().isPlaying);
		Assert.True(camera.GetComponent<VehicleCameraController>().enabled);
		Assert.Equal(60, camera.fieldOfView);
		Assert.True(GameObject.Find("UI/Warn").activeSelf);

		// A rebuild on the same save, without NewSave, must not show the warning again.
		EngineLoop.Reset();
		Scenes.BuildGame();
		Do("wait 1", "tap UI/StartEngine", "wait 7");
		Assert.True(Camera.main.GetComponent<VehicleCameraController>().enabled);
		Assert.False(GameObject.Find("UI/Warn").activeSelf);
	}

	[Fact]
	public void QuitSavesAndTheNextStartRestores()
	{
		Save("restore", job: true, hooked: true);
		Scenes.BuildGame();
		// Drives to a chosen pose and lets a progress update run, so the saved fill is above zero.
		Do("wait 4.1", "move Truck/Renault | 1400 0 1800 270", "wait 3");
		float fill = Fill();
		Assert.True(fill > 0);
		GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.4f;
		long ticks = Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks;
		Do("quit");

		EngineLoop.Reset();
		// Reads back what quit wrote to the file; the clock must match within 10,000,000 ticks,
		// which is one second.
		PlayerPrefs.Load();
		Scenes.BuildGame();
		Assert.Equal(ticks, Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks, 10000000.0);
		Assert.Equal(new Vector3(1400, 0, 1800), GameObject.Find("Truck/Renault").transform.position);
		Assert.Equal(270, GameObject.FindWithTag("Trailer").transform.eulerAngles.y, 1);
		Assert.Equal(0.4f, GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount);
		EngineLoop.Run(4.1f);
		// The exit piece, done last session, is 150 from the truck: only its saved record counts it.
		Assert.Equal(fill, Fill(), 4);
	}

	[Fact]
	public void TheConnectControlCouplesTheTrailerAndRevealsTheRoute()
	{
		Save("hookup", job: true);
		Prefs.LastPosition = Node(0);
		Scenes.BuildGame();
		GameObject control = GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject;
		Vector3 spawn = GameObject.Find("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position;
		// Places the truck 9 along z from the trailer spawn and simulates touching its connect
		// collider.
		Do("move Truck/Renault | " + spawn.x + " 0 " + (spawn.z + 9), "enter Truck/Renault/PlayerTraffic | Truck/Container/Static/ConnectCollider");
		Assert.True(control.activeInHierarchy);
		Do("exit Truck/Renault/PlayerTraffic | Truck/Container/Static/ConnectCollider");
		Assert.False(control.activeSelf);

		Do("enter Truck/Renault/PlayerTraffic | Truck/Container/Static/ConnectCollider", "tap UI/Controls/ConnectTrailer");
		GameObject trailer = GameObject.FindWithTag("Trailer");
		Assert.Equal(GameObject.Find("Truck/Renault").GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
		Assert.False(trailer.GetComponent<Rigidbody>().isKinematic);
		Assert.True(Prefs.IsTrailerContacted);
		// Coupling hides both the control and the arrow and shows the route.
		Assert.False(control.activeSelf || GameObject.Find("Truck/Arrow").activeSelf);
		Assert.True(GameObject.Find("NavigationPath"));
		Do("wait 4.1");
		Assert.EndsWith(" KM", KmLeft());
	}

	[Fact]
	public void RouteProgressFollowsTheTruckEveryThreeSeconds()
	{
		Save("progress", job: true, hooked: true);
		Scenes.BuildGame();
		Do("wait 4.1");
		float total = 0;
		foreach (CurvySpline piece in GameObject.Find("NavigationPath").GetComponentsInChildren<CurvySpline>())
			total += piece.Length;
		// From the spawn point, 20 along Berlin's 150-long exit.
		Assert.Equal(20 / total, Fill(), 4);
		// The km text is the job's 390 less the same share, rounded down; with a total of 1000,
		// 390 − 7.8 floors to 382 KM.
		Assert.Equal(Mathf.Floor(390 - 390 * 20 / total) + " KM", KmLeft());

		// Halfway to Bremen the highway is counted not yet: the truck never came within 120 of its start.
		Vector3 road = Node(1) - Node(0);
		Vector3 halfway = Node(0) + road / 2;
		Do("move Truck/Renault | " + halfway.x + " 0 " + halfway.z, "wait 3");
		Assert.Equal(150 / total, Fill(), 4);

		Vector3 on = Node(0) + road.normalized * 100;
		// The truck moves 100 along the highway from Berlin's node. After 1 second the fill still
		// shows 150, since progress only updates every 3 seconds.
		Do("move Truck/Renault | " + on.x + " 0 " + on.z, "wait 1");
		Assert.Equal(150 / total, Fill(), 4);
		Do("wait 2");
		// The next update adds the 100 driven, giving 250 of the total.
		Assert.Equal(250 / total, Fill(), 3);
		Assert.Equal(Mathf.Floor(390 - 390 * Fill()) + " KM", KmLeft());
	}
}
