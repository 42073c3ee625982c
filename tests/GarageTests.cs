/*
 * Opens the pause menu's garage in the game scene and checks buying, driving and customising
 * trucks and trailers through the host's commands. Prefs are set before the scene is built.
 * Per-truck settings such as colours and upgrade items follow Prefs.CurrentTruck, so a test
 * switches the current truck before writing them. Each test then taps UI paths and checks both the
 * page's texts and what was saved.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The garage (jobs 15 to 19): the pause menu's Garage page in the host's game scene, used with
/// the host's commands.
/// </summary>
public class GarageTests : HostTest
{
	const string Page = "UI/SettingsPanel/Garage/";
	/// <summary>
	/// Container of the truck cards; each card is a child named after its truck.
	/// </summary>
	const string Trucks = Page + "Garage/ScrollView/Viewport/Content/";
	const string Trailers = Page + "Trailers/ScrollView/Viewport/Content/";
	const string Custom = Page + "TruckDetail/";

	static void OpenGarage()
	{
		Scenes.BuildGame();
		EngineLoop.Run(1);
		Do("tap UI/Pause", "tap UI/SettingsPanel/Header/Garage");
	}

	[Fact]
	public void GarageListsTrucksInTwoColumnsAndTrailersWithPrices()
	{
		OpenGarage();

		Assert.Equal(7, GameObject.Find(Trucks).transform.childCount);
		// Cards sit in two columns 470 apart and rows 210 apart: Volvo first, Renault beside it,
		// Daf below the Volvo.
		Assert.Equal(new Vector2(50, -200), GameObject.Find(Trucks + "Volvo").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(new Vector2(520, -200), GameObject.Find(Trucks + "Renault").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(new Vector2(50, -410), GameObject.Find(Trucks + "Daf").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal("等级 5", Text(Trucks + "Volvo/Lvl/Text"));
		Assert.Equal("€ 58,000", Text(Trucks + "Volvo/Price/Value"));
		// A new save's Renault is owned and driven; the Volvo shows level 5 and a price instead.
		Assert.True(Shown(Trucks + "Renault/Price/Owned") && Shown(Trucks + "Renault/Header/Driving"));
		Assert.False(Shown(Trucks + "Volvo/Header/Driving"));

		Assert.Equal(12, GameObject.Find(Trailers).transform.childCount);
		// CurtainSide is the trailer a new save owns; FoodTank shows a price but no level badge.
		Assert.True(Shown(Trailers + "CurtainSide/Price/Owned"));
		Assert.Equal("冷库", Text(Trailers + "Refrigerated/Header/Text"));
		Assert.Equal("等级 3", Text(Trailers + "Refrigerated/Lvl/Text"));
		Assert.Equal("€ 7,000", Text(Trailers + "FoodTank/Price/Value"));
		Assert.False(Shown(Trailers + "FoodTank/Lvl"));
	}

	[Fact]
	public void BuyingChargesTheMoneyAndMarksTheCardOwned()
	{
		Prefs.Level = 2;
		Prefs.Money = 50000;
		OpenGarage();

		// At level 2 the level-5 Volvo offers neither Buy nor Drive.
		Do("tap " + Trucks + "Volvo");
		Assert.False(Shown(Page + "Garage/Detail/Panel/BuyButton") || Shown(Page + "Garage/Detail/Panel/DriveButton"));
		Do("tap " + Trucks + "Daf", "tap " + Page + "Garage/Detail/Panel/BuyButton");
		Assert.Equal("你想要花费 € 42,000来购买此卡车吗?", Text(Page + "Buy/Sure/Text"));
		Do("tap " + Page + "Buy/Sure/Yes");
		// 50,000 − 42,000 leaves 8,000, and the price is added to MoneySpent.
		Assert.Equal(8000, Prefs.Money);
		Assert.Equal(42000, Prefs.MoneySpent);
		Assert.True(Prefs.GetTruckBought("Daf") && Shown(Trucks + "Daf/Price/Owned") && Shown(Page + "Garage/Detail/Panel/DriveButton"));

		// A trailer card opens the purchase prompt directly; 8,000 − 7,000 leaves 1,000.
		Do("tap " + Trailers + "FoodTank", "tap " + Page + "Buy/Sure/Yes");
		Assert.Equal(1000, Prefs.Money);
		Assert.True(Prefs.GetTruckBought("FoodTank") && Shown(Trailers + "FoodTank/Price/Owned"));
		Do("tap " + Trailers + "FoodTank");
		// Tapping an owned trailer opens no prompt.
		Assert.False(Shown(Page + "Buy"));

		Do("tap " + Trucks + "Iveco", "tap " + Page + "Garage/Detail/Panel/BuyButton");
		// With 1,000 left, the Iveco gets the not-enough-money message and is not bought.
		Assert.True(Shown(Page + "Buy/NeedMoney") && !Shown(Page + "Buy/Sure"));
		Assert.False(Prefs.GetTruckBought("Iveco"));
	}

	[Fact]
	public void DrivingAnotherTruckPutsItInPlaceWithItsPaintAndControls()
	{
		Prefs.Level = 2;
		// Colour and middle item are written while the Daf is current, so they belong to the Daf.
		// The Renault is then made current so the game starts with it.
		Prefs.SetTruckBought("Daf");
		Prefs.CurrentTruck = "Daf";
		Prefs.TruckTopColor = "Blue";
		Prefs.TruckMiddleItem = 1;
		Prefs.Fuel = 0.4f;
		Prefs.CurrentTruck = "Renault";
		Scenes.BuildGame();
		// Moves the Renault to a known pose so the swap can be checked against it.
		Do("wait 1", "tap UI/StartEngine", "wait 4", "move Truck/Renault | 100 0 200 90");
		Do("tap UI/Pause", "tap UI/SettingsPanel/Header/Garage", "tap " + Trucks + "Daf", "tap " + Page + "Garage/Detail/Panel/DriveButton");

		GameObject daf = GameObject.Find("Truck/Daf");
		Assert.False(GameObject.Find("Truck/Renault"));
		Assert.Equal("Daf", Prefs.CurrentTruck);
		// The Daf replaces the Renault at the same position and heading.
		Assert.True(Vector3.Distance(new Vector3(100, 0, 200), daf.transform.position) < 0.01f && Mathf.Abs(daf.transform.eulerAngles.y - 90) < 0.01f);
		// The top colour lands on the cab head's texture, and middle item 1 adds one upgrade
		// child.
		Assert.Equal("Blue", daf.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
		Assert.Equal(1, daf.transform.Find("Chassis/Upgrade/Middle").childCount);
		Assert.Equal(0.4f, GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount);
		RCC_CarControllerV3 controller = daf.GetComponent<RCC_CarControllerV3>();
		// The dashboard and the mobile buttons are rewired to the new truck's controller.
		Assert.Same(controller, Object.FindObjectOfType<RCC_DashboardInputs>().carController);
		Assert.Same(controller, Object.FindObjectOfType<RCC_MobileButtons>().carController);
		Assert.True(Shown(Trucks + "Daf/Header/Driving") && !Shown(Trucks + "Renault/Header/Driving"));
		Assert.True(GameObject.Find("Assets/MenuNavigation").transform.Find("Tractor/Daf"));

		Do("tap UI/SettingsPanel/Close", "wait 3");
		// After closing, the camera is following the Daf within 3 seconds.
		Assert.True(Vector3.Distance(Camera.main.transform.position, daf.transform.position) < 20);

		// With a trailer hooked up the truck stays and only the warning shows.
		Prefs.IsTrailerContacted = true;
		Do("tap UI/Pause", "tap UI/SettingsPanel/Header/Garage", "tap " + Trucks + "Renault", "tap " + Page + "Garage/Detail/Panel/DriveButton");
		Assert.True(Shown(Page + "Warn") && GameObject.Find("Truck/Daf"));
		Assert.Equal("Daf", Prefs.CurrentTruck);
	}

	[Fact]
	public void CompanyPanelCountsWhatThePlayerOwnsAndHasDone()
	{
		Prefs.SetTruckBought("Daf");
		Prefs.SetTruckBought("Refrigerated");
		Prefs.CompletedJobs = 3;
		Prefs.MoneyEarnt = 12000;
		Prefs.MoneySpent = 54000;
		Prefs.DistanceDriven = 1234;
		Prefs.Xp = 250;
		Prefs.Level = 2;
		Scenes.BuildGame();
		Do("tap UI/Pause", "tap UI/SettingsPanel/Navigation/Panel/Profile/Panel/Company");

		string content = "UI/SettingsPanel/Navigation/Company/Content/";
		// The default Renault and CurtainSide count with the one bought of each: 2 of 7 trucks and
		// 2 of 12 trailers.
		Assert.Equal("2/7", Text(content + "Vals/TrucksVal"));
		Assert.Equal("2/12", Text(content + "Vals/TrailersVal"));
		Assert.Equal("3", Text(content + "Vals/JobsVal"));
		Assert.Equal("€ 12,000", Text(content + "Vals/MoneyEarnedVal"));
		Assert.Equal("€ 54,000", Text(content + "Vals/MoneySpentVal"));
		Assert.Equal("1,234 公里", Text(content + "Vals/DistanceDrivenVal"));
		Assert.Equal("250 / 1200 经验", Text(content + "Xp"));
		Assert.Equal("等级 2", Text(content + "Lvl"));
	}

	[Fact]
	public void CustomisingPricesTheChoicesAndPutsThemOnTheDrivenTruck()
	{
		Prefs.CurrentTruck = "Volvo";
		Prefs.SetBoughtTopItem("Volvo", 2);
		Prefs.Money = 500;
		OpenGarage();
		Do("tap " + Page + "Customize");
		// Customize spawns a preview copy of the driven truck.
		Assert.True(GameObject.Find("Assets/TruckDetail/Volvo(Clone)"));
		Assert.Equal("总价 € 0,00", Text(Custom + "Apply/Text"));

		Do("tap " + Custom + "Colors/Body/Blue", "tap " + Custom + "Colors/Body/Green", "tap " + Custom + "Colors/Head/Yellow");
		// The saved colours are Red, as the failed apply below shows. The body is charged once
		// however often it is tapped, and a new head colour adds another €500, making €1,000.
		Assert.Equal("总价 € 1,000", Text(Custom + "Apply/Text"));
		Do("tap " + Custom + "Colors/Head/Red", "tap " + Custom + "Options/Top/1");
		// Going back to the saved Red head costs nothing, and top item 1 adds €1,500.
		Assert.Equal("总价 € 2,000", Text(Custom + "Apply/Text"));
		Do("tap " + Custom + "Options/Top/2", "tap " + Custom + "Options/Middle/1");
		// Top item 2 is already bought and free, and middle item 1 adds €1,200: 500 + 1,200.
		Assert.Equal("总价 € 1,700", Text(Custom + "Apply/Text"));
		Do("tap " + Custom + "Options/Middle/Remove");
		// Removing the middle item leaves only the body's €500.
		Assert.Equal("总价 € 500", Text(Custom + "Apply/Text"));

		Prefs.Money = 499;
		// €499 is short of €500, so the NoMoney message shows and nothing is charged or saved.
		Do("tap " + Custom + "Apply", "tap " + Custom + "Sure/Bg/Yes");
		Assert.True(Shown(Custom + "NoMoney"));
		Assert.Equal("Red", Prefs.TruckBottomColor);
		Assert.Equal(0, Prefs.TruckTopItem);
		Assert.Equal(499, Prefs.Money);

		Prefs.Money = 3000;
		Do("tap " + Custom + "NoMoney/Ok", "tap " + Custom + "Apply", "tap " + Custom + "Sure/Bg/Yes");
		// With €3,000, the €500 is charged, and the body, head and top item are saved and put on
		// the driven Volvo.
		Assert.Equal(2500, Prefs.Money);
		Assert.Equal(500, Prefs.MoneySpent);
		Assert.Equal("Green", Prefs.TruckBottomColor);
		Assert.Equal("Red", Prefs.TruckTopColor);
		Assert.Equal(2, Prefs.TruckTopItem);
		Assert.Equal(0, Prefs.TruckMiddleItem);
		GameObject volvo = GameObject.Find("Truck/Volvo");
		Assert.Equal("Green", volvo.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
		Assert.Equal(1, volvo.transform.Find("Chassis/Head/Upgrade/Top").childCount);
		Assert.False(Shown(Custom));

		// Applied unchanged on a truck with empty slots, nothing of the Volvo's is saved or given.
		Prefs.Level = 2;
		Prefs.SetTruckBought("Daf");
		Do("tap " + Trucks + "Daf", "tap " + Page + "Garage/Detail/Panel/DriveButton", "tap " + Page + "Customize", "tap " + Custom + "Apply", "tap " + Custom + "Sure/Bg/Yes");
		Assert.Equal("Daf", Prefs.CurrentTruck);
		Assert.Equal(0, Prefs.TruckTopItem);
		// The per-truck values read after the switch are the Daf's: no top item and none bought.
		Assert.False(Prefs.GetBoughtTopItem("Daf", 2));
	}
}
