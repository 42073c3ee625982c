/*
 * Checks the pause menu's job board through the host's commands: listing, selecting, taking,
 * cancelling and unlocking jobs, plus the depot prompt and the map tractor. OpenList starts a new
 * save in Berlin and opens the list. The rows' trailers vary between draws, so Row redraws the
 * list in later cities until a row of the wanted kind appears. Destination and Take then read and
 * accept that row.
 */
using System.Linq;
using FluffyUnderware.Curvy;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The job board (jobs 4 to 8, 31 and the map tractor), driven with the host's commands from a new
/// save: the truck in Berlin, the pause menu's job list opened.
/// </summary>
public class JobBoardTests : HostTest
{
	const string Nav = "UI/SettingsPanel/Navigation/";
	/// <summary>
	/// Container of the job rows; a row's name is appended to this path to tap it.
	/// </summary>
	const string Rows = Nav + "Jobs/ScrollView/Viewport/Content";

	/// <summary>
	/// Starts the game in Berlin and opens the job list; with allTrailers every trailer is owned.
	/// </summary>
	static void OpenList(bool allTrailers = false)
	{
		NewSave();
		if (allTrailers)
			foreach (string trailer in Prefabs.Trailers)
				Prefs.SetTruckBought(trailer);
		Scenes.BuildGame();
		// Enters Berlin's load trigger and city area, then opens the list from the no-job panel.
		Do("wait 1", "enter Map/LoadMap/BerlinLoad | Truck/Renault", "enter Areas/Cities/Berlin | Truck/Renault", "tap UI/Pause", "tap " + Nav + "Panel/NoJob/Button");
	}

	/// <summary>
	/// The first row whose trailer the player may take (ok) or may not; the trailers are drawn at
	/// random, so the list is drawn again in the next city until there is one.
	/// </summary>
	static Transform Row(bool ok)
	{
		// Each pass checks the rows shown. If none fits, the truck enters the next city in
		// Roads.Cities, starting from index 1, and the list is reopened there.
		for (int city = 1; ; city++)
		{
			Transform row = GameObject.Find(Rows).transform.Cast<Transform>().FirstOrDefault(r => r.Find("IsOk/Ok").gameObject.activeSelf == ok);
			if (row)
				return row;
			Do("enter Areas/Cities/" + Roads.Cities[city] + " | Truck/Renault", "tap " + Nav + "Jobs/Close", "tap " + Nav + "Panel/NoJob/Button");
		}
	}

	static string Destination(Transform row)
	{
		// Matches the row's header against the prefix plus each city's name from
		// ChangeCityNameToChinese; First throws when no city matches.
		return Roads.Cities.First(city => row.Find("Header/Text").GetComponent<Text>().text == "至 " + TsTools.ChangeCityNameToChinese(city));
	}

	static void Take(Transform row)
	{
		Do("tap " + Rows + "/" + row.name, "tap " + Nav + "Jobs/GetJob/Button", "tap " + Nav + "Jobs/Warn/Sure/Yes");
	}

	[Fact]
	public void TheListOffersEachCityFromHereAndCountsDownWhenDrawnAgain()
	{
		OpenList();
		Assert.False(Shown(Nav + "Jobs/Header/Block"));
		Transform[] rows = GameObject.Find(Rows).transform.Cast<Transform>().ToArray();
		// From Berlin, index 0, the list offers one row for every other city, each showing
		// Roads.Km(0, city) as its distance.
		Assert.Equal(Roads.Cities.Skip(1), rows.Select(Destination).OrderBy(city => System.Array.IndexOf(Roads.Cities, city)));
		foreach (Transform row in rows)
		{
			Assert.Equal(Roads.Km(0, System.Array.IndexOf(Roads.Cities, Destination(row))) + " KM", row.Find("Distance/Value").GetComponent<Text>().text);
			Assert.StartsWith("€ ", row.Find("Reward/Value").GetComponent<Text>().text);
			Assert.EndsWith(" / KM", row.Find("Rating").GetComponent<Text>().text);
			bool locked = row.Find("Lvl").gameObject.activeSelf;
			Assert.Equal(locked ? "等级 2" : "", row.Find("Lvl/Text").GetComponent<Text>().text);
			// A row with its level badge shown asks for level 2 and is never marked OK.
			Assert.False(locked && row.Find("IsOk/Ok").gameObject.activeSelf);
		}

		// Outside a city, the reopened list is empty and asks the player to go to one.
		Do("exit Areas/Cities/Berlin | Truck/Renault", "tap " + Nav + "Jobs/Close", "tap " + Nav + "Panel/NoJob/Button");
		Assert.True(Shown(Nav + "Jobs/GoToCity"));
		Assert.Equal(0, GameObject.Find(Rows).transform.childCount);

		Do("enter Areas/Cities/Berlin | Truck/Renault", "tap " + Nav + "Jobs/Close", "tap " + Nav + "Panel/NoJob/Button");
		Assert.Equal(8, GameObject.Find(Rows).transform.childCount);
		// Reopened in Berlin, the list is blocked by a countdown of 3, 2, 1, one step for each
		// 1.05-second wait, and then unblocks.
		foreach (string count in new[] { "3", "2", "1" })
		{
			Assert.True(Shown(Nav + "Jobs/Header/Block"));
			Assert.Equal(count, Text(Nav + "Jobs/Header/Block/Text"));
			Do("wait 1.05");
		}
		Assert.False(Shown(Nav + "Jobs/Header/Block"));
	}

