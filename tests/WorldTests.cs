/*
 * Runs the game scene through weather, lightning, area and city triggers, the tunnel, ground
 * materials, damage and the debug line. StartRain advances the loop past the dry spell, so the
 * rain tests begin with rain falling. The rain's intensity then drives cloud cover, fog, road
 * gloss and the wiper's rain alpha. All of these return to their starting values when the rain
 * ends. Triggers are fired with host commands and judged by what they show, hide or store.
 */
using DigitalRuby.RainMaker;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The world (jobs 27 to 30, 32 to 34, 37): weather, lightning, map areas, cities, the tunnel,
/// the ground and damage, in the game scene as the host starts it, driven with the host's commands.
/// </summary>
public class WorldTests : HostTest
{
	/// <summary>
	/// Lets the dry spell pass: the rain is on from the next second.
	/// </summary>
	static WeatherTs StartRain()
	{
		// rainMinute is in minutes, so it is counted as 60 seconds each, plus one.
		WeatherTs weather = GameObject.Find("Assets/Weather").GetComponent<WeatherTs>();
		EngineLoop.Run(weather.rainMinute * 60 + 1);
		return weather;
	}

	[Fact]
	public void RainComesAfterTheDrySpellFollowsSetRainAndFadesBack()
	{
		Scenes.BuildGame();
		TOD_Sky sky = Object.FindObjectOfType<TOD_Sky>();
		float coverage = sky.Clouds.Coverage, fog = RenderSettings.fogEndDistance;
		string wiper = "Truck/Renault/Chassis/Head/Interior/Wiper/";
		Assert.False(Shown("Assets/Rain"));
		WeatherTs weather = StartRain();
		Material road = weather.RoadMaterials[0];
		RainScript rain = GameObject.Find("Assets/Rain").GetComponent<RainScript>();
		Assert.True(Shown("Assets/Rain/Ligtning") && Shown("Assets/Sky Dome/Lightning") && Shown(wiper + "Rain") && Shown(wiper + "Rain2"));
		EngineLoop.Run(10);
		// At intensity 0.6, for example, cover rises by 0.3, fog end falls by 360, road gloss is
		// 0.82 and the wiper's rain alpha is 0.6.
		float value = rain.RainIntensity;
		Assert.InRange(value, 0.3f, 1f);
		Assert.Equal(coverage + value * 0.5f, sky.Clouds.Coverage, 4);
		Assert.Equal(fog - value * 600, RenderSettings.fogEndDistance, 2);
		Assert.Equal(0.7f + value * 0.2f, road.GetFloat("_GlossMapScale"), 4);
		Assert.Equal(value, GameObject.Find(wiper + "Rain").GetComponent<MeshRenderer>().sharedMaterial.color.a, 4);

		// duration is at most 5 minutes, the fade-out under a minute; the next dry spell is longer.
		for (int second = 0; second < 400 && rain.gameObject.activeSelf; second++)
			EngineLoop.Run(1);
		// The loop stops when the rain object goes inactive, within 400 seconds. Every value is
		// then back to its start, with road occlusion at 0.5.
		Assert.False(Shown("Assets/Rain") || Shown("Assets/Sky Dome/Lightning") || Shown(wiper + "Rain"));
		Assert.Equal(coverage, sky.Clouds.Coverage);
		Assert.Equal(fog, RenderSettings.fogEndDistance);
		Assert.Equal(0.7f, road.GetFloat("_GlossMapScale"));
		Assert.Equal(0.5f, road.GetFloat("_OcclusionStrength"));

		// The Wipers Button steps the speed 0, 1, 2, 0; WeatherTs applies it on its next tick, and a
		// wiper told off hides at the end of its sweep (the clip's EndFrame event).
		AudioSource sound = weather.GetComponent<AudioSource>();
		// 1.1 s covers one WeatherTs tick; until the button is tapped, the wipers stay hidden and
		// silent.
		Animator animator = GameObject.Find(wiper + "Wiper1").GetComponent<Animator>();
		Do("wait 1.1");
		Assert.False(Shown(wiper + "Wiper1") || sound.isPlaying);
		Do("tap UI/DashBoard/Wipers Button", "wait 1.1");
		Assert.True(Shown(wiper + "Wiper1") && Shown(wiper + "Wiper2") && sound.isPlaying);
		// Speed 1 runs the animator and the sound at 0.7, and speed 2 at 1.
		Assert.Equal(0.7f, animator.speed);
		Assert.Equal(0.7f, sound.pitch);
		Do("tap UI/DashBoard/Wipers Button", "wait 1.1");
		Assert.Equal(1, animator.speed);
		Assert.Equal(1, sound.pitch);
		Do("tap UI/DashBoard/Wipers Button");
		// Frames run until the sweep's sound stops. The wiper is still shown at that point and
		// hides within 1.5 s.
		while (sound.isPlaying)
			EngineLoop.Frame();
		Assert.True(Shown(wiper + "Wiper1"));
		Do("wait 1.5");
		Assert.False(Shown(wiper + "Wiper1") || Shown(wiper + "Wiper2"));
		// Two taps before a tick go from 0 straight to 2; the next tap still stops them.
		Do("tap UI/DashBoard/Wipers Button", "tap UI/DashBoard/Wipers Button", "wait 1.1", "tap UI/DashBoard/Wipers Button", "wait 3");
		Assert.False(Shown(wiper + "Wiper1") || sound.isPlaying);
	}

