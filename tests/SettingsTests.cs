/*
 * Checks the pause menu's Settings and Controls pages in the game scene. Each choice is checked
 * twice: in the engine state it changes and in the value it stores in Prefs. The constructor
 * writes the same named save before each test. OpenPage builds the scene, lets it run a second,
 * pauses and opens a tab. The last test writes Prefs first and then builds, to see the menu show
 * them without storing anything back.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings and the pause menu (jobs 20 and 21) in the host's game scene, used with the host's
/// commands.
/// </summary>
public class SettingsTests : HostTest
{
	/// <summary>
	/// Joined with a group and option, so Settings + "Graphics/Low" reaches
	/// UI/SettingsPanel/Settings/Graphics/Low.
	/// </summary>
	const string Settings = "UI/SettingsPanel/Settings/";
	const string Controls = "UI/SettingsPanel/Controls/";

	/// <summary>
	/// xUnit makes a new instance for each test, so NewSave runs before every test, not once for
	/// the class.
	/// </summary>
	public SettingsTests()
	{
		NewSave("SettingsTests");
	}

	/// <summary>
	/// The order matters: a tab can only be tapped after Pause has opened the panel, and the panel
	/// only after the built scene has run.
	/// </summary>
	static void OpenPage(string tab)
	{
		Scenes.BuildGame();
		EngineLoop.Run(1);
		Do("tap UI/Pause", "tap UI/SettingsPanel/Header/" + tab);
	}

	/// <summary>
	/// Hides the base class's Shown; it reads activeSelf, the object's own flag, so a child can
	/// read true while a parent is hidden.
	/// </summary>
	static new bool Shown(string path)
	{
		return Scene.Find(path).activeSelf;
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so the page holding the toggle must be open.
	/// </summary>
	static Toggle Toggle(string path)
	{
		return GameObject.Find(path).GetComponent<Toggle>();
	}

	[Fact]
	public void DisplaySettingsApplyAndStoreThemselves()
	{
		OpenPage("Settings");
		Material body = GameObject.Find("Truck/Renault/Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial;
		Material road = Object.FindObjectOfType<WeatherTs>().RoadMaterials[0];

		// The quality toggles set levels 0, 3 and 6. Low also turns the body's specular highlights
		// off and gives the road a mobile diffuse shader; Medium turns the highlights back on.
		Do("tap " + Settings + "Graphics/Low");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal("Low", Prefs.Quality);
		Assert.Equal("Standard (Specular setup)", body.shader.name);
		Assert.True(body.IsKeywordEnabled("_SPECULARHIGHLIGHTS_OFF"));
		Assert.Equal("Mobile/Diffuse", road.shader.name);
		Do("tap " + Settings + "Graphics/Medium");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.False(body.IsKeywordEnabled("_SPECULARHIGHLIGHTS_OFF"));
		Do("tap " + Settings + "Graphics/High");
		Assert.Equal(6, QualitySettings.GetQualityLevel());
		Assert.Equal("High", Prefs.Quality);

		// The 50 toggle halves the screen to 960 by 540 and stores the divisor 2. The orbit
		// camera's working speed is its base speed times that divisor.
		Do("tap " + Settings + "Resolution/50");
		Assert.Equal(new[] { 960, 540 }, new[] { Screen.width, Screen.height });
		Assert.Equal(2f, Prefs.Resolution);
		OrbitCameraMode orbit = Camera.main.GetComponent<VehicleCameraController>().mouseOrbit;
		Assert.Equal(orbit.horizontalSpeed * 2, orbit._horizontalSpeed);

		// The slider value goes to both AudioListener.volume and Prefs. Grass Off hides the grass
		// of both map areas, North and Alps.
		Do("set " + Settings + "Sound/Slider = 0.3", "tap " + Settings + "Shadows/Off", "tap " + Settings + "Grass/Off");
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Equal(0.3f, Prefs.Audio);
		Assert.Equal(LightShadows.None, GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows);
		Assert.Equal("Off", Prefs.Shadows);
		Assert.False(Scene.Find("Map/North/Grass").activeSelf || Scene.Find("Map/Alps/Grass").activeSelf);
		Assert.Equal("Off", Prefs.Grass);

		Do("tap " + Settings + "ImageEffects/On", "tap " + Settings + "Bloom/On");
		PostProcessingProfile profile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
		Assert.True(Prefs.ColorGrading && Prefs.Bloom && profile.colorGrading.enabled && profile.bloom.enabled);
		TOD_Sky sky = Object.FindObjectOfType<TOD_Sky>();
		float hour = sky.Cycle.Hour;
		Do("tap " + Settings + "Time/Next");
		Assert.Equal(hour + 1, sky.Cycle.Hour, 3);
		// With the clock at 23, switching bloom off and on again leaves the profile's bloom off
		// and sets post exposure to 1.5.
		sky.Cycle.Hour = 23;
		Do("tap " + Settings + "Bloom/Off", "tap " + Settings + "Bloom/On");
		Assert.False(profile.bloom.enabled);
		Assert.Equal(1.5f, profile.colorGrading.settings.basic.postExposure);

		// A toggle switched off stores nothing.
		Do("set " + Settings + "Graphics/High = off");
		Assert.Equal("High", Prefs.Quality);
	}

	[Fact]
	public void ControlSettingsApplyAndStoreThemselves()
	{
		OpenPage("Controls");

		Do("tap " + Controls + "Controllers/Button");
		Assert.Equal(0, Prefs.Controller);
		Assert.True(Shown("UI/Controls/Buttons") && !Shown("UI/Controls/Tilt") && !Shown("UI/Controls/SteeeringWheel"));
		Do("tap " + Controls + "Controllers/Tilt");
		Assert.Equal(1, Prefs.Controller);
		Do("tap " + Controls + "Controllers/Steering", "set " + Controls + "Sensitivity/Slider = 0.5");
		Assert.Equal(2, Prefs.Controller);
		Assert.Equal(0.5f, Prefs.Sensitivity);
		Assert.Equal(0.5f, Object.FindObjectOfType<RCC_MobileButtons>().sensitivity);
		Assert.Equal(180f, Object.FindObjectOfType<SteeringWheel>().maximumSteeringAngle, 3);

		Do("tap " + Controls + "Gear/Manual");
		Assert.Equal("Manual", Prefs.Gear);
		Assert.False(GameObject.Find("Truck/Renault").GetComponent<RCC_CarControllerV3>().automaticGear);
		Assert.True(Shown("UI/Controls/ManualGear") && !Shown("UI/Controls/Gear"));
		Do("tap " + Controls + "Gear/Auto");
		Assert.Equal("Auto", Prefs.Gear);
		Assert.True(GameObject.Find("Truck/Renault").GetComponent<RCC_CarControllerV3>().automaticGear);
	}

	[Fact]
	public void PauseMenuShowsTheSavedSettingsAndStopsTimeUntilClosed()
	{
		// Written before the build, so these are what the menu reads when Pause is tapped.
		Prefs.Controller = 1;
		Prefs.Gear = "Manual";
		Prefs.Sensitivity = 0.4f;
		Prefs.Resolution = 1;
		Prefs.Quality = "Medium";
		Prefs.Shadows = "Off";
		Prefs.Audio = 0.6f;
		Prefs.ColorGrading = true;
		Prefs.Money = 12345;
		Prefs.Xp = 250;
		Prefs.Player = "Tom";
		Scenes.BuildGame();
		EngineLoop.Run(1);
		// The file is saved before and after Pause and compared, which shows that filling the
		// toggles and sliders from the save writes nothing back.
		PlayerPrefs.Save();
		string saved = File.ReadAllText(PlayerPrefs.FilePath);
		Do("tap UI/Pause");
		PlayerPrefs.Save();
		Assert.Equal(saved, File.ReadAllText(PlayerPrefs.FilePath));

		Assert.True(Toggle(Controls + "Controllers/Tilt").isOn && !Toggle(Controls + "Controllers/Steering").isOn);
		Assert.True(Toggle(Controls + "Gear/Manual").isOn && !Toggle(Controls + "Gear/Auto").isOn);
		Assert.Equal(0.4f, GameObject.Find(Controls + "Sensitivity/Slider").GetComponent<Slider>().value);
		// Resolution 1 selects the 100 toggle. ColorGrading true selects ImageEffects On, and
		// Bloom, never set, reads Off.
		Assert.True(Toggle(Settings + "Resolution/100").isOn && !Toggle(Settings + "Resolution/75").isOn);
		Assert.True(Toggle(Settings + "Graphics/Medium").isOn && !Toggle(Settings + "Graphics/High").isOn);
		Assert.True(Toggle(Settings + "Shadows/Off").isOn && Toggle(Settings + "ImageEffects/On").isOn && Toggle(Settings + "Bloom/Off").isOn);
		Assert.Equal(0.6f, GameObject.Find(Settings + "Sound/Slider").GetComponent<Slider>().value);

		// Pausing sets time to 0, plays the Menu clip from an AudioSource on the Pause button and
		// mutes the weather.
		Assert.Equal(0f, Time.timeScale);
		AudioSource song = GameObject.Find("UI/Pause").GetComponent<AudioSource>();
		Assert.True(song.isPlaying && song.clip.name == "Menu" && !song.mute);
		Assert.True(GameObject.Find("Assets/Weather").GetComponent<AudioSource>().mute);
		string profile = "UI/SettingsPanel/Navigation/Panel/";
		// 12345 shows as € 12,345. 250 XP is level 1, and the ring shows 250 of the 1000 XP that
		// level 1 needs, which is 0.25.
		Assert.Equal("€ 12,345", GameObject.Find(profile + "Profile/Panel/Balance").GetComponent<Text>().text);
		Assert.Equal("1", GameObject.Find(profile + "Profile/Panel/Experience").GetComponent<Text>().text);
		Assert.Equal("Tom", GameObject.Find(profile + "Header/Name").GetComponent<Text>().text);
		Assert.Equal(0.25f, GameObject.Find(profile + "Profile/Panel/Logo/Ring").GetComponent<Image>().fillAmount);

		Do("tap UI/SettingsPanel/Header/Garage");
		Assert.Equal(1f, GameObject.Find("UI/SettingsPanel/Header/Garage").GetComponent<Image>().color.a);
		Assert.Equal(0f, GameObject.Find("UI/SettingsPanel/Header/Navigation").GetComponent<Image>().color.a);

		// Closing unmutes the weather and removes the pause's AudioSource. Time then restarts
		// below 1 and reaches 1 within five seconds.
		Do("tap UI/SettingsPanel/Close");
		Assert.False(GameObject.Find("Assets/Weather").GetComponent<AudioSource>().mute);
		Assert.False(GameObject.Find("UI/Pause").GetComponent<AudioSource>());
		Assert.True(Time.timeScale > 0 && Time.timeScale < 1);
		Do("wait 5");
		Assert.Equal(1f, Time.timeScale);
	}
}
