/*
 * Checks the station, rescue and ad flows in the game scene, starting from an empty save that
 * holds € 10,000. AtStation takes the truck through Berlin's loading screen before it enters a
 * station trigger, so the panel is reached after the loading pause is over. Paying deducts the
 * price and adds it to MoneySpent, while a video does the same service for nothing. With no ad
 * fill, every video fails and gives no reward. Loading screens come on every second area entry,
 * and time returns to 1 after each pause.
 */
using com.apptutti.ad;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Stations, rescue and ads (jobs 22 to 26): the game scene as the host starts it, from an empty
/// save, driven with the host's commands.
/// </summary>
public class StationTests : HostTest
{
	/// <summary>
	/// The gauge's fill, 1 when full.
	/// </summary>
	static float Gauge(string name)
	{
		return GameObject.Find("UI/DashBoard/" + name + "/Radial").GetComponent<Image>().fillAmount;
	}

	/// <summary>
	/// The truck at Berlin's station after the area's loading screen has passed.
	/// </summary>
	static void AtStation(string type)
	{
		// The 6 seconds cover the loading screen and the slow return of time after it. The station
		// trigger is entered by the truck's PlayerTraffic child, not the truck itself.
		Do("enter Map/LoadMap/BerlinLoad | Truck/Renault", "wait 6", "enter Map/Cities/Berlin/BerlinRepair/" + type + " | Truck/Renault/PlayerTraffic");
	}

	[Fact]
	public void RepairIsPaidOrFreeByVideoAndTheMessageShowsThreeSeconds()
	{
		Scenes.BuildGame();
		// A hit of 100 brings the truck's condition to 0.5, as the no-fill test shows. The repair
		// costs € 250, so 10000 − 250 = 9750.
		Do("hit Truck/Renault | Map/North/Road | 100");
		AtStation("Repair");
		Assert.Equal("支付 € 250", Text("UI/RepairGas/Bg/Pay/Text"));
		Assert.StartsWith("你想要修理卡车吗？这将花费 € 250 ", Text("UI/RepairGas/Bg/Text"));

		Do("tap UI/RepairGas/Bg/Pay");
		Assert.Equal(9750, Prefs.Money);
		Assert.Equal(250, Prefs.MoneySpent);
		Assert.Equal(1, Prefs.TruckDamage);
		Assert.Equal(1, Gauge("TruckDamage"));
		Assert.False(Shown("UI/RepairGas"));
		Assert.Equal("卡车修复完毕！", Text("UI/DashBoard/TruckDamage/Message/Image/Text"));
		Do("wait 3");
		Assert.False(Shown("UI/DashBoard/TruckDamage/Message"));

		// Once hidden, the message shows again for the next repair, here by video.
		Do("hit Truck/Renault | Map/North/Road | 100", "exit Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic");
		// The trigger was left first so that this entry opens the panel again. The video repairs
		// for free, so money stays at 9750.
		Do("enter Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic", "tap UI/RepairGas/Bg/Watch", "wait 0.1");
		Assert.Equal(9750, Prefs.Money);
		Assert.Equal(1, Gauge("TruckDamage"));
		Assert.True(Shown("UI/DashBoard/TruckDamage/Message"));

		// Leaving and entering again brings the panel back, and leaving hides it.
		Do("exit Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic", "enter Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic");
		Assert.True(Shown("UI/RepairGas"));
		Do("exit Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic");
		Assert.False(Shown("UI/RepairGas"));
	}

