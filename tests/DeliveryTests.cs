/*
 * Plays the delivery end of a job through the host's command strings and checks the result in the
 * scene and in Prefs. Start writes the Container job, hooked or not, builds the game scene and
 * waits a second. Each test then enters trigger pairs, moves the truck or taps UI paths. It
 * asserts on the autopark panel, the job-done panel and the saved money, XP and level.
 */
using System;
using System.Linq;
using Host;
using UnityStandardAssets.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Delivery (jobs 11 to 14), driven with the host's commands from a save holding a Container job
/// taken in Berlin for Bremen.
/// </summary>
public class DeliveryTests : HostTest
{
	const string Done = "UI/JobDone/Panel/";
	/// <summary>
	/// An "area | collider" pair for the enter and exit commands: Bremen's delivery area against
	/// the truck's PlayerTraffic collider.
	/// </summary>
	const string Bremen = "Areas/DeliverAreas/Bremen | Truck/Renault/PlayerTraffic";

	/// <summary>
	/// Starts with the job: with hooked, the trailer coupled and the truck at Bremen's gate.
	/// </summary>
	static void Start(bool hooked, float reward = 6000)
	{
		NewSave();
		Prefs.SetTruckBought("Container");
		SavedJob(hooked);
		Prefs.Job.Reward = reward;
		// Starts the job one day into the time-of-day clock; the job-done panel counts elapsed
		// time from this mark.
		Prefs.Job.Time = TimeSpan.TicksPerDay;
		if (hooked)
			Prefs.LastPosition = Roads.Depot(1) + new Vector3(0, 0, 100);
		Scenes.BuildGame();
		Do("wait 1");
	}

	[Fact]
	public void TheDestinationOffersAutoparkOnceTheTrailerIsHooked()
	{
		Start(hooked: false);
		// Leaving Berlin unhooked should aim the arrow, which follows the cab's head, at the
		// trailer; a dot product above 0.99 allows about 8 degrees.
		Do("enter Areas/DeliverAreas/Berlin | Truck/Renault/PlayerTraffic", "exit Areas/DeliverAreas/Berlin | Truck/Renault/PlayerTraffic", "wait 0.1");
		Transform arrow = GameObject.Find("Truck/Arrow").transform;
		Assert.Equal(GameObject.Find("Truck/Renault/Chassis/Head").transform, arrow.GetComponent<FollowTarget>().target);
		Vector3 toTrailer = (GameObject.FindWithTag("Trailer").transform.position - arrow.position).normalized;
		Assert.True(Vector3.Dot(arrow.rotation * Vector3.forward, toTrailer) > 0.99f);
		Do("enter " + Bremen);
		Assert.False(Shown("UI/Autopark"));

		// Couples the trailer where it waits, then passes through Bremen once; after leaving, the
		// panel must be hidden.
		Do("exit " + Bremen, "move Truck/Renault | 1570 0 1808 0", "enter Truck/Renault/PlayerTraffic | Truck/Container/Static/ConnectCollider", "tap UI/Controls/ConnectTrailer", "enter " + Bremen, "exit " + Bremen);
		Assert.False(Shown("UI/Autopark"));
		Do("enter " + Bremen, "enter " + Bremen);
		Assert.True(Shown("UI/Autopark/Bg/Button") && !Shown("UI/Autopark/Bg/Slider"));
		Do("tap UI/Autopark/Bg/Button");
		Assert.Equal(1, Prefs.CompletedJobs);
	}

