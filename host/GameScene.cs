/*
 * Builds the game scene in code. Begin empties the engine and loads the prefab resources, then
 * five roots are filled with the camera, sky, weather, menu map, map triggers, city areas and the
 * whole UI, with each button bound straight to the script method it calls. Only after everything
 * is built are the roots woken in order and one frame run, so every script's first frame sees a
 * complete scene. A "!" written in a build path is left out of the object's name: later Find calls
 * reach "!SettingsPanel" as "UI/SettingsPanel", and the "!" objects are the ones buttons show with
 * SetActive(true).
 */
using System;
using System.Linq;
using DigitalRuby.RainMaker;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;
using static Host.Scene;

namespace Host
{
	/// <summary>
	/// The two scenes as Unity would load them: every object the scripts find by path, tag or type,
	/// the values the editor gives their fields, and the bindings of the buttons and toggles that a
	/// player starts the jobs with. A scene is built inactive, woken root by root, and its first frame
	/// runs (Start).
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// Empties the engine and loads the assets, as a scene load does.
		/// </summary>
		static void Begin()
		{
			// The engine and the roots are emptied before Prefabs.Load, so a second build starts
			// from nothing and the freshly loaded resources are the only ones present.
			EngineLoop.Reset();
			Roots.Clear();
			// Load also sets Prefabs.Grass, which the road piece below uses, so it must run before
			// anything else is made.
			Prefabs.Load();
		}

		static AudioClip Clip(string name, float length)
		{
			// Only a name and a length; scripts that time themselves by a clip's length read these
			// values.
			return new AudioClip { name = name, length = length };
		}

		/// <summary>
		/// A settings control: its SettingMenuButtons kind, bound to the toggle, slider or button.
		/// </summary>
		static void Setting(GameObject page, string path, string kind)
		{
			// The setting script and its control are added at the same path, so they share one
			// object and the listener calls that object's own OnClicked.
			SettingMenuButtons setting = Add<SettingMenuButtons>(page, path);
			setting.Button = kind;
			// The control type comes from the path and the kind: "Sound/Slider" and
			// "Sensitivity/Slider" become sliders that call OnClicked on every value change,
			// "Time/Next" a button, and every other path (such as "Grass/On") a toggle.
			if (path.EndsWith("Slider"))
				Add<Slider>(page, path).onValueChanged.AddListener(value => setting.OnClicked());
			else if (kind == "Time")
				Button(page, path, setting.OnClicked);
			else
				Toggle(page, path, setting.OnClicked);
		}