	[Fact]
	public void LightningFlickersInHeavyRainThenThunderQuieterInside()
	{
		Scenes.BuildGame();
		TOD_Sky sky = Object.FindObjectOfType<TOD_Sky>();
		// The lightning sits under the rain object, which is hidden before the rain, so
		// GameObject.Find could not reach it.
		Ligtning ligtning = Scene.Find("Assets/Rain/Ligtning").GetComponent<Ligtning>();
		// The first strike 40 s into the rain, when it is well over 0.5 whatever its target.
		ligtning.nextStrike = 46;
		StartRain();
		// The inside view is what makes the later thunder play at 0.2.
		Do("tap UI/DashBoard/Change Camera Button");
		// Until the first strike, the light and the bolts are off.
		Light light = ligtning.GetComponent<Light>();
		// Capped at 2700 frames. Before the strike, the light and both bolts stay off.
		for (int frame = 0; frame < 60 * 45 && !ligtning.striking; frame++)
		{
			Assert.False(light.enabled || Shown("Assets/Sky Dome/Lightning/1") || Shown("Assets/Sky Dome/Lightning/2"));
			EngineLoop.Frame();
		}
		Assert.True(ligtning.striking);
		int lit = 0, bolts = 0;
		for (int frame = 0; frame < 30; frame++)
		{
			EngineLoop.Frame();
			lit += light.enabled ? 1 : 0;
			bolts += Shown("Assets/Sky Dome/Lightning/1") ? 1 : 0;
		}
		// During a strike the light is on for at least half of 30 frames, and bolt 1 is shown on
		// some frames but not all.
		Assert.InRange(lit, 15, 30);
		Assert.InRange(bolts, 1, 29);
		// The thunder starts within 3.1 s of the flash.
		EngineLoop.Run(3.1f);
		AudioSource thunder = ligtning.GetComponent<AudioSource>();
		Assert.True(thunder.isPlaying);
		Assert.Equal(0.2f, thunder.volume);

		// Turning the lightning off brings the sky brightness back to 1.5 and turns the light off.
		ligtning.gameObject.SetActive(false);
		Assert.Equal(1.5f, sky.Atmosphere.Brightness);
		Assert.False(light.enabled || Shown("Assets/Sky Dome/Lightning/1"));
	}

	[Fact]
	public void AreaTriggersShowAndHideTheMapAndTheCityKnowsItsJobBoard()
	{
		Scenes.BuildGame();
		// A load trigger shows its map part on entry and hides it on exit; Berlin's entry also
		// shows its job board.
		Do("enter Map/LoadMap/NorthLoad | Truck/Renault");
		Assert.True(Shown("Map/North"));
		Do("exit Map/LoadMap/NorthLoad | Truck/Renault");
		Assert.False(Shown("Map/North"));
		Do("enter Map/LoadMap/BerlinLoad | Truck/Renault");
		Assert.True(Shown("Map/Cities/Berlin/BerlinRepair/Jobs"));
		Do("exit Map/LoadMap/BerlinLoad | Truck/Renault");
		Assert.False(Shown("Map/Cities/Berlin"));

		EngineLoop.Reset();
		// With a saved job, Bremen's job board stays hidden.
		SavedJob(hooked: false);
		Scenes.BuildGame();
		Do("enter Map/LoadMap/BremenLoad | Truck/Renault");
		Assert.True(Shown("Map/Cities/Bremen"));
		Assert.False(Shown("Map/Cities/Bremen/BremenRepair/Jobs"));
	}

