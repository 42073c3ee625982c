/*
 * Fills the company statistics panel each time the panel is enabled, reading saved progress from
 * Prefs and writing it into child Text labels found by path under Content. Ownership counts come
 * from a bought flag checked per name, and money and distance are formatted through TsTools.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanyStats : MonoBehaviour
{
    private void OnEnable()
    {
        int boughtTrucks = 0;
        int boughtTrailers = 0;

        string[] truckNames = new string[]
        {
        "Renault",
        "Daf",
        "Iveco",
        "Volvo",
        "Ford",
        "Mercedes",
        "Scania"
        };

        string[] trailerNames = new string[]
        {
        "CurtainSide",
        "Container",
        "FoodTank",
        "CementTank",
        "Refrigerated",
        "Woods",
        "FlatBed",
        "CarTransporter",
        "OpenTop",
        "Gooseneck",
        "Tipper",
        "Overweight"
        };

        // Each count is shown as owned over listed, so 3 bought of the 7 names below reads "3/7".
        // Adding a name to either array raises its total automatically.
        foreach (string s in truckNames)
        {
            if (Prefs.GetTruckBought(s))
            {
                boughtTrucks++;
            }
        }

        // Trailer names are checked with the same GetTruckBought call that the trucks use.
        foreach (string s in trailerNames)
        {
            if (Prefs.GetTruckBought(s))
            {
                boughtTrailers++;
            }
        }

        transform.Find("Content/Vals/TrucksVal").GetComponent<Text>().text = boughtTrucks + "/" + truckNames.Length;
        transform.Find("Content/Vals/TrailersVal").GetComponent<Text>().text = boughtTrailers + "/" + trailerNames.Length;
        
        // Every path here must exist under this object, or Find returns null and the GetComponent
        // call throws.
        transform.Find("Content/Vals/JobsVal").GetComponent<Text>().text = "" + Prefs.CompletedJobs;
        transform.Find("Content/Vals/MoneyEarnedVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneyEarnt);
        transform.Find("Content/Vals/MoneySpentVal").GetComponent<Text>().text = (TsTools.MoneyStr(Prefs.MoneySpent));
        transform.Find("Content/Vals/DistanceDrivenVal").GetComponent<Text>().text = TsTools.NumberStr(Prefs.DistanceDriven) + " 公里";
        transform.Find("Content/Xp").GetComponent<Text>().text = Prefs.Xp + " / " + Prefs.XpToLevelUp + " 经验";
        transform.Find("Content/Lvl").GetComponent<Text>().text = "等级 " + Prefs.Level ;
    }
}