		public static void BuildGame()
		{
			Begin();
			// These root names are the first segment of every later Find path, such as
			// "UI/SettingsPanel/Header/Settings".
			GameObject assets = Root("Assets"), map = Root("Map"), areas = Root("Areas"), ui = Root("UI"), trucks = Root("Truck");
			// A city's index in this array is also cast to Custom.Cities when jobs are made, so
			// the two must keep the same order.
			string[] cities = Roads.Cities;

			// The main camera, whose Init sets up the session; the camera controller starts switched off.
			GameObject camera = Make(trucks, "Camera", typeof(Camera), typeof(VehicleCameraController), typeof(Init));
			// The MainCamera tag is what lets Camera.main return this camera.
			camera.tag = "MainCamera";
			camera.GetComponent<VehicleCameraController>().enabled = false;
			Init init = camera.GetComponent<Init>();
			Make(trucks, "Camera/TrafficSpawner");
			Make(trucks, "!Arrow", typeof(LookatTarget), typeof(FollowTarget));

			// Sky, rain and lightning, weather, ads, the pause menu's map, the garage preview, cameras, water.
			Add<TOD_Sky>(assets, "Sky Dome");
			Make(assets, "Sky Dome/Light", typeof(Light));
			// The bolts and the flash light are off between strikes; the fog is a road scene's, ended 1500 off.
			Make(assets, "Sky Dome/!Lightning/!1");
			Make(assets, "Sky Dome/Lightning/!2");
			Make(assets, "!Rain", typeof(RainScript));
			GameObject ligtning = Make(assets, "Rain/!Ligtning", typeof(Light), typeof(Ligtning));
			ligtning.GetComponent<Light>().enabled = false;
			// Two thunder clips of 6 s and 8 s for the lightning to pick from.
			ligtning.GetComponent<Ligtning>().strikeSound = new[] { Clip("Thunder1", 6), Clip("Thunder2", 8) };
			RenderSettings.fog = true;
			RenderSettings.fogEndDistance = 1500;
			Make(assets, "Weather", typeof(AudioSource), typeof(WeatherTs)).GetComponent<WeatherTs>().RoadMaterials = new[] { Material("Road"), Material("Highway") };
			AudioSource wiperSound = assets.transform.Find("Weather").GetComponent<AudioSource>();
			// The wiper loop is 1.5 s, the same length as the wiper sweep clip that Prefabs gives
			// each truck.
			wiperSound.clip = Clip("Wipers", 1.5f);
			wiperSound.loop = true;
			Make(assets, "Ads/!Interstitial", typeof(InterstitialAdManager));
			Make(assets, "Ads/!Banner");
			Make(assets, "Ads/!RewardedVideo", typeof(RewardedAdsManager));
			GameObject menuNav = Make(assets, "!MenuNavigation");
			Make(menuNav, "Tractor/Shadow");
			Make(menuNav, "Tractor", typeof(SplineController));
			// The pause menu's map lies far off, a tenth of the world's size; its camera looks down on it.
			Func<int, Vector3> pin = c => new Vector3(17700 + Roads.Node(c).x / 8, 0, -800 + Roads.Node(c).z / 10);
			for (int c = 0; c < cities.Length; c++)
			{
				Place(menuNav, "Canvas/Pins/" + cities[c], pin(c));
				Make(menuNav, "Canvas/Pins/" + cities[c] + "/!To", typeof(Image));
				Make(menuNav, "Canvas/Pins/" + cities[c] + "/Image", typeof(Image));
				// Starting d at c + 1 makes one spline per pair of cities, named first city then
				// second; with 9 cities that is 36 routes, each drawn through the pinned nodes of
				// Roads.Route.
				for (int d = c + 1; d < cities.Length; d++)
					Prefabs.Spline(menuNav, "Navs/" + cities[c] + cities[d], Roads.Route(c, d).Select(pin).ToArray());
			}
			GameObject view = Place(menuNav, "View", new Vector3(17000, 500, 332));
			// Turning 90 degrees on X points the view's forward axis straight down onto the pins.
			view.transform.rotation = Quaternion.Euler(90, 0, 0);
			Make(view, "NavCam/MenuNavCam", typeof(Camera), typeof(MenuNavigationCamera)).GetComponent<MenuNavigationCamera>().bcolor = new Color(0.8f, 0.8f, 0.8f, 1);
			Make(assets, "!TruckDetail/Camera", typeof(Camera), typeof(MouseOrbit)).transform.localPosition = new Vector3(0, 2, -9);
			// NavigationCamera renders its camera by hand, so the engine does not render it too.
			Make(assets, "NavCamera", typeof(Camera), typeof(NavigationCamera)).GetComponent<Camera>().enabled = false;
			Material water = Material("Water");
			water.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
			water.SetFloat("_WaveScale", 0.063f);
			// The water's wave speed and scale are set on the shared material before the object
			// that renders it is made.
			Renderer(assets, "Water", water).gameObject.AddComponent<WaterBasic>();

			// Map: the sections with their grass, the cities with their station and job board, and the
			// triggers that load them.
			foreach (string section in new[] { "North", "Alps" })
				Make(map, "!" + section + "/Grass");
			GameObject ground = Renderer(map, "North/Road", Prefabs.Grass).gameObject;
			// Layer 10 is "Road" in the list Prefabs.Load registers from layer 8 on.
			ground.layer = 10;
			ground.AddComponent<SplatChange>().materials = new[] { Material("Asphalt"), Material("Lines") };
			Box(map, "North/Road", new Vector3(20, 2, 400), false);
			// One fuel and repair price per city, read by city index, so the array needs an entry
			// for each city; the fourth city pays 1.2.
			float[] prices = { 1, 1, 1, 1.2f, 0.9f, 1.3f, 1.4f, 1.3f, 1.1f };
			for (int c = 0; c < cities.Length; c++)
			{
				string station = "Cities/!" + cities[c] + "/" + cities[c] + "Repair/";
				foreach (string type in new[] { "Repair", "Gas" })
				{
					RepairAndGas stand = Add<RepairAndGas>(map, station + type);
					stand.Type = type;
					stand.price = prices[c];
					// Both stands lie 60 behind the depot, the gas stand 60 and the repair stand
					// 30 to its left.
					stand.transform.position = Roads.Depot(c) + new Vector3(type == "Gas" ? -60 : -30, 0, -60);
					Box(map, station + type, new Vector3(12, 6, 20));
				}
				// The job board stands 40 in front of the depot, inside the box built next.
				Place(map, station + "Jobs", Roads.Depot(c) + new Vector3(0, 0, 40), 0, typeof(OpenJobList));
				Box(map, station + "Jobs", new Vector3(20, 6, 20));
				Place(map, "LoadMap/" + cities[c] + "Load", Roads.Node(c), 0, typeof(LoadMap));
				Box(map, "LoadMap/" + cities[c] + "Load", new Vector3(1200, 200, 1200));
			}
			// Besides one 1200 by 1200 trigger per city, two section triggers sit at the midpoint
			// of a pair of nodes: North between nodes 0 and 1, made 2000 wide, and Alps between
			// nodes 5 and 7.
			Place(map, "LoadMap/NorthLoad", (Roads.Node(0) + Roads.Node(1)) / 2, 0, typeof(LoadMap));
			Box(map, "LoadMap/NorthLoad", new Vector3(2000, 200, 1200));
			Place(map, "LoadMap/AlpsLoad", (Roads.Node(5) + Roads.Node(7)) / 2, 0, typeof(LoadMap));
			Box(map, "LoadMap/AlpsLoad", new Vector3(1200, 200, 1200));

			// Areas: each city's trigger with its jobs, its spawn points, its delivery area; a tunnel.
			for (int c = 0; c < cities.Length; c++)
			{
				SetCity city = Place(areas, "Cities/" + cities[c], Roads.Node(c), 0, typeof(SetCity)).GetComponent<SetCity>();
				// Each city offers one job to every other city with its road distance, so with 9
				// cities each list has 8 jobs.
				city.jobs = Enumerable.Range(0, cities.Length).Where(d => d != c).Select(d => new SetCity.Job { City = (Custom.Cities)d, Km = Roads.Km(c, d) }).ToArray();
				Box(areas, "Cities/" + cities[c], new Vector3(800, 200, 800));
				// The truck spawns 20 to the left of the depot and its trailer 20 to the right.
				Place(areas, "SpawnPoints/" + cities[c] + "/TruckSpawn", Roads.Depot(c) + new Vector3(-20, 0, 0));
				Place(areas, "SpawnPoints/" + cities[c] + "/TrailerSpawn", Roads.Depot(c) + new Vector3(20, 0, 0));
				Place(areas, "DeliverAreas/" + cities[c], Roads.Depot(c), 0, typeof(DeliverArea));
				Box(areas, "DeliverAreas/" + cities[c], new Vector3(120, 40, 120));
				// The park point is 30 in front of the depot and faces back toward it with heading
				// 180.
				Place(areas, "DeliverAreas/" + cities[c] + "/ParkPoint", Roads.Depot(c) + new Vector3(0, 0, 30), 180);
			}
			// Only Berlin's truck spawn carries the SpawnPoint tag.
			areas.transform.Find("SpawnPoints/Berlin/TruckSpawn").tag = "SpawnPoint";
			// The tunnel sits at the same midpoint as the Alps load trigger, a long thin box 300
			// deep.
			Place(areas, "Tunnels/Brenner", (Roads.Node(5) + Roads.Node(7)) / 2, 0, typeof(TunnelEnterExit));
			Box(areas, "Tunnels/Brenner", new Vector3(20, 10, 300));

			// The UI is built last because its bindings reach objects made above, such as the menu
			// map and the NavCam.
			BuildGameUI(ui, init, menuNav);

			foreach (GameObject root in new[] { assets, map, areas, ui, trucks })
				root.SetActive(true);
			// This first frame is where every woken script gets its Start.
			EngineLoop.Frame();
		}

