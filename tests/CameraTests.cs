using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The cameras and the headlights (jobs 35, 36), in the host's game scene from a save of its own.
/// </summary>
public class CameraTests : HostTest
{
	/// <summary>
	/// A started session after the intro; with a job, a Container from Berlin to Bremen, hooked up.
	/// </summary>
	static Transform Drive(bool hooked, System.Action save = null)
	{
		NewSave();
		if (hooked)
			SavedJob(hooked: true);
		save?.Invoke();
		Scenes.BuildGame();
		Do("tap UI/StartEngine", "wait 7");
		return GameObject.Find("Truck/" + Prefs.CurrentTruck).transform;
	}

	/// <summary>
	/// How far the camera is behind the point it circles, 1.2 over the truck.
	/// </summary>
	static float Behind(Transform truck)
	{
		Transform camera = Camera.main.transform;
		return Vector3.Distance(camera.position, truck.position + camera.rotation * new Vector3(0, 1.2f, 0));
	}

	/// <summary>
	/// Counts the renders of the camera it sits beside, and notes the fog and ambient light then.
	/// </summary>
	class Renders : MonoBehaviour
	{
		public int count;
		public bool fog;
		public Color ambient;

		void OnPreRender()
		{
			count++;
			fog = RenderSettings.fog;
			ambient = RenderSettings.ambientLight;
		}
	}

	[Fact]
	public void TheVehicleCameraFollowsByModeAndOrbit()
	{
		Transform truck = Drive(hooked: true);
		Transform camera = Camera.main.transform;
		VehicleCameraController vcc = camera.GetComponent<VehicleCameraController>();
		Assert.Equal(vcc.mouseOrbit.distance + vcc.mouseOrbit.trailerDistance, Behind(truck), 2);
		Do("move Truck/Renault | 0 0 0 90");
		Assert.Equal(90, camera.eulerAngles.y, 1);

		// A drag turns the orbit, but not while the pause menu is open.
		float turn = 50 * 0.1f * vcc.mouseOrbit._horizontalSpeed;
		Do("drag UI | 50 0");
		Assert.Equal(90 + turn, camera.eulerAngles.y, 1);
		Do("tap UI/Pause", "drag UI | 50 0");
		Assert.Equal(90 + turn, camera.eulerAngles.y, 1);

		// Cancelling the job drops the trailer's extra distance.
		Do("tap UI/SettingsPanel/Header/Navigation", "tap UI/SettingsPanel/Navigation/Panel/CurrentJob/Cancel", "tap UI/SettingsPanel/Navigation/Panel/CurrentJob/Warn/Sure/Yes", "tap UI/SettingsPanel/Close", "wait 1");
		Assert.Equal(vcc.mouseOrbit.distance, Behind(truck), 2);

		Do("tap UI/DashBoard/Change Camera Button");
		Assert.Equal(truck.Find("CameraPos").position, camera.position);
		Assert.True(camera.GetComponent<Init>().isInside && camera.GetComponent<Init>().isInterior);
	}

	[Fact]
	public void InTheCabTheCabsKmLabelIsWritten()
	{
		Drive(hooked: true);
		Do("tap UI/DashBoard/Change Camera Button", "wait 3");
		Assert.EndsWith(" KM", GameObject.Find("UI/DashBoard/InCam/KmLeft").GetComponent<Text>().text);
	}

	[Fact]
	public void HeadlightsAndCameraServeTheTruckDrivenAfterAChange()
	{
		Transform renault = Drive(hooked: false, () => { Prefs.Level = 2; Prefs.SetTruckBought("Daf"); });
		Do("tap UI/DashBoard/Headlights Button");
		Assert.True(renault.Find("Chassis/Lights").gameObject.activeSelf);
		Do("tap UI/DashBoard/Headlights Button");
		Assert.False(renault.Find("Chassis/Lights").gameObject.activeSelf);

		Do("tap UI/Pause", "tap UI/SettingsPanel/Header/Garage", "tap UI/SettingsPanel/Garage/Garage/ScrollView/Viewport/Content/Daf",
			"tap UI/SettingsPanel/Garage/Garage/Detail/Panel/DriveButton", "tap UI/SettingsPanel/Close", "move Truck/Daf | 100 0 100 180", "tap UI/DashBoard/Headlights Button");
		Transform daf = GameObject.Find("Truck/Daf").transform;
		Assert.True(daf.Find("Chassis/Lights").gameObject.activeSelf);
		Assert.Equal(180, Camera.main.transform.eulerAngles.y, 1);
		Assert.Equal(10, Behind(daf), 2);
	}

