/*
 * Formats money and plain numbers for display, gives the XP threshold for each level, and maps a
 * city name to an entry of Custom.chinaCities.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Random = System.Random;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using I2.Loc;
using InControl;


public class TsTools : MonoBehaviour {
    

    /// <summary>
    /// Zero returns fixed text; otherwise true uses the "n" format with two decimals, while null or
    /// false uses "#,#", which rounds to a whole number, both with current-culture separators.
    /// </summary>
    public static string MoneyStr(float val, bool? showDecimal = null)
    {
        if (val != 0)
        {
            if (showDecimal == true)
            {
                return "€ " + string.Format("{0:n}", val);                
            }
            else
            {
                return "€ " + string.Format("{0:#,#}", val);
                
            }
        }
        else
        {
            return "€ 0,00";
        }
    }
    public static string NumberStr(float val)
    {
        if (val != 0)
        {
            return string.Format("{0:#,#}", val);
        }
        else
        {
            return "0,00";
        }
    }

    public static int XpToLevelUp(int lvl)
    {
        // Level 1 needs 1000 and each further level adds 200, e.g. level 3 gives 1000 + 2 * 200 =
        // 1400.
        return 1000 + ((lvl - 1) * 200);
    }

    /// <summary>
    /// Counts the position of the exact name match in Custom.Cities and returns the chinaCities
    /// entry at the same index, so both must list cities in the same order.
    /// </summary>
    public static string ChangeCityNameToChinese(string city) {
        int num = 0;
        foreach (Custom.Cities c in Enum.GetValues(typeof(Custom.Cities))) {
            if (c.ToString() == city) {
                break;
            }
            num++;
        }
        return Custom.chinaCities[num];
    }

}