		static void BuildGameUI(GameObject ui, Init init, GameObject menuNav)
		{
			// An opaque black image covering the screen for transitions.
			Add<Image>(ui, "Transition").color = new Color(0, 0, 0, 1);
			Text(ui, "!debug");
			Button(ui, "!StartEngine", init.StartEngine);
			Text(ui, "StartEngine/Text", "启动引擎");
			GameObject warn = Make(ui, "!Warn");
			Text(warn, "Text", "驾驶时请注意安全，勿在驾驶真实车辆时游戏。");
			Button(warn, "Ok", () => warn.SetActive(false));

			// Dashboard: gauges, route readouts and buttons, each with the animation StartEngine plays.
			GameObject dash = Make(ui, "DashBoard", typeof(RCC_DashboardInputs), typeof(DashboardButtons));
			foreach (string part in new[] { "RPM", "Nav", "BottomBg", "Fuel", "TruckDamage", "!NavPercentage", "Change Camera Button", "Headlights Button", "Tow Button" })
				Make(dash, part, typeof(Animation));
			foreach (string gauge in new[] { "Fuel", "TruckDamage" })
			{
				Add<Image>(dash, gauge + "/Radial");
				Add<Image>(dash, gauge + "/!Message/Image");
				Text(dash, gauge + "/Message/Image/Text");
			}
			Add<Image>(dash, "NavPercentage");
			Text(dash, "Nav/Text/KmLeft");
			Text(dash, "InCam/KmLeft");
			Text(dash, "BottomBg/CurrentJob");
			Button(dash, "Change Camera Button");
			Button(dash, "Headlights Button");
			Button(dash, "Wipers Button");
			RescueTruck rescue = Add<RescueTruck>(ui, "!RescueMenu");
			// The rescue menu is created before the tow button so that button can be bound to its
			// ShowUI.
			Button(dash, "Tow Button", rescue.ShowUI);
			Text(ui, "RescueMenu/Window/Text");
			Text(ui, "RescueMenu/Window/Yes/Text");
			Button(ui, "RescueMenu/Window/Yes", () => rescue.Rescue(false));
			Text(ui, "RescueMenu/Window/Video/Text");
			Button(ui, "RescueMenu/Window/Video", rescue.Video);
			Button(ui, "RescueMenu/Window/No", rescue.HideUI);

			// Mobile controls: the three control sets, the gear shifts and the trailer hitch.
			GameObject controls = Make(ui, "Controls", typeof(Animation), typeof(RCC_MobileButtons));
			Make(controls, "Buttons");
			Make(controls, "Tilt");
			Make(controls, "SteeeringWheel/Steering Wheel", typeof(Image), typeof(SteeringWheel)).transform.position = new Vector3(260, 260, 0);
			Make(controls, "Gear");
			Make(controls, "!ManualGear/Down");
			Button(controls, "!ConnectTrailer");
			Text(controls, "ConnectTrailer/Text", "连接拖车");
			Make(ui, "NavMask/Masked", typeof(Animation));
			Make(ui, "OtherButtons", typeof(Animation));

			// The pause menu: UI/Pause opens it; tabs switch its four pages.
			GameObject panel = Make(ui, "!SettingsPanel");
			Button pause = Button(ui, "Pause", () => panel.SetActive(true));
			pause.gameObject.AddComponent<Animation>();
			// MenuEnable sits on the Pause button's object and is given the menu song and the menu
			// map.
			MenuEnable menu = pause.gameObject.AddComponent<MenuEnable>();
			menu.song = Clip("Menu", 95);
			menu.MenuNav = menuNav;
			// The order here is relied on below: index 0 settings, 1 navigation, 2 controls, 3
			// garage.
			GameObject[] pages = { Make(panel, "!Settings"), Make(panel, "Navigation"), Make(panel, "!Controls"), Make(panel, "!Garage") };
			// On the header, after the pages: opening the menu wakes JobList (on Navigation) before
			// OnSettingsEnable fills the pages through it.
			MenuChange tabs = Add<MenuChange>(panel, "Header");
			OnSettingsEnable opened = Add<OnSettingsEnable>(panel, "Header");
			TruckList garage = Add<TruckList>(pages[3], "Garage");
			foreach (GameObject page in pages)
			{
				// A tab tells MenuChange the page name, leaves only that page active and, for the
				// garage, refills the truck list.
				Button(panel, "Header/" + page.name, () =>
				{
					tabs.OnMenuChanged(page.name);
					foreach (GameObject other in pages)
						other.SetActive(other == page);
					if (page == pages[3])
						garage.SetList();
				});
				Add<Image>(panel, "Header/" + page.name + "/Image");
			}
			opened.settings = pages[0];
			opened.nav = pages[1];
			opened.controls = pages[2];
			opened.garage = pages[3];
			// These paths carry no "!", as the header buttons were named from the page names.
			tabs.settings = Find("UI/SettingsPanel/Header/Settings");
			tabs.nav = Find("UI/SettingsPanel/Header/Navigation");
			tabs.controls = Find("UI/SettingsPanel/Header/Controls");
			tabs.garage = Find("UI/SettingsPanel/Header/Garage");
			Button(panel, "Close", () => panel.SetActive(false));

			// Each entry is "path kind", split on its one space: "Graphics/High QualityHigh" gives
			// the path "Graphics/High" and the kind "QualityHigh".
			foreach (string line in new[] { "Resolution/100 Res100", "Resolution/75 Res75", "Resolution/50 Res50", "Graphics/High QualityHigh", "Graphics/Medium QualityMedium", "Graphics/Low QualityLow", "Shadows/On ShadowOn", "Shadows/Off ShadowOff", "Sound/Slider Sound", "Grass/On GrassOn", "Grass/Off GrassOff", "ImageEffects/On ColorOn", "ImageEffects/Off ColorOff", "Bloom/On BloomOn", "Bloom/Off BloomOff", "Time/Next Time" })
				Setting(pages[0], line.Split(' ')[0], line.Split(' ')[1]);
			foreach (string line in new[] { "Controllers/Button ControllerButton", "Controllers/Tilt ControllerTilt", "Controllers/Steering ControllerSteer", "Gear/Auto GearAutomatic", "Gear/Manual GearManual", "Sensitivity/Slider Sensitivity" })
				Setting(pages[2], line.Split(' ')[0], line.Split(' ')[1]);

			BuildNavigationPage(pages[1]);
			BuildGaragePage(pages[3], garage);

			// Job done, parking, stations, depot prompt, interstitial loading screen.
			JobFunctions done = Add<JobFunctions>(ui, "!JobDone");
			Add<Image>(ui, "JobDone/Panel/Top/Logo/Ring");
			foreach (string text in new[] { "Top/经验", "Top/Lvl", "Top/Dist/Text", "Top/Time/Text", "Content/Reward", "Content/Park", "Content/Damage", "Content/Total", "Content/Reward经验", "Content/Park经验", "Content/Damage经验", "Content/Total经验", "Double/Text" })
				Text(ui, "JobDone/Panel/" + text);
			Button(ui, "JobDone/Panel/Double", done.Double);
			Button(ui, "JobDone/Panel/Continue", done.Continue);
			Make(ui, "!Autopark", typeof(Animation));
			Text(ui, "Autopark/Bg/!Wrong", "方向错误");
			Button(ui, "Autopark/Bg/Button");
			Text(ui, "Autopark/Bg/Button/Text", "自动停车");
			Add<Slider>(ui, "Autopark/Bg/!Slider");
			Make(ui, "!RepairGas");
			foreach (string text in new[] { "Bg/Text", "Bg/Pay/Text", "Bg/Watch/Text" })
				Text(ui, "RepairGas/" + text);
			Button(ui, "RepairGas/Bg/Pay");
			Button(ui, "RepairGas/Bg/Watch");
			GameObject showJobs = Make(ui, "!ShowJobList");
			Button(showJobs, "Bg/Yes");
			Button(showJobs, "Bg/No", () => showJobs.SetActive(false));
			Make(ui, "!LoadingMap");
			// The ad manager is looked up by GameObject.Find when the button is pressed, not when
			// the scene is built.
			Button(ui, "LoadingMap/!Continue", () => GameObject.Find("Assets/Ads/Interstitial").GetComponent<InterstitialAdManager>().OnAdClosed());
		}

