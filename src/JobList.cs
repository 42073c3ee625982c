/*
 * Runs the job board for the player's current city and the menu map that goes with it. SetList
 * opens the jobs panel and, on first open or after a city change, calls RefreshList. RefreshList
 * pairs each destination from that city's SetCity data with a randomly drawn trailer, prices it,
 * and clones one row per job. Clicking a row calls ShowJob, which highlights the row and its route
 * and arms GetJob. GetJob checks level and trailer ownership, then stores the job in Prefs.Job and
 * hands off to Init. SetCurrentJobMenu redraws the current-job panel from Prefs.Job, after which
 * Update moves the map tractor until it shifts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public class JobList : MonoBehaviour
{
	/// <summary>
	/// Plain data for one offer; Name holds the trailer name, which GetJob checks with
	/// Prefs.GetTruckBought and copies into Prefs.Job.Name.
	/// </summary>
	[Serializable]
	public class Job
	{
		public string Name;
		public int JobID;
		public int RequiredLevel;
		public string From;
		public string To;
		public float Reward;
		public int Km;
		public string Load;
		public Sprite TrailerSprite;
	}
	/// <summary>
	/// Template row cloned once per job; each clone is activated after Instantiate, so the template
	/// itself can stay inactive.
	/// </summary>
	public GameObject sampleJob;
	/// <summary>
	/// Counts RefreshList calls: the first call skips the header Block countdown, and every later
	/// call shows it.
	/// </summary>
	[HideInInspector]
	public int refreshedTime = 0;
	/// <summary>
	/// Current offers, rebuilt by RefreshList and searched by GetJobByID; JobIDs run from 1 upward.
	/// </summary>
	private List<Job> jobs = new List<Job>();

	/// <summary>
	/// Empty until SetList copies the Garage TruckList trailers, which must happen before
	/// RefreshList reads them.
	/// </summary>
	private TruckList.Truck[] trailers = new TruckList.Truck[0];

	/// <summary>
	/// Seconds left on the header Block overlay; SetBlock resets it to 3 when it reaches 0.
	/// </summary>
	private int blockCountdown = 3;
	/// <summary>
	/// Polls realtimeSinceStartup, so the wait keeps counting even when Time.timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForRealTime(float delay)
	{
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime)
			yield return 0;
	}
	/// <summary>
	/// Ticks once per real second by starting a fresh copy of itself. From 3 it shows 2, then 1,
	/// then hides the overlay at 0 and puts back "3" for the next refresh.
	/// </summary>
	private IEnumerator SetBlock()
	{
		yield return StartCoroutine(WaitForRealTime(1));
		blockCountdown--;
		transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text = blockCountdown.ToString();
		if (blockCountdown == 0)
		{
			transform.Find("Jobs/Header/Block").gameObject.SetActive(false);
			transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text = "3";
			blockCountdown = 3;
		}else{
			StartCoroutine(SetBlock());
		}
	}
	public void RefreshList()
	{
		// Without a current city there is no SetCity object to read destinations from.
		if (Prefs.CurrentCity == "")
		{
			return;
		}
		// height is the y anchor of the next row, starting at -175 and stepping by -168; posY ends
		// one above the row count and sizes the scroll content.
		int posY = 1; int height = -175;
		int level = Prefs.Level;
		jobs.Clear();
		string From = Prefs.CurrentCity; 
		// The shuffle below reorders this SetCity array in place, not a copy.
		SetCity.Job[] toCities = GameObject.Find("Areas/Cities/" + Prefs.CurrentCity).GetComponent<SetCity>().jobs;  
		int ID = 0;
		List<int> IDs = new List<int>();
		// Counts trailers at or below the player's level; the draws below take indices 0 to
		// TrailerCount-1, so they come from the first TrailerCount entries of trailers.
		int TrailerCount = 0;
		foreach (TruckList.Truck trailer in trailers)
		{
			if (level >= trailer.Level)
			{
				TrailerCount++;
			}
		}
		// Draws Length+1 trailer indices. Each draw is retried up to 11 times to avoid repeats and
		// then kept anyway, so repeats occur once the pool runs out. For example, with 2 eligible
		// trailers and 4 cities, every draw after 0 and 1 repeats.
		for (int i = 0; i <= toCities.Length; i++) //Randomizing IDs
		{
			int trailerID = UnityEngine.Random.Range(0, TrailerCount);
			int m = 0;
			while (IDs.Contains(trailerID))
			{
				trailerID = UnityEngine.Random.Range(0, TrailerCount);
				m++;
				if (m > 10)
				{
					m = 0;
					break;
				}
			}
			IDs.Add(trailerID);
		}
		// Fisher–Yates shuffle, so destinations appear in a new order on each refresh.
		int n = toCities.Length;
		System.Random random = new System.Random();
		while (n > 1)
		{
			n--;
			int k = random.Next(n + 1);
			SetCity.Job value = toCities[k];
			toCities[k] = toCities[n];
			toCities[n] = value;
		}
		// IDs start at 1 because Prefs.Job.JobID 0 means no active job; IDs[ID] therefore reads
		// entries 1 to Length, and the first draw is not used.
		ID = 1;
		foreach (SetCity.Job c in toCities)
		{
			TruckList.Truck trailer = trailers[IDs[ID]];
			// The rate is drawn from 8 up to 12.1, and 2% is added per trailer level. For example,
			// 100 km at rate 10 with a level 10 trailer gives 1000 + 1000·0.2 = 1200.
			float reward = c.Km*UnityEngine.Random.Range(8f, 12.1f);
			reward = reward + reward*(trailer.Level/50f);
			jobs.Add(new Job
			{
				To = c.City.ToString(),
				From = From,
				JobID = ID,
				Km = c.Km,
				RequiredLevel = trailer.Level,
				Reward = reward,
				Name = trailer.Name,
				TrailerSprite = trailer.Image
			});
			ID++;
		}
		foreach(Job job in jobs)
		{
			// The row name "Job"+JobID is how ShowJob finds the row to highlight.
			GameObject SampleJob = Instantiate(sampleJob, transform.Find("Jobs/ScrollView/Viewport/Content"));
			SampleJob.SetActive(true);
			SampleJob.name = "Job" + job.JobID;
			SampleJob.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, height);
			SampleJob.transform.Find("Header/Text").GetComponent<Text>().text = "至 " + TsTools.ChangeCityNameToChinese(job.To);
			SampleJob.transform.Find("Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(job.Reward);
			SampleJob.transform.Find("Distance/Value").GetComponent<Text>().text = job.Km + " KM";
			SampleJob.transform.Find("Load/Value").GetComponent<Text>().text = job.Load;
			// Per-km rate; since both values are floats, a Km of 0 yields infinity rather than an
			// exception.
			SampleJob.transform.Find("Rating").GetComponent<Text>().text = TsTools.MoneyStr(job.Reward / job.Km, true) + " / KM";
			// The level badge is hidden when the player qualifies; otherwise it shows the required
			// level.
			if (level >= job.RequiredLevel)
			{
				SampleJob.transform.Find("Lvl").gameObject.SetActive(false);
			}
			else
			{
				SampleJob.transform.Find("Lvl/Text").GetComponent<Text>().text = "等级 " + job.RequiredLevel;
			}
			// The Ok marker is switched on only when the level suffices and the trailer is owned;
			// otherwise the template's default state remains.
			if (level >= job.RequiredLevel && Prefs.GetTruckBought(job.Name))
			{
				SampleJob.transform.Find("IsOk/Ok").gameObject.SetActive(true);
				SampleJob.transform.Find("IsOk/NotOk").gameObject.SetActive(false);
			}
			SampleJob.transform.Find("Trailer").GetComponent<Image>().sprite = job.TrailerSprite;
			// The lambda captures this iteration's job, so each row opens its own offer.
			SampleJob.GetComponent<Button>().onClick.RemoveAllListeners();
			SampleJob.GetComponent<Button>().onClick.AddListener(() =>
			{
				ShowJob(job.JobID, false);
			});
			posY++;
			height += -168;
		}
		// Sizes the content at 170 per row so the ScrollView can reach every row.
		transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1, (posY - 1) * 170);
		// Clears any highlight, route and armed GetJob listener left from the previous list.
		CancelSelection();
		if (refreshedTime != 0)
		{
			StartCoroutine(SetBlock());
			transform.Find("Jobs/Header/Block").gameObject.SetActive(true);
		}
		refreshedTime++;
	}

	/// <summary>
	/// Goes false after the first build; from then on, SetList rebuilds only when Prefs.CurrentCity
	/// differs from city.
	/// </summary>
	private bool canRefresh = true;
	private string city = "";
	public void SetList()
	{
		transform.Find("Jobs").gameObject.SetActive(true);
		transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		transform.Find("Company").gameObject.SetActive(false);
		transform.Find("Panel").gameObject.SetActive(false);
		// Reopening in the same city keeps the existing rows and their random rewards.
		if ((canRefresh == false) && (city == Prefs.CurrentCity))
		{
			return;
		}
		canRefresh = false;
		// Old rows are removed before the rebuild; Destroy takes effect at the end of the frame.
		foreach (Transform child in transform.Find("Jobs/ScrollView/Viewport/Content"))
		{
			Destroy(child.gameObject);
		}
		trailers = transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers;
		city = Prefs.CurrentCity;
		if (Prefs.CurrentCity != "")
		{
			transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(false);
			RefreshList();
		}else{
			transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Deselects every row by disabling its Image, then enables the chosen row's Image.
	/// </summary>
	void ShowJob(int JobID, bool sure)
	{
		Job job = GetJobByID(JobID);
		string To = job.To;
		string From = job.From;
		foreach (Transform child in transform.Find("Jobs/ScrollView/Viewport/Content").transform)
		{
			child.GetComponent<Image>().enabled = false;
		}
		transform.Find("Jobs/ScrollView/Viewport/Content/Job" + JobID).GetComponent<Image>().enabled = true;
		foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			// Route objects are matched by substring on both city names, so the name can hold them
			// in either order.
			if (nav.name.Contains(To) && nav.name.Contains(From))
			{
				nav.gameObject.SetActive(true);
			}
			else
			{
				nav.gameObject.SetActive(false);
			}
		}
		// Resets every pin to its plain image before marking the destination pin.
		foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			nav.Find("To").gameObject.SetActive(false);
			nav.Find("Image").gameObject.SetActive(true);
		}
		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/To").gameObject.SetActive(true);
		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/Image").gameObject.SetActive(false);
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = true;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.AddListener(() => {
			GetJob(job.JobID, false, false);
		});
	}

	/// <summary>
	/// Undoes ShowJob: disables the GetJob button, hides all routes, resets pins and clears row
	/// highlights.
	/// </summary>
	public void CancelSelection()
	{
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = false;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			nav.gameObject.SetActive(false);
		}
		foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			nav.Find("To").gameObject.SetActive(false);
			nav.Find("Image").gameObject.SetActive(true);
		}
		foreach (Transform child in transform.Find("Jobs/ScrollView/Viewport/Content").transform)
		{
			child.GetComponent<Image>().enabled = false;
		}
	}
	/// <summary>
	/// Remembers the last job tried, so GetJobFromAd can accept it again after an ad.
	/// </summary>
	private int lastJobID = 0;
	/// <summary>
	/// Works in two stages: with sure false it shows a confirmation whose Yes button calls back
	/// with sure true. isRewarded skips the level and trailer checks.
	/// </summary>
	void GetJob(int JobID, bool sure, bool isRewarded)
	{
		Job job = GetJobByID(JobID);
		lastJobID = JobID;
		bool LevelOK = true;
		bool TruckOK = true;
		if (Prefs.Level < job.RequiredLevel)
		{
			LevelOK = false;
		}
		if (!Prefs.GetTruckBought(job.Name))
		{
			TruckOK = false;
		}
		if ((LevelOK && TruckOK) || isRewarded)
		{
			if (!sure)
			{
				transform.Find("Jobs/Warn").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/Sure").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(false);
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => {
					GetJob(job.JobID, true, false);
				});
			}
			else
			{

				// A nonzero JobID marks an active job; SetCurrentJobMenu and CancelJob both depend
				// on it.
				Prefs.Job.JobID = JobID;

				transform.Find("Jobs/Warn").gameObject.SetActive(false);
				transform.Find("Jobs").gameObject.SetActive(false);
				transform.Find("Panel").gameObject.SetActive(true);

				Prefs.Job.Name = job.Name;
				Prefs.Job.From = job.From;
				Prefs.Job.To = job.To;
				Prefs.Job.Km = job.Km;
				Prefs.Job.Reward = job.Reward;
				// Stores the TOD_Sky cycle ticks at the moment the job is accepted.
				Prefs.Job.Time = GameObject.FindObjectOfType<TOD_Sky>().Cycle.Ticks;
				Prefs.IsTrailerContacted = false;

				// Prefs.Job is filled before these calls and SetCurrentJobMenu, which read it.
				Camera.main.GetComponent<Init>().SpawnTrailer();
				Camera.main.GetComponent<Init>().SetNavigation(true, false);
				SetCurrentJobMenu();
				// Hides the city's job trigger while a job is active; CancelJob shows it again.
				GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(false);
			}
		}
		else
		{
			// The message depends on which check failed; every variant also offers the ad unlock.
			if(!LevelOK && !TruckOK)
			{
				transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "你需要达到等级 " + job.RequiredLevel + " 且拥有适合该任务的拖车 \r\n\r\n <color=green>你可以观看广告视频来免费解锁一次此拖车</color>";
			}
			else if (!LevelOK)
			{
				transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "你需要达到等级" + job.RequiredLevel + " 来获取此任务 \r\n\r\n <color=green>你可以观看广告视频来免费解锁一次此拖车</color>";
			}
			else if (!TruckOK)
			{
				transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text = "没有适合此任务的拖车, 你可以从仓库中购买它 \r\n\r\n <color=green>你可以观看广告视频来免费解锁一次此拖车</color>";
			}
			transform.Find("Jobs/Warn/NotOk/Ad/Text").GetComponent<Text>().text = "观看广告";
			transform.Find("Jobs/Warn/NotOk/Ad").GetComponent<Button>().interactable = true;
			transform.Find("Jobs/Warn").gameObject.SetActive(true);
			transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(true);
			transform.Find("Jobs/Warn/Sure").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reverses an accepted job and charges a penalty of a fifth of the reward. JobID is zeroed
	/// before SetCurrentJobMenu runs, so the panel switches to NoJob.
	/// </summary>
	public void CancelJob()
	{
		GameObject.FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive (true);
		Prefs.Job.JobID = 0;
		Destroy(GameObject.FindWithTag("Trailer"));
		// For example, a 1200 reward costs 240, the same figure SetCurrentJobMenu put in the
		// abandon prompt.
		Prefs.Money -= Prefs.Job.Reward / 5f;
		transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
		Prefs.IsTrailerContacted = false;
		GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
		if (GameObject.Find("Truck/Arrow"))
		{
			GameObject.Find("Truck/Arrow").SetActive(false);
		}
		Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
		SetCurrentJobMenu();
		Destroy(GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To + "/ParkSpot(Clone)"));
		// Resets cargo damage to 1, which the panel shows as "% 0".
		Prefs.TrailerDamage = 1f;
		Camera.main.GetComponent<Init>().FinishJob();
		if (Prefs.CurrentCity != "")
		{
			GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(true);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The type string tells the ad manager which reward to grant; GetJobFromAd and WatchEarn are
	/// the matching reward paths.
	/// </summary>
	public void WatchAd()
	{
		RewardedAdsManager rewardedAdsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		rewardedAdsManager.type = "GetJob";
		rewardedAdsManager.ShowAd();
	}

	public void WatchEarnTrigger()
	{
		RewardedAdsManager rewardedAdsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		rewardedAdsManager.type = "WatchEarn";
		rewardedAdsManager.ShowAd();
	}

	/// <summary>
	/// Adds a fixed 10000 and refreshes the balance label.
	/// </summary>
	public void WatchEarn()
	{
		Prefs.Money += 10000;
		transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
	}

	/// <summary>
	/// With false, it swaps the warning for the JobFromAd panel. With true, it accepts lastJobID
	/// with sure and isRewarded set, skipping both the confirmation and the checks.
	/// </summary>
	public void GetJobFromAd(bool getJobNow)
	{
		if(getJobNow == true)
		{
			transform.Find("Jobs/JobFromAd").gameObject.SetActive(false);
			GetJob(lastJobID, true, true);
		}
		else
		{
			transform.Find("Jobs/Warn").gameObject.SetActive(false);
			transform.Find("Jobs/JobFromAd").gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// State for the menu-map tractor: sc drives it along the route spline, pos is its spline
	/// position, and tracPos is the position snapshot that Update compares against.
	/// </summary>
	private SplineController sc;
	private float pos;
	private OrbitMap orbitNav;
	private Transform tractor;

	private Vector3 tracPos;
	private Vector3 newTracPos;

	/// <summary>
	/// Caches the tractor; SetCurrentJobMenu looks it up again if the reference is null.
	/// </summary>
	void Awake()
	{
		sc = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").GetComponent<SplineController>();
		tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
	}

	public void SetCurrentJobMenu()
	{
		if(tractor == null)
		{
			tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
			sc = tractor.GetComponent<SplineController>();
		}
		// Hides the tractor and records its position; Update shows it again only once its position
		// has changed.
		tractor.gameObject.SetActive(false);
		tracPos = tractor.transform.position;
		orbitNav = transform.Find("Nav/RawImage").GetComponent<OrbitMap>();
		orbitNav.distance = 70;
		// Default map view, used when no job is active and no city is set.
		orbitNav.m_orbitX = 1039; orbitNav.m_orbitY = -1065;
		foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			nav.Find("To").gameObject.SetActive(false);
			nav.Find("Image").gameObject.SetActive(true);
			nav.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
		}
		if (Prefs.CurrentCity != "")
		{
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity + "/Image").GetComponent<Image>().color = new Color32(83, 255, 0, 255);
		}
		if (Prefs.Job.JobID == 0)
		{
			transform.Find("Panel/NoJob").gameObject.SetActive(true);
			transform.Find("Panel/CurrentJob").gameObject.SetActive(false);
			transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = 0;
			transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
			GameObject.Find("Assets/MenuNavigation").transform.Find("Tractor").gameObject.SetActive(false);
			foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				nav.gameObject.SetActive(false);
			}
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "";
			if (Prefs.CurrentCity != "")
			{
				// Centres the map on the current city's pin, using the same -17000 and -332
				// offsets as the route midpoint below.
				orbitNav.m_orbitX = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity).transform.position.x - 17000;
				orbitNav.m_orbitY = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity).transform.position.z + -332;
				orbitNav.distance = 50;
			}
		}
		else
		{
			string To = Prefs.Job.To;
			string From = Prefs.Job.From;
			CurvySpline _spline = null;
			isDirectionCorrect = false;
			foreach (Transform nav in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				if(nav.name.Contains(To) && nav.name.Contains(From))
				{
					nav.gameObject.SetActive(true);
					_spline = nav.GetComponent<CurvySpline>();
					// A route named starting with From runs From to To, so the spline is followed
					// forward; otherwise it is followed backward.
					if (nav.name.StartsWith(From))
					{
						isDirectionCorrect = true;
					}
				}
				else
				{
					nav.gameObject.SetActive(false);
				}
			}
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/To").gameObject.SetActive(true);
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/Image").gameObject.SetActive(false);
			sc.Spline = _spline;
			Transform toCity = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To).transform;
			Transform Fromcity = GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + From).transform;
			orbitNav.m_orbitX = ((toCity.position.x + Fromcity.position.x) / 2) - 17000;
			orbitNav.m_orbitY = ((toCity.position.z + Fromcity.position.z) / 2) + -332;
			orbitNav.distance = 50;
			if (isDirectionCorrect == false)
			{
				sc.OrientationAxis = OrientationAxisEnum.Backward;
			}
			else
			{
				sc.OrientationAxis = OrientationAxisEnum.Forward;
			}
			Init init = Camera.main.GetComponent<Init>();
			float km = Prefs.Job.Km;
			float kmYuzde = init._navYuzde;
			// Remaining distance from the percent done. For example, a 200 km job at 30 gives
			// floor(200 − 60) = 140 km.
			float Km = Mathf.Floor(km - ((km / 100) * kmYuzde));
			transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = kmYuzde;
			transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").GetComponent<Text>().text = Km + " KM";
			// The km label inside the fill is shown only from 15 percent onward.
			if (kmYuzde < 15)
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
			}
			else
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(true);

			}
			// Forward routes count up from 0 and backward routes count down from 1. For example,
			// at 30 percent forward gives |0 − 0.3| = 0.3 and backward gives 0.7.
			pos = (isDirectionCorrect ? 0f : 1f) - kmYuzde / 100;
			if (pos < 0f) pos = pos * -1f;
			// Arms Update to place and advance the tractor.
			_update = true;
			transform.Find("Panel/NoJob").gameObject.SetActive(false);
			transform.Find("Panel/CurrentJob").gameObject.SetActive(true);
			foreach (TruckList.Truck trailer in transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers)
			{
				if (trailer.Name == Prefs.Job.Name)
				{
					transform.Find("Panel/CurrentJob/Trailer").GetComponent<Image>().sprite = trailer.Image;
				}
			}
			transform.Find("Panel/CurrentJob/Path").GetComponent<Text>().text = TsTools.ChangeCityNameToChinese(Prefs.Job.From) + " 开往 " + TsTools.ChangeCityNameToChinese(Prefs.Job.To);
			transform.Find("Panel/CurrentJob/Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Job.Reward);
			transform.Find("Panel/CurrentJob/Km/Value").GetComponent<Text>().text = Prefs.Job.Km + " KM";
			// Shows 100 minus floor(TrailerDamage·100); a TrailerDamage of 1 gives "% 0".
			transform.Find("Panel/CurrentJob/CargoDamage/Value").GetComponent<Text>().text = "% " + (100 - Mathf.Floor(Prefs.TrailerDamage * 100));
			// The int cast truncates the per-km figure.
			transform.Find("Panel/CurrentJob/KMP/Value").GetComponent<Text>().text = "€ " + ((int)(Prefs.Job.Reward / Prefs.Job.Km));
			transform.Find("Panel/CurrentJob/Warn/Sure/Text").GetComponent<Text>().text = "你想要放弃任务 \r\n 并支付罚金 " + TsTools.MoneyStr(Prefs.Job.Reward / 5) + "吗?";
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "至: " + TsTools.ChangeCityNameToChinese(Prefs.Job.To) + ", " + TsTools.MoneyStr(Prefs.Job.Reward);
		}
	}

	private bool isDirectionCorrect;

	bool _update;
	/// <summary>
	/// Each frame writes pos to the spline controller and steps it by 0.00001 in the route's
	/// direction. Once the tractor leaves its snapshot position, it is shown and updating stops.
	/// </summary>
	void Update()
	{
		if (_update)
		{
			sc.InitialPosition = pos;
			if (isDirectionCorrect == true)
			{
				pos += 0.00001f;
			}
			else
			{
				pos -= 0.00001f;
			}
			newTracPos = tractor.transform.position;
			if(newTracPos != tracPos)
			{
				tractor.gameObject.SetActive(true);
				_update = false;
			}
		}
	}
	/// <summary>
	/// Linear search over jobs; returns null when no job has the ID.
	/// </summary>
	private Job GetJobByID(int ID)
	{
		foreach(Job job in jobs)
		{
			if (job.JobID == ID) return job;
		}
		return null;
	}
}