	[Fact]
	public void RefuelTakesTheGaugeAndFillsIt()
	{
		Scenes.BuildGame();
		// Set directly on the gauge. With 0.25 left, the station asks for 600 L at € 600, so a
		// full tank here is 800 L at € 1 a litre.
		GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.25f;
		AtStation("Gas");
		Assert.Contains("所需燃油 :600 L \n 总花费 : € 600", Text("UI/RepairGas/Bg/Text"));
		Assert.Equal("Pay € 600", Text("UI/RepairGas/Bg/Pay/Text"));
		Do("tap UI/RepairGas/Bg/Pay");
		Assert.Equal(9400, Prefs.Money);
		Assert.Equal(1, Gauge("Fuel"));
		Assert.Equal("卡车重新装载！", Text("UI/DashBoard/Fuel/Message/Image/Text"));

		// Waiting 3.1 s lets the message hide first; the second fill is by video and costs
		// nothing.
		Do("wait 3.1", "exit Map/Cities/Berlin/BerlinRepair/Gas | Truck/Renault/PlayerTraffic");
		GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.5f;
		Do("enter Map/Cities/Berlin/BerlinRepair/Gas | Truck/Renault/PlayerTraffic", "tap UI/RepairGas/Bg/Watch", "wait 0.1");
		Assert.Equal(9400, Prefs.Money);
		Assert.Equal(1, Gauge("Fuel"));
		Assert.True(Shown("UI/DashBoard/Fuel/Message"));
	}

	[Fact]
	public void RescueTakesTheTruckToTheNearestCityOrTheRouteAndStopsTimeMeanwhile()
	{
		Scenes.BuildGame();
		// From this point the nearest city is Bremen. The rescue costs € 500, leaving 9500, and
		// puts the truck on Bremen's truck spawn. Time is 0 only while the menu is open.
		Do("move Truck/Renault | -1100 0 2000", "tap UI/DashBoard/Tow Button");
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("道路援助将会把你的卡车运送至不莱梅，并花费€ 500", Text("UI/RescueMenu/Window/Text"));
		Do("tap UI/RescueMenu/Window/Yes");
		Assert.Equal(GameObject.Find("Areas/SpawnPoints/Bremen/TruckSpawn").transform.position, GameObject.Find("Truck/Renault").transform.position);
		Assert.Equal(9500, Prefs.Money);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("UI/RescueMenu"));

		// With the job's trailer hooked, both go to the route's nearest point, and a video pays.
		EngineLoop.Reset();
		// The saved job has to be stored before the scene is built. Money still reads 9500 below,
		// so the reset keeps the save, and the video rescue costs nothing.
		SavedJob(hooked: true);
		Scenes.BuildGame();
		// A point 30 units beside the middle of the route's first segment. The rescue puts the
		// truck on that middle point, with the trailer at the same heading and more than 5 units
		// behind.
		Vector3 off = (Roads.Node(0) + Roads.Node(1)) / 2 + new Vector3(30, 0, 0);
		Do("move Truck/Renault | " + off.x + " 0 " + off.z, "tap UI/DashBoard/Tow Button", "tap UI/RescueMenu/Window/Video", "wait 0.1");
		Transform truck = GameObject.Find("Truck/Renault").transform;
		Transform trailer = GameObject.FindWithTag("Trailer").transform;
		Assert.Equal((Roads.Node(0) + Roads.Node(1)) / 2, truck.position);
		Assert.Equal(truck.eulerAngles.y, trailer.eulerAngles.y, 2);
		Assert.True(truck.InverseTransformPoint(trailer.position).z < -5);
		Assert.Equal(9500, Prefs.Money);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WithNoAdFillVideosFailWithoutRewardAndTheLoadingScreenWaitsForContinue()
	{
		// Set before the build, so every ad request fails.
		APPTUTTiAds.NoFill = true;
		Scenes.BuildGame();
		Vector3 at = GameObject.Find("Truck/Renault").transform.position;
		Do("tap UI/DashBoard/Tow Button");
		// Invoked directly and read at once: the failure text shows first and is replaced by Video
		// Error 0.1 s later. The button is then disabled, and the truck is neither moved nor
		// charged.
		GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("广告加载失败", Text("UI/RescueMenu/Window/Video/Text"));
		Do("wait 0.1");
		Assert.Equal("Video Error", Text("UI/RescueMenu/Window/Video/Text"));
		Assert.False(GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable);
		Assert.Equal(at, GameObject.Find("Truck/Renault").transform.position);
		Assert.Equal(10000, Prefs.Money);

		// No interstitial comes: the loading screen offers Continue, which eases time back.
		Do("tap UI/RescueMenu/Window/No", "hit Truck/Renault | Map/North/Road | 100", "enter Map/LoadMap/BerlinLoad | Truck/Renault", "wait 2.1");
		// With no interstitial, time stays at 0 until Continue is tapped, then reaches 1 within 6
		// s.
		Assert.True(Shown("UI/LoadingMap/Continue"));
		Assert.Equal(0, Time.timeScale);
		Do("tap UI/LoadingMap/Continue", "wait 6");
		Assert.Equal(1, Time.timeScale);

		Do("enter Map/Cities/Berlin/BerlinRepair/Repair | Truck/Renault/PlayerTraffic", "tap UI/RepairGas/Bg/Watch", "wait 0.1");
		// The repair video fails too, so the condition stays at 0.5 from the hit of 100.
		Assert.Equal("Video Error", Text("UI/RepairGas/Bg/Watch/Text"));
		Assert.Equal(0.5f, Prefs.TruckDamage);
	}