		/// <summary>
		/// The Navigation page: profile, current job, the map and the job list (JobList).
		/// </summary>
		static void BuildNavigationPage(GameObject nav)
		{
			// JobList sits on the page object itself, so the buttons below can bind to its
			// methods.
			JobList jobs = nav.AddComponent<JobList>();
			foreach (string text in new[] { "Header/Name", "Profile/Panel/Balance", "Profile/Panel/Experience", "CurrentJob/Perc/Fill Area/Fill/Km", "CurrentJob/Path", "CurrentJob/Reward/Value", "CurrentJob/Km/Value", "CurrentJob/CargoDamage/Value", "CurrentJob/KMP/Value", "CurrentJob/Warn/Sure/Text" })
				Text(nav, "Panel/" + text.Replace("CurrentJob", "!CurrentJob").Replace("Warn", "!Warn"));
			Add<Image>(nav, "Panel/Profile/Panel/Logo/Ring");
			Add<RawImage>(nav, "Panel/Profile/Panel/Logo/Mask/Logo");
			Button(nav, "Panel/Profile/Panel/Earn", jobs.WatchEarnTrigger);
			GameObject company = Make(nav, "!Company", typeof(CompanyStats));
			Button(nav, "Panel/Profile/Panel/Company", () => company.SetActive(true));
			foreach (string text in new[] { "Vals/TrucksVal", "Vals/TrailersVal", "Vals/JobsVal", "Vals/MoneyEarnedVal", "Vals/MoneySpentVal", "Vals/DistanceDrivenVal", "Xp", "Lvl" })
				Text(company, "Content/" + text);
			Button(company, "Close", () => company.SetActive(false));
			Text(nav, "Panel/NoJob/Text", "你当前没有任务");
			Button(nav, "Panel/NoJob/Button", jobs.SetList);
			// The job progress bar runs from 0 to 100, a percentage.
			Add<Slider>(nav, "Panel/CurrentJob/Perc").maxValue = 100;
			Add<Image>(nav, "Panel/CurrentJob/Trailer");
			// The warning created in the loop above is found here by its name without the "!".
			GameObject cancel = nav.transform.Find("Panel/CurrentJob/Warn").gameObject;
			Button(nav, "Panel/CurrentJob/Cancel", () => cancel.SetActive(true));
			Button(cancel, "Sure/Yes", () => { cancel.SetActive(false); jobs.CancelJob(); });
			Button(cancel, "Sure/No", () => cancel.SetActive(false));
			// The map image orbits the NavCam made in BuildGame, which already exists because
			// BuildGameUI runs after it.
			Make(nav, "Nav/RawImage", typeof(RawImage), typeof(OrbitMap)).GetComponent<OrbitMap>().NavCam = Find("Assets/MenuNavigation/View/NavCam").transform;

			GameObject list = Make(nav, "!Jobs");
			Text(list, "Header/!Block/Text", "3");
			Make(list, "ScrollView/Viewport/Content");
			Text(list, "!GoToCity", "请前往城市接取任务");
			Button(list, "GetJob/Button");
			Button(list, "Close", () => { list.SetActive(false); nav.transform.Find("Panel").gameObject.SetActive(true); });
			GameObject warn = Make(list, "!Warn");
			Text(warn, "Sure/Text", "你想要接受此任务吗?");
			Button(warn, "Sure/Yes");
			Button(warn, "Sure/No", () => warn.SetActive(false));
			Text(warn, "NotOk/Text");
			Text(warn, "NotOk/Ad/Text");
			Button(warn, "NotOk/Ad", jobs.WatchAd);
			Button(warn, "NotOk/Close", () => warn.SetActive(false));
			GameObject fromAd = Make(list, "!JobFromAd");
			Button(fromAd, "Yes", () => jobs.GetJobFromAd(true));
			Button(fromAd, "No", () => fromAd.SetActive(false));

			// One row of the job list, copied per job.
			jobs.sampleJob = Button(nav, "!SampleJob").gameObject;
			foreach (string text in new[] { "Header/Text", "Reward/Value", "Distance/Value", "Load/Value", "Rating", "Lvl/Text" })
				Text(jobs.sampleJob, text);
			Text(jobs.sampleJob, "IsOk/!Ok", "✔");
			Text(jobs.sampleJob, "IsOk/NotOk", "✘");
			Add<Image>(jobs.sampleJob, "Trailer");
		}