	[Fact]
	public void TheSmallCamerasFollowTheirRules()
	{
		SavedJob(hooked: false);
		Prefs.LastPosition = Roads.Node(0);
		Scenes.BuildGame();
		Renders mirror = GameObject.Find("Truck/Renault/Chassis/Head/Interior/Mirror").AddComponent<Renders>();
		Do("move Truck/Renault | 1000 0 1000 90", "wait 3");
		Transform truck = GameObject.Find("Truck/Renault").transform;

		// The map's trailing camera: 70 up, 80 back.
		Assert.True(Vector3.Distance(truck.position + new Vector3(-80, 70, 0), GameObject.Find("Assets/NavCamera").transform.position) < 0.1f);
		// The arrow over the cab.
		Assert.Equal(truck.Find("Chassis/Head").position + new Vector3(0, 7.5f, 0), GameObject.Find("Truck/Arrow").transform.position);
		// The mirror, about 20 a second, and none while switched off.
		Assert.InRange(mirror.count, 59, 62);
		int count = mirror.count;
		mirror.GetComponent<MirrorCamera>().enabled = false;
		Do("wait 1");
		Assert.Equal(count, mirror.count);
		// Water waves follow time: speed (19, ...) x time / 20 x scale 0.063, wrapped.
		Vector4 offset = GameObject.Find("Assets/Water").GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
		Assert.Equal(Mathf.Repeat(19 * Time.time / 20 * 0.063f, 1), offset.x, 3);

		// The pause menu: the map's camera renders each frame, with no fog and its own ambient light only then;
		// the map pans and pinch-zooms within SetOrbit's limits while pressed; the garage preview turns.
		Camera menuCam = GameObject.Find("Assets/MenuNavigation/View/NavCam/MenuNavCam").GetComponent<Camera>();
		Renders menu = menuCam.gameObject.AddComponent<Renders>();
		Color ambient = RenderSettings.ambientLight;
		Do("tap UI/Pause", "wait 0.5");
		Assert.Equal(31, menu.count);
		Assert.False(menu.fog);
		Assert.Equal(menuCam.GetComponent<MenuNavigationCamera>().bcolor, menu.ambient);
		Assert.True(RenderSettings.fog);
		Assert.Equal(ambient, RenderSettings.ambientLight);
		Transform navCam = menuCam.transform.parent;
		float x = navCam.localPosition.x;
		Do("drag UI/SettingsPanel/Navigation/Nav/RawImage | 10 0");
		Assert.Equal(x - 20, navCam.localPosition.x, 2);
		Do("drag UI/SettingsPanel/Header | 10 0", "drag UI/SettingsPanel/Navigation/Nav/RawImage | 0 0 50 0");
		Assert.Equal(x - 20, navCam.localPosition.x, 2);
		Assert.Equal(40, menuCam.fieldOfView);
		Do("drag UI/SettingsPanel/Navigation/Nav/RawImage | -5000 0");
		Assert.Equal(1200, navCam.localPosition.x, 2);
		Do("tap UI/SettingsPanel/Header/Garage", "tap UI/SettingsPanel/Garage/Customize");
		Transform preview = GameObject.Find("Assets/TruckDetail/Camera").transform;
		Do("drag UI | 10 -500");
		Assert.Equal(80, preview.eulerAngles.x, 1);
		Assert.Equal(24, preview.eulerAngles.y, 1);
	}
}
