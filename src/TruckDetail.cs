/*
 * Runs the truck customisation screen. SetTruck builds a display-only copy of the current truck
 * from Resources, strips its driving and physics parts, and restores the saved colours and upgrade
 * items. The colour and item handlers preview changes on that copy and keep a running cost in
 * total, with one price or flag per slot so that switching choices replaces a charge instead of
 * stacking it. ApplyChanges checks money, writes the selections to Prefs, deducts total and resets
 * the pending state. SetTruck must run before the other handlers because they all use truck.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TruckDetail : MonoBehaviour
{
    /// <summary>
    /// Preview instance parented under Assets/TruckDetail. ChangeColor, InstiateItem and
    /// RemoveSelection dereference it, so they need SetTruck to have run first.
    /// </summary>
    GameObject truck;
    /// <summary>
    /// Truck currently previewed. While it matches Prefs.CurrentTruck, SetTruck keeps the existing
    /// preview and pending choices instead of rebuilding them.
    /// </summary>
    string truckName = "";

    /// <summary>
    /// Pending cost of this session: 500 for each changed colour plus the parsed label price of
    /// each unowned item chosen. SetPrice shows it and ApplyChanges charges it.
    /// </summary>
    float total;
    /// <summary>
    /// Scene reflection intensity before SetTruck forced it to 1; OnDisable puts it back.
    /// </summary>
    float refIntensity;

    /// <summary>
    /// Each flag is true while the 500 charge for a changed body or head colour sits in total, so
    /// repeated picks add it only once.
    /// </summary>
    bool bottomPriceAdded;
    bool topPriceAdded;

    string selectedHeadColor = "";
    string selectedBottomColor = "";
    /// <summary>
    /// Item number shown in each slot, with 0 meaning none. InstiateItem sets these,
    /// RemoveSelection zeroes them, and ApplyChanges saves them.
    /// </summary>
    int selectedMiddle = 0;
    int selectedBottom = 0;
    int selectedTop = 0;

    /// <summary>
    /// The price currently counted in total for each slot's item. It is subtracted before a new
    /// item's price is added. Example: picking an unowned 2000 item and then a 3000 item leaves
    /// 3000 in total, not 5000.
    /// </summary>
    float TopPrice = 0;
    float MiddlePrice = 0;
    float BottomPrice = 0;

    /// <summary>
    /// Shows the preview stage. Only when the current truck has changed does it rebuild the preview
    /// and reset every pending selection and price. The ownership labels and the colour panel are
    /// refreshed on every call.
    /// </summary>
    public void SetTruck()
    {
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(true);
        // Saved so that OnDisable can restore it after the stage closes.
        refIntensity = RenderSettings.reflectionIntensity;
        RenderSettings.reflectionIntensity = 1;

        if (truckName != Prefs.CurrentTruck)
        {
            // Instantiate names its copies with a Clone suffix, so this removes earlier previews
            // and leaves one truck on the stage.
            foreach(Transform t in GameObject.Find("Assets/TruckDetail").transform)
            {
                if (t.name.Contains("Clone"))
                {
                    Destroy(t.gameObject);
                }
            }

            truckName = Prefs.CurrentTruck;
            // The prefab path is Truck/ plus the saved truck name, so the name must match a
            // Resources asset.
            truck = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Assets/TruckDetail").transform) as GameObject;

            //Setting Components
            truck.GetComponent<Rigidbody>().isKinematic = true;
            // Strips the wheels, controller, damage, physics, joint, interior, sound, particle,
            // camera and traffic parts so the copy is a static model. Every path here must exist
            // on the prefab, or Find returns null and the call throws.
            Destroy(truck.transform.Find("Wheel Colliders").gameObject);
            Destroy(truck.GetComponent<RCC_CarControllerV3>());
            Destroy(truck.GetComponent<TruckDamage>());
            Destroy(truck.GetComponent<Rigidbody>());
            Destroy(truck.transform.Find("PlayerTraffic").gameObject);
            Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
            Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
            Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
            Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
            Destroy(truck.transform.Find("Chassis/Shadow").gameObject);
            Destroy(truck.transform.Find("Sounds").gameObject);
            Destroy(truck.transform.Find("All Contact Particles").gameObject);
            Destroy(truck.transform.Find("All Audio Sources").gameObject);
            Destroy(truck.transform.Find("CameraPos").gameObject);
            Destroy(truck.transform.Find("Static").gameObject);
            Destroy(truck.transform.Find("COM").gameObject);
            truck.tag = "Untagged";

            // Includes inactive children, so every part of the copy ends up on the Upgrade layer
            // with no tag.
            int layer = LayerMask.NameToLayer("Upgrade");
            foreach (Transform t in truck.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = layer;
                t.tag = "Untagged";
            }

            // The stage's orbit camera now circles the new instance.
            GameObject.Find("Assets/TruckDetail/Camera").GetComponent<MouseOrbit>().target = truck.transform;

            //Setting Color
            if (Prefs.TruckBottomColor != "Grey")
            {
                // The colour is a detail albedo texture on the body material, loaded from
                // Truck/Colors by name; Grey clears the texture instead.
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }

            if (Prefs.TruckTopColor != "Grey")
            {
                // The head takes the saved top colour, the same way ChangeHeadColor applies a
                // picked one.
                truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }

            // Empty means no colour was picked this session, so ApplyChanges keeps the saved
            // colour. The items start empty too, so none carries over from the previous truck.
            selectedBottomColor = "";
            selectedHeadColor = "";
            selectedMiddle = 0;
            selectedBottom = 0;
            selectedTop = 0;

            //Setting Upgrade
            foreach (Transform t in transform.Find("Options/Top"))
            {
                // Remove and Close sit among the item entries and are skipped. Every other child
                // must have a Selected child, and here all highlights are cleared before the saved
                // items mark theirs again.
                if (t.name != "Remove" && t.name != "Close")
                {
                    t.Find("Selected").gameObject.SetActive(false);
                }
            }

            foreach (Transform t in transform.Find("Options/Middle"))
            {
                if (t.name != "Remove" && t.name != "Close")
                {
                    t.Find("Selected").gameObject.SetActive(false);
                }
            }

            foreach (Transform t in transform.Find("Options/Bottom"))
            {
                if (t.name != "Remove" && t.name != "Close")
                {
                    t.Find("Selected").gameObject.SetActive(false);
                }
            }

            // Saved items are placed through InstiateItem, which also fills the matching selected
            // field. Without that, ApplyChanges would see 0 and save the slot as empty.
            if (Prefs.TruckMiddleItem != 0)
            {
                InstiateItem(Prefs.TruckMiddleItem, "Middle");
            }

            if (Prefs.TruckBottomItem != 0)
            {
                InstiateItem(Prefs.TruckBottomItem, "Bottom");
            }

            if (Prefs.TruckTopItem != 0)
            {
                InstiateItem(Prefs.TruckTopItem, "Top");
            }

            // Reset after the restores so that the saved colours and items cost nothing.
            bottomPriceAdded = false;
            topPriceAdded = false;

            TopPrice = 0f;
            MiddlePrice = 0f;
            BottomPrice = 0f;

            total = 0;

            SetPrice();
        }

        // Each entry's name is parsed as its item number, so any child other than Remove and Close
        // must have a numeric name, or int.Parse throws. Price or Owned is then shown from the
        // bought record for this truck.
        string[] slots = new string[]
        {
            "Middle", "Bottom", "Top"
        };

        foreach(string s in slots)
        {
            foreach(Transform t in transform.Find("Options/" + s))
            {
                if (t.name != "Remove" && t.name != "Close")
                {
                    bool bought = false;
                    if(s == "Top")
                    {
                        bought = Prefs.GetBoughtTopItem(truckName, int.Parse(t.name));
                    }
                    else if(s == "Middle")
                    {
                        bought = Prefs.GetBoughtMiddleItem(truckName, int.Parse(t.name));
                    }
                    else
                    {
                        bought = Prefs.GetBoughtBottomItem(truckName, int.Parse(t.name));                        
                    }

                    t.Find("Price").gameObject.SetActive(!bought);
                    t.Find("Owned").gameObject.SetActive(bought);
                }
            }
        }

        // The Renault preview hides the colour options; every other truck shows them.
        if (truckName == "Renault")
        {
            transform.Find("Colors").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Colors").gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Commits the session: it saves picked colours and per-slot items, marks each kept item
    /// bought, calls Init.SetUpgrade, charges total, and clears the pending prices, flags and
    /// colours.
    /// </summary>
    public void ApplyChanges()
    {
        // When the money doesn't cover total, it shows NoMoney and returns before anything is
        // saved, so every pending choice stays in place.
        if(Prefs.Money < total)
        {
            transform.Find("NoMoney").gameObject.SetActive(true);
            return;
        }

        if (selectedBottomColor != "")
        {
            Prefs.TruckBottomColor = selectedBottomColor;
        }

        if (selectedHeadColor != "")
        {
            Prefs.TruckTopColor = selectedHeadColor;
        }

        // A slot with no selection saves 0, which SetTruck reads as no item to restore.
        if (selectedMiddle != 0)
        {
            Prefs.TruckMiddleItem = selectedMiddle;
            Prefs.SetBoughtMiddleItem(truckName, selectedMiddle);
        }
        else
        {
            Prefs.TruckMiddleItem = 0;
        }

        if (selectedBottom != 0)
        {
            Prefs.TruckBottomItem = selectedBottom;
            Prefs.SetBoughtBottomItem(truckName, selectedBottom);
        }
        else
        {
            Prefs.TruckBottomItem = 0;
        }

        if (selectedTop != 0)
        {
            Prefs.TruckTopItem = selectedTop;
            Prefs.SetBoughtTopItem(truckName, selectedTop);
        }
        else
        {
            Prefs.TruckTopItem = 0;
        }

        // Called only after every selection above has been written to Prefs.
        Camera.main.GetComponent<Init>().SetUpgrade();
        GameObject.Find("Assets/TruckDetail").SetActive(false);

        // Example: with 50000 money and a total of 3500, money becomes 46500 and MoneySpent grows
        // by 3500; the profile balance label then shows the new money.
        Prefs.Money-= total;
        Prefs.MoneySpent+= total;

        transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

        // Zeroed after charging, so a later SetTruck for the same truck, which skips its own
        // reset, starts from no cost. The selected items stay, matching what was just saved.
        total = 0;
        SetPrice();

        selectedHeadColor = "";
        selectedBottomColor = "";

        // Disabling this object runs OnDisable, which restores the reflection intensity and hides
        // the stage.
        gameObject.SetActive(false);

        bottomPriceAdded = false;
        topPriceAdded = false;

        TopPrice = 0f;
        MiddlePrice = 0f;
        BottomPrice = 0f;
    }

    /// <summary>
    /// Runs on any deactivation of this panel, including the one at the end of ApplyChanges, so the
    /// reflection change from SetTruck never outlives the screen.
    /// </summary>
    private void OnDisable()
    {
        RenderSettings.reflectionIntensity = refIntensity;
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews a body colour and keeps the 500 charge in total only while the pick differs from
    /// the saved bottom colour. Example with saved Red: picking Blue adds 500, then Green adds
    /// nothing, then Red removes the 500.
    /// </summary>
    public void ChangeColor(string color)
    {
        if(color != "Grey")
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        selectedBottomColor = color;

        if (Prefs.TruckBottomColor != selectedBottomColor)
        {
            if (!bottomPriceAdded)
            {
                total += 500f;
            }

            bottomPriceAdded = true;
        }
        else
        {
            if (bottomPriceAdded)
            {
                total -= 500f;
                bottomPriceAdded = false;
            }
        }
        SetPrice();
    }

    /// <summary>
    /// The same charge rule as ChangeColor, applied to the head and the saved top colour and
    /// tracked by topPriceAdded.
    /// </summary>
    public void ChangeHeadColor(string color)
    {
        if (color != "Grey")
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        selectedHeadColor = color;

        if (Prefs.TruckTopColor != selectedHeadColor)
        {
            if (!topPriceAdded)
            {
                total += 500f;
            }
            topPriceAdded = true;
        }
        else
        {
            if (topPriceAdded)
            {
                total -= 500f;
                topPriceAdded = false;
            }
        }
        SetPrice();
    }

    /// <summary>
    /// Writes total into the apply button and the confirmation text. It is called after every
    /// change to total, so the two labels always match.
    /// </summary>
    void SetPrice()
    {        
        transform.Find("Apply/Text").GetComponent<Text>().text = "总价 " + TsTools.MoneyStr(total);
        transform.Find("Sure/Bg/Text").GetComponent<Text>().text = "确定吗？你想要花费" + TsTools.MoneyStr(total) + "来确认更改吗？";
    }

    /// <summary>
    /// Empties the slot's mount on the preview and loads Truck/Upgrade/&lt;type&gt;/&lt;item&gt;
    /// into it. Top items mount under Chassis/Head/Upgrade/Top, and the others under
    /// Chassis/Upgrade/&lt;type&gt;. It leaves prices alone; the Instiate wrappers handle those.
    /// </summary>
    public void InstiateItem(int item, string type)
    {
        foreach (Transform t in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : "") + "Upgrade/" + type).transform)
        {
            Destroy(t.gameObject);
        }

        GameObject g = Instantiate(Resources.Load("Truck/Upgrade/" + type + "/" + item), truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : "") + "Upgrade/" + type).transform) as GameObject;
        int layer = LayerMask.NameToLayer("Upgrade");
        // Puts the new item on the same Upgrade layer as the rest of the preview.
        foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }

        Custom.UpgradePos[] list = type == "Top" ? Custom.TopItemsPos : type == "Middle" ? Custom.MiddleItemsPos : Custom.BottomItemsPos;

        // Only a placement entry matching this truck and item sets the position, rotation, scale
        // and the slot's selected field. With no match, the prefab keeps its own transform and the
        // slot's previous selection number stays.
        foreach (Custom.UpgradePos p in list)
        {
            if (p.truck == Prefs.CurrentTruck && item == p.item)
            {
                g.transform.localPosition = p.pos;
                g.transform.localRotation = Quaternion.Euler(p.rot);
                g.transform.localScale = p.scale;

                if (type == "Bottom")
                {
                    selectedBottom = item;
                }
                else if (type == "Middle")
                {
                    selectedMiddle = item;
                }
                else if (type == "Top")
                {
                    selectedTop = item;
                }

                break;
            }
        }

        // Moves the highlight to this item's entry and shows Remove. The entry must be named by
        // the item number, or the Find at the end throws.
        foreach (Transform t in transform.Find("Options/" + type))
        {
            if (t.name != "Remove" && t.name != "Close")
            {
                t.Find("Selected").gameObject.SetActive(false);
            }
        }

        transform.Find("Options/" + type + "/" + item + "/Selected").gameObject.SetActive(true);
        transform.Find("Options/" + type + "/Remove").gameObject.SetActive(true);
    }

    /// <summary>
    /// Previews a top item and swaps the slot's price in total: an unowned item's price is read
    /// from its label, and an owned one costs 0. Example: a total of 2500 holding a 2000 top
    /// becomes 2500 - 2000 + 1200 = 1700 after picking an unowned 1200 top.
    /// </summary>
    public void InstiateTop(int item)
    {
        InstiateItem(item, "Top");

        if (!Prefs.GetBoughtTopItem(truckName, item))
        {
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }

            string str = transform.Find("Options/Top/" + item + "/Price").GetComponent<Text>().text;
            // Separators and currency signs are removed before parsing, so "$12,500" becomes
            // 12500. A "." is removed too, so "1.500" reads as 1500, and any other leftover
            // character makes float.Parse throw.
            str = str.Trim().Replace(",", "").Replace(".", "").Replace("$", "").Replace("€", "");
            TopPrice = float.Parse(str);

            total += TopPrice;

            SetPrice();
        }
        else
        {
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }
            TopPrice = 0f;

            SetPrice();
        }
    }

    /// <summary>
    /// Works the same way as InstiateTop for the middle slot, with MiddlePrice and the middle
    /// bought records.
    /// </summary>
    public void InstiateMiddle(int item)
    {
        InstiateItem(item, "Middle");

        if (!Prefs.GetBoughtMiddleItem(truckName, item))
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }

            string str = transform.Find("Options/Middle/" + item + "/Price").GetComponent<Text>().text;
            str = str.Trim().Replace(",", "").Replace(".", "").Replace("$", "").Replace("€", "");
            MiddlePrice = float.Parse(str);

            total += MiddlePrice;

            SetPrice();
        }
        else
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }
            MiddlePrice = 0f;    
            
            SetPrice();
        }
    }

    /// <summary>
    /// Works the same way as InstiateTop for the bottom slot, with BottomPrice and the bottom
    /// bought records.
    /// </summary>
    public void InstiateBottom(int item)
    {
        InstiateItem(item, "Bottom");

        if (!Prefs.GetBoughtBottomItem(truckName, item))
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }

            string str = transform.Find("Options/Bottom/" + item + "/Price").GetComponent<Text>().text;
            str = str.Trim().Replace(",", "").Replace(".", "").Replace("$", "").Replace("€", "");
            BottomPrice = float.Parse(str);

            total += BottomPrice;

            SetPrice();
        }
        else
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }
            BottomPrice = 0f;

            SetPrice();
        }
    }

    /// <summary>
    /// Takes the slot's price out of total and clears its highlights. If an item was selected, it
    /// also destroys the item on the preview and sets the slot's selection to 0, so ApplyChanges
    /// saves the slot as empty.
    /// </summary>
    public void RemoveSelection(string type)
    {
        int select = 0;
        if(type == "Bottom")
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }
            BottomPrice = 0f;

            select = selectedBottom;
        }
        else if(type == "Middle")
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }
            MiddlePrice = 0f;

            select = selectedMiddle;
        }
        else if(type == "Top")
        {
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }
            TopPrice = 0f;

            select = selectedTop;
        }

        SetPrice();

        foreach (Transform t in transform.Find("Options/" + type))
        {
            if (t.name != "Remove" && t.name != "Close")
            {
                t.Find("Selected").gameObject.SetActive(false);
            }
        }

        // The selection is 0 when nothing was placed, and then the mount is left untouched.
        if (select != 0)
        {
            foreach (Transform t in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : "") + "Upgrade/" + type).transform)
            {
                Destroy(t.gameObject);
            }

            if(type == "Bottom")
            {
                selectedBottom = 0;
            }
            else if(type == "Middle")
            {
                selectedMiddle = 0;
            }
            else if(type == "Top")
            {
                selectedTop = 0;
            }
        }

        // Hidden until InstiateItem places another item in this slot.
        transform.Find("Options/" + type + "/Remove").gameObject.SetActive(false);
    }
}