	[Fact]
	public void EverySecondMapAreaEntryShowsAnInterstitialAndTimeEasesBackAfter()
	{
		Scenes.BuildGame();
		Do("enter Map/LoadMap/BerlinLoad | Truck/Renault");
		// The first area entry shows the screen and sets both time and volume to 0.
		Assert.True(Shown("UI/LoadingMap"));
		Assert.False(Shown("UI/LoadingMap/Continue"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Do("wait 2.1");
		Assert.False(Shown("UI/LoadingMap"));
		// Continue keeps its own active flag while its parent screen is hidden. Meanwhile time
		// eases back, sitting between 0.02 and 0.5.
		Assert.True(Scene.Find("UI/LoadingMap/Continue").activeSelf);
		Assert.Equal(1, AudioListener.volume);
		Assert.InRange(Time.timeScale, 0.02f, 0.5f);
		Do("wait 6");
		Assert.Equal(1, Time.timeScale);
		// Once time is back at 1, the fixed step returns to the vehicle settings' value.
		Assert.Equal(RCC_Settings.instance.fixedTimeStep, Time.fixedDeltaTime);

		// Berlin first shows the screen, North second does not, and Berlin third shows it again.
		Do("exit Map/LoadMap/BerlinLoad | Truck/Renault", "enter Map/LoadMap/NorthLoad | Truck/Renault");
		Assert.False(Shown("UI/LoadingMap"));
		Do("exit Map/LoadMap/NorthLoad | Truck/Renault", "wait 3", "enter Map/LoadMap/BerlinLoad | Truck/Renault");
		Assert.True(Shown("UI/LoadingMap"));
	}

	[Fact]
	public void RoadsideServicesRefuelOrRepairWhereTheTruckStands()
	{
		Scenes.BuildGame();
		Do("hit Truck/Renault | Map/North/Road | 100");
		GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.3f;
		RewardedAdsManager ad = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		// The ad's type chooses its reward: GasService fills the tank and stores Fuel 1 at no
		// cost.
		ad.type = "GasService";
		ad.ShowAd();
		Do("wait 0.1");
		Assert.Equal(1, Gauge("Fuel"));
		Assert.Equal(1, Prefs.Fuel);
		Assert.Equal(10000, Prefs.Money);

		// Called with false and 300, it charges € 300 and counts it as spent; the message hides
		// after about 3 s.
		GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>().RepairService(false, 300);
		Assert.Equal(1, Gauge("TruckDamage"));
		Assert.Equal(1, Prefs.TruckDamage);
		Assert.Equal(9700, Prefs.Money);
		Assert.Equal(300, Prefs.MoneySpent);
		Assert.Equal("卡车修复完毕！", Text("UI/DashBoard/TruckDamage/Message/Image/Text"));
		Do("wait 3.1");
		Assert.False(Shown("UI/DashBoard/TruckDamage/Message"));
	}
}