	[Fact]
	public void TheCityTriggerSetsAndClearsTheCurrentCity()
	{
		Scenes.BuildGame();
		// Leaving clears CurrentCity to an empty string.
		Do("enter Areas/Cities/Leipzig | Truck/Renault");
		Assert.Equal("Leipzig", Prefs.CurrentCity);
		Do("exit Areas/Cities/Leipzig | Truck/Renault");
		Assert.Equal("", Prefs.CurrentCity);
	}

	[Fact]
	public void TheTunnelSwitchesTheRainOffInside()
	{
		Scenes.BuildGame();
		RainScript rain = Scene.Find("Assets/Rain").GetComponent<RainScript>();
		// Only the rain component is switched, not its object.
		Do("enter Areas/Tunnels/Brenner | Truck/Renault");
		Assert.False(rain.enabled);
		Do("exit Areas/Tunnels/Brenner | Truck/Renault");
		Assert.True(rain.enabled);
	}

	[Fact]
	public void TheGroundTakesItsSplatMaterialsInsideAndGrassAfter()
	{
		Scenes.BuildGame();
		// The road enters the truck's SplatCheck trigger. While inside, the ground takes the
		// SplatChange materials; on exit it takes a single Grass material.
		Do("enter Map/LoadMap/NorthLoad | Truck/Renault", "enter Truck/Renault/SplatCheck | Map/North/Road");
		MeshRenderer ground = GameObject.Find("Map/North/Road").GetComponent<MeshRenderer>();
		Assert.Equal(ground.GetComponent<SplatChange>().materials, ground.sharedMaterials);
		Do("exit Truck/Renault/SplatCheck | Map/North/Road");
		Assert.Equal(new[] { Prefabs.Grass }, ground.sharedMaterials);
	}

	[Fact]
	public void CollisionsDamageTheTruckOnItsGaugeAndTheCargoInThePayout()
	{
		SavedJob(hooked: true);
		Scenes.BuildGame();
		// Each hit removes its strength over 200. A hit of 20 takes the truck to 0.9; a hit of 40
		// on the trailer takes only the trailer to 0.8.
		Do("hit Truck/Renault | Map/North/Road | 20");
		Assert.Equal(0.9f, Prefs.TruckDamage, 4);
		Assert.Equal(0.9f, GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount, 4);
		Do("hit Truck/Container/Collider | Map/North/Road | 40");
		Assert.Equal(0.8f, Prefs.TrailerDamage, 4);
		Assert.Equal(0.9f, Prefs.TruckDamage, 4);

		Do("tap UI/Pause");
		// The pause page shows the trailer's 0.8 as 20 percent cargo damage.
		Assert.Equal("% 20", GameObject.Find("UI/SettingsPanel/Navigation/Panel/CurrentJob/CargoDamage/Value").GetComponent<Text>().text);
		Do("tap UI/SettingsPanel/Close");
		Vector3 bremen = GameObject.Find("Areas/DeliverAreas/Bremen").transform.position;
		// Autopark at Bremen ends the job. Losing 160 for 20 percent means the reward is € 800.
		Do("move Truck/Renault | " + bremen.x + " 0 " + bremen.z, "enter Areas/DeliverAreas/Bremen | Truck/Renault/PlayerTraffic", "tap UI/Autopark/Bg/Button");
		// A fifth of the reward for the 20% damage.
		Assert.Equal("€ -160", GameObject.Find("UI/JobDone/Panel/Content/Damage").GetComponent<Text>().text);
	}

	[Fact]
	public void DebugShowsTheLineOnScreen()
	{
		// Custom.Debug writes the line into UI/debug's Text and shows it.
		Scenes.BuildGame();
		Custom.Debug("加载完成");
		Assert.True(Shown("UI/debug"));
		Assert.Equal("加载完成", GameObject.Find("UI/debug").GetComponent<Text>().text);
	}
}
