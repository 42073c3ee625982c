/*
 * Builds the shop screens for trucks and trailers, sells them for in-game money, and swaps the
 * driven truck for another owned one. SetList fills a two-column truck grid and a one-column
 * trailer list from the serialized entries, reading ownership, level and money from Prefs. Truck
 * cards open ShowDetail, whose buttons lead to Buy or Drive, while buyable trailer cards go
 * straight to BuyTrailer. Both buy methods run twice: once to ask for confirmation, then from the
 * Yes button to charge and patch the built cards in place. Drive replaces the vehicle in the
 * scene, rewires what pointed at it, and has SetNavTruck rebuild a small model of it on the menu
 * map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class TruckList : MonoBehaviour {

	public GameObject sampleTruck;
	public GameObject sampleTrailer;

	public GameObject title;

    /// <summary>
    /// SetList rebuilds only when never built or when Prefs.Level changed since the last build,
    /// because level is what unlocks cards; purchases patch cards directly instead.
    /// </summary>
    bool isListSet = false;
    int lastLevel = 0;
    /// <summary>
    /// Lets SetNavTruck build the map model once per truck; Drive clears it before asking for a
    /// rebuild.
    /// </summary>
    bool isNavTruckSet = false;

	public Truck[] Trucks = new Truck[]{};

	public Truck[] Trailers = new Truck[]{};

	/// <summary>
	/// Matched to chinaTrailers by index to give each trailer card its shown name, so both arrays
	/// must keep the same order and length.
	/// </summary>
	string[] _trailers = new string[]{"CurtainSide","Container","FoodTank","CementTank","Refrigerated","Woods","FlatBed","CarTransporter","OpenTop","Gooseneck","Tipper","Overweight"};
	string[] chinaTrailers = new string[] { "集装箱遮布", "集装箱", "食物集装箱", "水泥集装箱", "冷库", "木材", "长板车", "车辆运输车", "框架集装箱", "鹅颈式压铸机", "翻斗卡车", "起重机" };

	public void SetList()
	{
		gameObject.SetActive(true);
		// The scroll position returns to the top on every open, even when the cached list is kept.
		transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

        int thisLevel = Prefs.Level;

        if (isListSet && lastLevel == thisLevel)
            return;

        lastLevel = thisLevel;

        foreach (Transform child in transform.Find("ScrollView/Viewport/Content").transform)
		{
			Destroy(child.gameObject);
		}

        int y = -200;
		int x = 1;
		foreach(Truck t in Trucks)
		{
			GameObject truck = Instantiate(sampleTruck, transform.Find("ScrollView/Viewport/Content"));
			truck.SetActive(true);

			if (Prefs.CurrentTruck == t.Name)
				truck.transform.Find("Header/Driving").gameObject.SetActive(true);
			
			// x counts 1,2 so cards alternate between x=50 and x=520, and after each pair the row
			// moves down 210: three trucks land at (50,-200), (520,-200), (50,-410).
			truck.GetComponent<RectTransform>().anchoredPosition = new Vector2(x%2==0?520:50,y);

			truck.transform.Find("Truck").GetComponent<Image>().sprite = t.Image;


			if (Prefs.GetTruckBought(t.Name) == false)
			{
				// Unowned trucks above the player's level are dimmed and badged with the needed
				// level, but still open their detail, where buying is blocked.
				if (t.Level > thisLevel)
				{
					truck.transform.Find("Lvl").gameObject.SetActive(true);
                    truck.transform.Find("Lvl/Text").GetComponent<Text>().text = "等级 " + t.Level;
					truck.transform.Find("Truck").GetComponent<Image>().color = new Color32(255,255,255,150);
				}

				truck.transform.Find("Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(t.Price);
			}
			else
			{
				truck.transform.Find("Price/Owned").gameObject.SetActive(true);
				truck.transform.Find("Price/Value").gameObject.SetActive(false);
			}
				
			truck.transform.Find("HP/Value").GetComponent<Text>().text = t.Hp.ToString();

			// Card names equal entry names so Buy and Drive can find a card by path later.
			truck.name = t.Name;
			truck.GetComponent<Button>().onClick.RemoveAllListeners();
			// Each foreach iteration has its own t, so every listener opens its own truck.
			truck.GetComponent<Button>().onClick.AddListener(() => ShowDetail(t.Name));
			
			x++;

			if (x == 3)
			{
				x = 1;
				y+=-210;
			}
		}

		// Height covers ceil(n/2) rows of 210 plus 40; five trucks need three rows, 670.
		transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, ((int)System.Math.Ceiling(Trucks.Length/2d) * 210f) + 40);
        #region Trailer List

        GameObject trailersList = transform.parent.Find("Trailers").gameObject;

		foreach (Transform child in trailersList.transform.Find("ScrollView/Viewport/Content").transform)
		{
			Destroy(child.gameObject);
		}

        y = -140;
		foreach (Truck t in Trailers)
		{
			GameObject truck = Instantiate(sampleTrailer, trailersList.transform.Find("ScrollView/Viewport/Content"));
			truck.SetActive(true);

			truck.name = t.Name;

			int i = 0;
			string trailerName = "";
			// A name not in _trailers leaves the header text empty.
			foreach (string trailer in _trailers)
			{
				if (trailer == t.Name)
					trailerName = chinaTrailers[i];
				i++;
			}

			truck.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, y);
			truck.transform.Find("Header/Text").GetComponent<Text>().text = trailerName;

			truck.transform.Find("Truck").GetComponent<Image>().sprite = t.Image;

			// Listeners are cleared first and only unlocked, unowned trailers get a click action,
			// so locked and owned cards do nothing when tapped.
			truck.GetComponent<Button>().onClick.RemoveAllListeners();
			if (Prefs.GetTruckBought(t.Name) == false)
			{
				if (t.Level > thisLevel)
				{
					truck.transform.Find("Lvl").gameObject.SetActive(true);
                    truck.transform.Find("Lvl/Text").GetComponent<Text>().text = "等级 " + t.Level;
					truck.transform.Find("Truck").GetComponent<Image>().color = new Color32(255, 255, 255, 120);
				}
				else {
					truck.GetComponent<Button>().onClick.AddListener(() => BuyTrailer(t.Name,false));
				}

				truck.transform.Find("Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(t.Price);
			}
			else
			{
				truck.transform.Find("Price/Owned").gameObject.SetActive(true);
				truck.transform.Find("Price/Value").gameObject.SetActive(false);
			}

			x++;
			y += -150;
		}

		// One row of 150 per trailer plus 20; four trailers give 620.
		trailersList.transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, ((int) System.Math.Ceiling((double) Trailers.Length) * 150) + 20);
        #endregion

        isListSet = true;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses a single Detail panel for every truck, so each block sets both states of every
	/// element it touches instead of relying on what the previous truck left. Name must match an
	/// entry that GetTruckByName can find.
	/// </summary>
	public void ShowDetail(string Name)
	{
		transform.Find("Detail").gameObject.SetActive(true);

		Truck t = GetTruckByName(Name);

		bool isBought = Prefs.GetTruckBought(t.Name);

		transform.Find("Detail/Panel/Image").GetComponent<Image>().sprite = t.Image;

		if (isBought == false)
		{
			transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(true);
			transform.Find("Detail/Panel/Header/Balance").GetComponent<Text>().text = "余额: " + TsTools.MoneyStr(Prefs.Money);

			transform.Find("Detail/Panel/Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(t.Price);
			transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(true);
			transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(false);

			transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(false);
			transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(true);
		}

		// The level badge is hidden first and shown again below only for a locked truck.
		transform.Find("Detail/Panel").transform.Find("Lvl").gameObject.SetActive(false);

		transform.Find("Detail/Panel/Hp/Value").GetComponent<Text>().text = t.Hp.ToString();

		transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.RemoveAllListeners();

		// A locked truck gets neither button; otherwise Buy shows while unowned and Drive once
		// owned.
		if (Prefs.Level < t.Level)
		{
			transform.Find("Detail/Panel/Lvl").gameObject.SetActive(true);
			transform.Find("Detail/Panel/Lvl/Text").GetComponent<Text>().text = "等级 " + t.Level;

			transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
			transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.AddListener(() => Buy(t.Name,false));
			transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.AddListener(() => Drive(t.Name));

			transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(!isBought);
			transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(isBought);
		}

		// The truck already being driven keeps Drive visible but not clickable.
		if (Prefs.CurrentTruck == Name)
			transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = false;
		else
			transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Called with isSure false to open the confirmation, then with true from its Yes button to
	/// pay. Money is checked on both calls, so a balance that dropped in between shows NeedMoney.
	/// Equal money is enough: with 5000 and a price of 3000 the balance becomes 2000 and MoneySpent
	/// grows by 3000.
	/// </summary>
	public void Buy(string Name,bool isSure)
	{
		Truck t = GetTruckByName(Name);

		float m = Prefs.Money;

		transform.parent.Find("Buy").gameObject.SetActive(true);
		if (m >= t.Price)
		{
			if (isSure == false)
			{
				transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
				transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
				transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = "你想要花费 " + TsTools.MoneyStr(t.Price) + "来购买此卡车吗?";


				transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				// Yes is rewired on each ask so it confirms only the item last shown.
				transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => Buy(t.Name,true));
			}
			else
			{
				// An item already owned is not charged again, and the Buy dialog then stays open.
				if (Prefs.GetTruckBought(t.Name) == false)
				{
					Prefs.Money = m - t.Price;
					Prefs.MoneySpent += t.Price;
					Prefs.SetTruckBought(t.Name);

					transform.parent.Find("Buy").gameObject.SetActive(false);
					transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
					transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(true);

					// The grid card is patched here because SetList skips rebuilding unless the
					// level changed.
					transform.Find("ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive(false);
					transform.Find("ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive(true);
                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
				}
			}
		}
		else
		{
			transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
			transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Same two-step flow as Buy, with trailer wording and the trailer list's card updated after
    /// payment.
    /// </summary>
    public void BuyTrailer(string Name, bool isSure)
    {
        Truck t = GetTruckByName(Name);

        float m = Prefs.Money;

        transform.parent.Find("Buy").gameObject.SetActive(true);
        if (m >= t.Price)
        {
            if (isSure == false)
            {
                transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
                transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
                transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = "你想要花费 " + TsTools.MoneyStr(t.Price) + "来购买此拖车吗?";

                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => BuyTrailer(t.Name, true));
            }
            else
            {
                if (Prefs.GetTruckBought(t.Name) == false)
                {
                    Prefs.Money = m - t.Price;
                    Prefs.MoneySpent += t.Price;
                    Prefs.SetTruckBought(t.Name);

                    transform.parent.Find("Buy").gameObject.SetActive(false);

                    // Clearing the click action stops an owned trailer from reopening the
                    // purchase.
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name).GetComponent<Button>().onClick.RemoveAllListeners();
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive(false);
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive(true);
                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
                }
            }
        }
        else
        {
            transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
            transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Does nothing for the current truck, and shows the Warn panel instead while a trailer is
	/// attached. Otherwise it swaps the vehicle in place and reconnects each system that held the
	/// old one, in the order below.
	/// </summary>
	void Drive(string Name)
	{
		if (Prefs.CurrentTruck != Name)
		{
			if (Prefs.IsTrailerContacted == false)
			{

				transform.Find("ScrollView/Viewport/Content/" + Prefs.CurrentTruck + "/Header/Driving").gameObject.SetActive(false);
				transform.Find("ScrollView/Viewport/Content/" + Name + "/Header/Driving").gameObject.SetActive(true);

				// Fuel is read from the dashboard gauge before the old truck goes and written back
				// to the gauge once the new one exists.
				Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
				Prefs.CurrentTruck = Name;

				// The traffic spawner is moved out to the Truck root first, or it would be
				// destroyed with the old vehicle; it is reattached to the new one further down.
				if(FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner"))
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner").parent = GameObject.Find("Truck").transform;

				// Destroy takes effect at the end of the frame, so this transform can still be
				// read for the new truck's position and rotation. It is hidden at once, so the
				// FindObjectOfType calls below (Init.SetTruck, SetLabels, SetWipers) find only
				// the new truck.
				var trs = FindObjectOfType<RCC_CarControllerV3>().transform;
				Destroy(FindObjectOfType<RCC_CarControllerV3>().gameObject);
				trs.gameObject.SetActive(false);

				GameObject truck =(GameObject) Instantiate(Resources.Load("Truck/" + Name), GameObject.Find("Truck").transform);
				truck.name = Name;

				truck.transform.position = trs.position;
				truck.transform.rotation = trs.rotation;

				// During a job, the trailer's controller and each of its wheel colliders are
				// pointed at the new truck's controller.
				if (Prefs.Job.JobID != 0)
				{
					truck.transform.Find("Static").gameObject.SetActive(true);
					GameObject.FindWithTag("Trailer").GetComponent<RCC_TruckTrailer>().carController = truck.GetComponent<RCC_CarControllerV3> ();
					foreach (Transform t in GameObject.FindWithTag("Trailer").transform.Find("Wheel Colliders").transform) 
						t.GetComponent<RCC_WheelCollider>().SetCarController();
				}

                if (GameObject.Find("Truck/Arrow"))
                    GameObject.Find("Truck/Arrow").GetComponent<FollowTarget>().target = truck.transform.Find("Chassis/Head").transform;
				if(GameObject.Find("Truck/TrafficSpawner"))
					GameObject.Find("Truck/TrafficSpawner").transform.parent = truck.transform;

				if (GameObject.Find("TrafficCarsContainer"))
					foreach (Transform t in GameObject.Find("TrafficCarsContainer").transform)
						t.GetComponent<TSSimpleCar2> ().UpdateTS ();

				GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;
				GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = Prefs.Fuel;

				if (Prefs.Quality == "Low")
				{
					// sharedMaterial changes the material asset itself, so every renderer using it
					// is affected, not only this truck.
					truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
					truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
					truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights",0);
					truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights",0);
				}
				else
				{
					truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
					truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
					truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights",1);
					truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights",1);
				}

				GameObject.FindWithTag("MainCamera").GetComponent<VehicleCameraController>().SetCamera();
				GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetTruck();
				FindObjectOfType<RCC_MobileButtons>().SetController();
				FindObjectOfType<DashboardButtons>().SetButtons();
				FindObjectOfType<RCC_DashboardInputs>().SetLabels();
				FindObjectOfType<NavigationCamera>().target = truck.transform;
				FindObjectOfType<WeatherTs>().SetWipers();
				truck.GetComponent<RCC_CarControllerV3>().engineRunning = true;
				truck.GetComponent<RCC_CarControllerV3>().fuelInput = 1;
				transform.Find("Detail").gameObject.SetActive(false);


				if (Prefs.Gear == "Auto")
					truck.GetComponent<RCC_CarControllerV3>().automaticGear = true;
				else
					truck.GetComponent<RCC_CarControllerV3>().automaticGear = false;

                // The flag is cleared so SetNavTruck rebuilds the map model for the new truck,
                // then assets no longer referenced are unloaded.
                isNavTruckSet = false;
                SetNavTruck(Name);
                Resources.UnloadUnusedAssets();
            }
			else
			{
				transform.parent.Find("Warn").gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Copies the truck prefab's Chassis and Wheel Models into a holder under the menu map's
    /// Tractor object, replacing all earlier children except Shadow. The holder is scaled 7 and
    /// turned 90 degrees about X.
    /// </summary>
    public void SetNavTruck(string Truck)
    {
        if (isNavTruckSet)
            return;
        
     

        GameObject trk = (GameObject)Resources.Load("Truck/" + Truck);
        GameObject chassis = trk.transform.Find("Chassis").gameObject;

        // destory old truck
          foreach (Transform rtr in GameObject.Find("Assets/MenuNavigation/Tractor").transform)
        {
            if(rtr.name != "Shadow")
                Destroy(rtr.gameObject);
        }

        GameObject truckIcon = new GameObject();
        truckIcon.name = Truck;
        truckIcon.transform.parent = GameObject.Find("Assets/MenuNavigation/Tractor").transform;
        truckIcon.transform.localScale = new Vector3(7, 7, 7);

        truckIcon.transform.localPosition = new Vector3(0, 0, 3.94f);
        
     

        truckIcon.transform.localRotation = Quaternion.Euler(90,0,0);
        Instantiate(chassis.transform, truckIcon.transform);
        Instantiate(trk.transform.Find("Wheel Models"), truckIcon.transform);

        // Physics parts are stripped so the icon is only visual. The body's first box collider
        // goes at once, so the next lookup finds its second.
        Destroy(truckIcon.transform.Find("Chassis(Clone)").GetComponent<RCC_Chassis>());
        Destroy(truckIcon.transform.Find("Chassis(Clone)/Head").GetComponent<ConfigurableJoint>());
        Destroy(truckIcon.transform.Find("Chassis(Clone)/Head").GetComponent<Rigidbody>());
        Destroy(truckIcon.transform.Find("Chassis(Clone)/Head/Interior").gameObject);
        DestroyImmediate(truckIcon.transform.Find("Chassis(Clone)/Body").GetComponent<BoxCollider>());
        Destroy(truckIcon.transform.Find("Chassis(Clone)/Body").GetComponent<BoxCollider>());

        Destroy(truckIcon.transform.Find("Chassis(Clone)/Lights").gameObject);
        Destroy(truckIcon.transform.Find("Chassis(Clone)/Shadow").gameObject);
        truckIcon.layer = LayerMask.NameToLayer("UI");
        // Passing true includes inactive children, so hidden parts also move to the UI layer.
        foreach (Transform trans in truckIcon.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = LayerMask.NameToLayer("UI");
        }


        isNavTruckSet = true;
    }

    /// <summary>
    /// Trucks are searched before Trailers, so a name in both returns the truck; an unknown name
    /// returns null.
    /// </summary>
    Truck GetTruckByName(string Name)
	{
		foreach (Truck t in Trucks)
			if (t.Name == Name)
				return t;

		foreach (Truck t in Trailers)
			if (t.Name == Name)
				return t;

		return null;
	}

	/// <summary>
	/// Inspector-set entry used for both trucks and trailers. Name ties it to Prefs ownership, the
	/// card name and, for trucks, the Resources prefab. Price is compared with Prefs.Money, and
	/// Level is the player level needed to buy it.
	/// </summary>
	[System.Serializable]
	public class Truck
	{
		public string Name;
		public float Price;
		public int Hp;
		public Sprite Image;
        public int Level;
	}


}