		/// <summary>
		/// The Garage page: the truck and trailer lists (TruckList with its data), the purchase
		/// prompt, and the customising panel (TruckDetail) with its options.
		/// </summary>
		static void BuildGaragePage(GameObject page, TruckList garage)
		{
			// Name, price, HP and level of each truck and trailer; Renault and CurtainSide come with a new save.
			garage.Trucks = new[] { "Volvo 58000 500 5", "Renault 30000 380 1", "Daf 42000 440 2", "Iveco 36000 420 2", "Ford 48000 460 3", "Mercedes 64000 530 6", "Scania 72000 580 8" }.Select(Truck).ToArray();
			// Trailers use the same "name price hp level" form with 0 horsepower.
			garage.Trailers = new[] { "CurtainSide 6000 0 1", "Container 8000 0 2", "FoodTank 7000 0 1", "CementTank 7500 0 1", "Refrigerated 12000 0 3", "Woods 9000 0 3", "FlatBed 8500 0 4", "CarTransporter 15000 0 5", "OpenTop 10000 0 6", "Gooseneck 14000 0 7", "Tipper 11000 0 8", "Overweight 20000 0 10" }.Select(Truck).ToArray();
			garage.title = Text(page, "Garage/Title", "车库").gameObject;
			Make(page, "Garage/ScrollView/Viewport/Content");
			Make(page, "Trailers/ScrollView/Viewport/Content");
			garage.sampleTruck = Button(page, "Garage/!SampleTruck").gameObject;
			garage.sampleTrailer = Button(page, "Trailers/!SampleTrailer").gameObject;
			foreach (GameObject card in new[] { garage.sampleTruck, garage.sampleTrailer })
			{
				Text(card, "Header/Text");
				Make(card, "Header/!Driving");
				Add<Image>(card, "Truck");
				Text(card, "!Lvl/Text");
				Text(card, "Price/Value");
				Make(card, "Price/!Owned");
			}
			// Only the truck card has a horsepower value.
			Text(garage.sampleTruck, "HP/Value");
			GameObject detail = Make(page, "Garage/!Detail/Panel");
			Add<Image>(detail, "Image");
			foreach (string text in new[] { "Header/Balance", "Price/Value", "!Lvl/Text", "Hp/Value" })
				Text(detail, text);
			Make(detail, "Price/!Owned");
			Button(detail, "BuyButton");
			Button(detail, "DriveButton");
			// Closing hides the "!Detail" object, the panel's parent, not just the panel.
			Button(detail, "Close", () => detail.transform.parent.gameObject.SetActive(false));
			GameObject buy = Make(page, "!Buy");
			Text(buy, "!NeedMoney/Text", "你的钱不够");
			Button(buy, "NeedMoney/Ok", () => buy.SetActive(false));
			Text(buy, "Sure/Text");
			Button(buy, "Sure/Yes");
			Button(buy, "Sure/No", () => buy.SetActive(false));
			GameObject warn = Make(page, "!Warn");
			Text(warn, "Text", "请先卸下拖车再更换卡车");
			Button(warn, "Ok", () => warn.SetActive(false));

			// Customising: paint for body and head, and the add-on options with their prices.
			TruckDetail custom = Add<TruckDetail>(page, "!TruckDetail");
			Button(page, "Customize", custom.SetTruck);
			foreach (string color in Prefabs.Colors)
			{
				Button(custom.gameObject, "Colors/Body/" + color, () => custom.ChangeColor(color));
				Button(custom.gameObject, "Colors/Head/" + color, () => custom.ChangeHeadColor(color));
			}
			foreach (string line in new[] { "Top 1 1500", "Top 2 2000", "Middle 1 1200", "Middle 2 1800", "Middle 3 2500", "Bottom 1 800", "Bottom 2 1000", "Bottom 3 1400" })
			{
				// Each entry is "slot item price": "Middle 2 1800" makes the button
				// Options/Middle/2 that calls InstiateMiddle(2), priced 1800.
				string[] w = line.Split(' ');
				string slot = w[0];
				int item = int.Parse(w[1]);
				string option = "Options/" + slot + "/" + item;
				// slot and item are declared inside the loop, so each button's lambda keeps its
				// own values rather than the last entry's.
				Button(custom.gameObject, option, () =>
				{
					if (slot == "Top") custom.InstiateTop(item);
					else if (slot == "Middle") custom.InstiateMiddle(item);
					else custom.InstiateBottom(item);
				});
				Make(custom.gameObject, option + "/!Selected");
				Text(custom.gameObject, option + "/Price", TsTools.MoneyStr(float.Parse(w[2])));
				Make(custom.gameObject, option + "/!Owned");
				Button(custom.gameObject, "Options/" + slot + "/!Remove", () => custom.RemoveSelection(slot));
			}
			GameObject sure = Make(custom.gameObject, "!Sure");
			Text(custom.gameObject, "Apply/Text");
			Button(custom.gameObject, "Apply", () => sure.SetActive(true));
			Text(sure, "Bg/Text");
			Button(sure, "Bg/Yes", () => { sure.SetActive(false); custom.ApplyChanges(); });
			Button(sure, "Bg/No", () => sure.SetActive(false));
			Text(custom.gameObject, "!NoMoney/Text", "你的钱不够");
			// The NoMoney object is looked up only when Ok is pressed.
			Button(custom.gameObject, "NoMoney/Ok", () => custom.transform.Find("NoMoney").gameObject.SetActive(false));
			Button(custom.gameObject, "Close", () => custom.gameObject.SetActive(false));
		}

		/// <summary>
		/// One TruckList entry from "name price hp level".
		/// </summary>
		static TruckList.Truck Truck(string line)
		{
			string[] w = line.Split(' ');
			// "Volvo 58000 500 5" gives Name Volvo, Price 58000, Hp 500, Level 5; an entry with
			// fewer than four words throws.
			return new TruckList.Truck { Name = w[0], Price = float.Parse(w[1]), Hp = int.Parse(w[2]), Level = int.Parse(w[3]) };
		}
	}
}