	[Fact]
	public void ParkingByHandFollowsHeadingAndDistance()
	{
		Start(hooked: true, reward: 4000);
		Transform spot = GameObject.Find("Areas/DeliverAreas/Bremen/ParkSpot(Clone)").transform;
		Transform trailer = GameObject.Find("Truck/Container/Collider").transform;
		Vector3 p = spot.position;
		Do(string.Format("move Truck/Renault | {0} 0 {1} 90", p.x, p.z), "enter Areas/DeliverAreas/Bremen/ParkSpot(Clone) | Truck/Container/Collider", "wait 0.1");
		Assert.True(Shown("UI/Autopark/Bg/Wrong") && !Shown("UI/Autopark/Bg/Slider"));

		// With heading 0 and the truck 16.6 ahead of the spot, the trailer's squared distance
		// lands between 40 and 160: in the slider's range but not close enough to finish.
		Do(string.Format("move Truck/Renault | {0} 0 {1} 0", p.x, p.z + 16.6f), "wait 0.1");
		float d2 = (trailer.position - p).sqrMagnitude;
		Assert.InRange(d2, 40, 160);
		Assert.True(Shown("UI/Autopark/Bg/Slider") && !Shown("UI/Autopark/Bg/Wrong"));
		// The slider reads 1 − d2/170, so d2 = 85 would read 0.5.
		Assert.Equal(1 - d2 / 170, GameObject.Find("UI/Autopark/Bg/Slider").GetComponent<Slider>().value, 3);
		Assert.False(Shown("UI/JobDone"));

		// At 8.6 ahead the job finishes, and the €100 parking bonus on the €4,000 reward makes
		// €4,100.
		Do(string.Format("move Truck/Renault | {0} 0 {1} 0", p.x, p.z + 8.6f), "wait 0.1");
		Assert.True(Shown("UI/JobDone"));
		Assert.Equal("€ 100", Text(Done + "Content/Park"));
		Assert.Equal("€ 4,100", Text(Done + "Content/Total"));
		Assert.Equal("100 经验", Text(Done + "Content/Park经验"));
	}

	[Fact]
	public void AutoparkPaysTheJobLessDamageAndClimbsTheLevels()
	{
		Start(hooked: true);
		Prefs.TrailerDamage = 0.5f;
		// 900 plus the 800 earned is 1,700. Leaving level 1 keeps 700, shown as 700 / 1200 with
		// the ring near 0.58.
		Prefs.Xp = 900;
		float money = Prefs.Money;
		// Sets the clock 2 h 5 min 30 s after the job's start; the panel drops the seconds.
		UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks = Prefs.Job.Time + new TimeSpan(0, 2, 5, 30).Ticks;
		Do("enter " + Bremen, "tap UI/Autopark/Bg/Button");

		Assert.Equal(new[] { "€ 6,000", "-", "€ -600", "€ 5,400", "1,000 经验", "-", "-200 经验", "800 经验", "0d 2h 5m" },
			new[] { "Content/Reward", "Content/Park", "Content/Damage", "Content/Total", "Content/Reward经验", "Content/Park经验", "Content/Damage经验", "Content/Total经验", "Top/Time/Text" }.Select(t => Text(Done + t)));
		int km = int.Parse(Text(Done + "Top/Dist/Text").Replace(" KM", ""));
		Assert.InRange(km, 380, 399);
		Assert.Equal(money + 5400, Prefs.Money);
		Assert.Equal(new[] { 2, 700, 1, km }, new[] { Prefs.Level, Prefs.Xp, Prefs.CompletedJobs, Prefs.DistanceDriven });
		Assert.Equal(5400, Prefs.MoneyEarnt);
		// The label keeps the old level until the 8-second animation has run, and time is slowed
		// to 0.02 meanwhile.
		Assert.Equal("等级 1", Text(Done + "Top/Lvl"));

		Do("wait 8");
		Assert.Equal(0.02f, Time.timeScale);
		Assert.Equal("等级 2", Text(Done + "Top/Lvl"));
		Assert.Equal("700 / 1200", Text(Done + "Top/经验"));
		Assert.InRange(GameObject.Find(Done + "Top/Logo/Ring").GetComponent<Image>().fillAmount, 0.57f, 0.59f);
	}

	[Fact]
	public void DoublingPaysOnceMoreAndSkipsTheInterstitial()
	{
		Start(hooked: true);
		Do("enter " + Bremen, "tap UI/Autopark/Bg/Button", "wait 1");
		float money = Prefs.Money;
		Do("tap " + Done + "Double", "wait 0.1");
		Assert.Equal(money + 6000, Prefs.Money);
		Assert.Equal("加倍", Text(Done + "Double/Text"));
		Assert.False(GameObject.Find(Done + "Double").GetComponent<Button>().interactable);
		Do("tap " + Done + "Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(RCC_Settings.instance.fixedTimeStep, Time.fixedDeltaTime);
		Assert.False(GameObject.FindWithTag("Trailer") || Shown("UI/JobDone"));

		Start(hooked: true);
		Do("enter " + Bremen, "tap UI/Autopark/Bg/Button", "wait 1");
		// Without doubling, Continue is invoked on the button directly and leaves time at 0.
		GameObject.Find(Done + "Continue").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(0, Time.timeScale);
	}
}