	[Fact]
	public void TakingAJobParksItsTrailerAtThePickupAndFillsTheJobPanel()
	{
		OpenList(allTrailers: true);
		Transform row = Row(true);
		string to = Destination(row);
		Do("tap " + Rows + "/" + row.name);
		// Selecting the row shows the map route whose name contains the destination, marks the
		// destination's pin and enables Get Job.
		Assert.Contains(to, GameObject.Find("Assets/MenuNavigation/Navs").transform.Cast<Transform>().Single(nav => nav.gameObject.activeSelf).name);
		Assert.True(Shown("Assets/MenuNavigation/Canvas/Pins/" + to + "/To"));
		Assert.True(GameObject.Find(Nav + "Jobs/GetJob/Button").GetComponent<Button>().interactable);

		Do("tap " + Nav + "Jobs/GetJob/Button", "tap " + Nav + "Jobs/Warn/Sure/Yes");
		// The row name's text after its first three characters is the job ID, so Job1 gives 1.
		Assert.Equal(int.Parse(row.name.Substring(3)), Prefs.Job.JobID);
		Assert.Equal(Prefs.CurrentCity, Prefs.Job.From);
		Assert.Equal(to, Prefs.Job.To);
		GameObject trailer = GameObject.FindWithTag("Trailer");
		Assert.Equal(Prefs.Job.Name, trailer.name);
		// The job's trailer waits, kinematic, at the pickup city's spawn point.
		Assert.Equal(GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position, trailer.transform.position);
		Assert.True(trailer.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(TsTools.ChangeCityNameToChinese(Prefs.Job.From) + " 开往 " + TsTools.ChangeCityNameToChinese(to), Text(Nav + "Panel/CurrentJob/Path"));
		Assert.Equal(Prefs.Job.Km + " KM", Text(Nav + "Panel/CurrentJob/Km/Value"));
		Assert.Equal("至: " + TsTools.ChangeCityNameToChinese(to) + ", " + TsTools.MoneyStr(Prefs.Job.Reward), Text("UI/DashBoard/BottomBg/CurrentJob"));
		Assert.False(Shown(Nav + "Jobs") || Scene.Find("Map/Cities/" + Prefs.Job.From + "/" + Prefs.Job.From + "Repair/Jobs").activeSelf);
	}

	[Fact]
	public void ALockedJobSaysWhyAndAVideoUnlocksIt()
	{
		OpenList();
		Transform row = Row(false);
		Do("tap " + Rows + "/" + row.name, "tap " + Nav + "Jobs/GetJob/Button");
		Assert.True(Shown(Nav + "Jobs/Warn/NotOk") && !Shown(Nav + "Jobs/Warn/Sure"));
		// The message depends on whether the row's level badge is shown.
		Assert.StartsWith(row.Find("Lvl").gameObject.activeSelf ? "你需要达到等级 2 且拥有" : "没有适合此任务的拖车", Text(Nav + "Jobs/Warn/NotOk/Text"));

		// Ads fill, as NewSave sets them, so the video offers the job anyway.
		Do("tap " + Nav + "Jobs/Warn/NotOk/Ad", "wait 0.1");
		Assert.True(Shown(Nav + "Jobs/JobFromAd") && !Shown(Nav + "Jobs/Warn"));
		Do("tap " + Nav + "Jobs/JobFromAd/Yes");
		Assert.Equal(Destination(row), Prefs.Job.To);
		// A job taken this way is one the player could not have taken otherwise.
		Assert.False(Prefs.GetTruckBought(Prefs.Job.Name) && Prefs.Level >= 2);
		Assert.Equal(Prefs.Job.Name, GameObject.FindWithTag("Trailer").name);

		// Owned but above the level: the level alone is asked for.
		OpenList(allTrailers: true);
		row = Row(false);
		Do("tap " + Rows + "/" + row.name, "tap " + Nav + "Jobs/GetJob/Button");
		Assert.StartsWith("你需要达到等级2 来获取此任务", Text(Nav + "Jobs/Warn/NotOk/Text"));
	}

	[Fact]
	public void CancellingAJobCostsAFifthOfItsReward()
	{
		OpenList(allTrailers: true);
		Take(Row(true));
		string to = Prefs.Job.To;
		Prefs.Job.Reward = 1200;
		Prefs.Money = 10000;
		Do("tap " + Nav + "Panel/CurrentJob/Cancel", "tap " + Nav + "Panel/CurrentJob/Warn/Sure/Yes");
		// Cancelling costs a fifth of the reward: 10,000 − 1,200 / 5 = 9,760.
		Assert.Equal(9760, Prefs.Money);
		Assert.Equal("€ 9,760", Text(Nav + "Panel/Profile/Panel/Balance"));
		// The trailer, the destination's park spot and the route are all removed.
		Assert.False(GameObject.FindWithTag("Trailer") || GameObject.Find("Areas/DeliverAreas/" + to + "/ParkSpot(Clone)") || Camera.main.GetComponent<Init>()._navPath);
		Assert.True(Shown(Nav + "Panel/NoJob") && !Shown(Nav + "Panel/CurrentJob"));
		Assert.Equal("", Text("UI/DashBoard/BottomBg/CurrentJob"));
	}

	[Fact]
	public void AVideoEarnsTenThousand()
	{
		OpenList();
		Do("tap " + Nav + "Jobs/Close", "tap " + Nav + "Panel/Profile/Panel/Earn", "wait 0.1");
		Assert.Equal(20000, Prefs.Money);
		Assert.Equal("€ 20,000", Text(Nav + "Panel/Profile/Panel/Balance"));
	}

	[Fact]
	public void TheDepotOffersTheJobListWithTheFirstJobSelected()
	{
		Scenes.BuildGame();
		const string depot = "Map/Cities/Berlin/BerlinRepair/Jobs | Truck/Renault/PlayerTraffic";
		Do("wait 1", "enter Map/LoadMap/BerlinLoad | Truck/Renault", "enter Areas/Cities/Berlin | Truck/Renault", "enter " + depot);
		Assert.True(Shown("UI/ShowJobList"));
		Do("tap UI/ShowJobList/Bg/Yes");
		Assert.True(Shown(Nav + "Jobs") && !Shown("UI/SettingsPanel/Settings") && !Shown("UI/ShowJobList"));
		Assert.True(GameObject.Find(Rows + "/Job1").GetComponent<Image>().enabled);
		Assert.True(GameObject.Find(Nav + "Jobs/GetJob/Button").GetComponent<Button>().interactable);

		Do("tap UI/SettingsPanel/Close", "exit " + depot, "enter " + depot);
		Assert.True(Shown("UI/ShowJobList"));
		Do("exit " + depot);
		Assert.False(Shown("UI/ShowJobList"));
	}

	[Fact]
	public void TheMapTractorRidesTheRouteAtTheJobsProgress()
	{
		Prefs.Job.JobID = 1;
		Prefs.Job.Name = "CurtainSide";
		Prefs.Job.From = "Vienna";
		Prefs.Job.To = "Berlin";
		Prefs.Job.Km = 770;
		Scenes.BuildGame();
		// Sets the job's progress to 25 percent directly on Init.
		Camera.main.GetComponent<Init>()._navYuzde = 25;
		Do("tap UI/Pause", "wait 0.1");

		Transform tractor = GameObject.Find("Assets/MenuNavigation/Tractor").transform;
		CurvySpline route = GameObject.Find("Assets/MenuNavigation/Navs/BerlinVienna").GetComponent<CurvySpline>();
		float at = route.GetNearestPointTF(route.transform.InverseTransformPoint(tractor.position));
		// The route's spline runs the other way, so 25 percent of the way from Vienna sits near
		// 0.75 along it. A point just ahead of the tractor lies at a lower position on the spline.
		Assert.InRange(at, 0.74f, 0.76f);
		Assert.True(route.GetNearestPointTF(route.transform.InverseTransformPoint(tractor.position + tractor.rotation * Vector3.forward)) < at);
		Assert.Equal(25, GameObject.Find(Nav + "Panel/CurrentJob/Perc").GetComponent<Slider>().value);
		// The remaining distance is 770 − 25% of 770 = 577.5, shown as 577 KM.
		Assert.Equal("577 KM", Text(Nav + "Panel/CurrentJob/Perc/Fill Area/Fill/Km"));
	}
}
