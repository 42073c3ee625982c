/*
 * Exposes saved game values as static properties and helpers that read or write Unity's
 * PlayerPrefs or the ObscuredPrefs store on every access, so nothing is cached here and each get
 * returns whatever was last stored. Progress, money, statistics, ownership and the active job go
 * through ObscuredPrefs, while display, input and per-truck condition settings use plain
 * PlayerPrefs. Several per-truck properties append CurrentTruck to their key, so CurrentTruck must
 * be set before they are used, and changing it switches which truck's values they see. The nested
 * Job class holds the one active delivery.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using I2.Loc;
using InControl;
using UnityEngine.UI;
 
public class Prefs : MonoBehaviour
{
	/// <summary>
	/// Each key string is the only link to its stored value: changing a key makes existing saves
	/// unreachable, and the getter falls back to its default.
	/// </summary>
	public static string Player{get{return PlayerPrefs.GetString("rp1lsadl", "Guest");}set{PlayerPrefs.SetString("rp1lsadl", value);}}
    public static string Company { get { return PlayerPrefs.GetString("cmasdas34o", "Company"); } set { PlayerPrefs.SetString("cmasdas34o", value); } }
    /// <summary>
    /// The default passed to a getter applies only while the key has never been written, so a new
    /// save reads false here.
    /// </summary>
    public static bool IsTrailerContacted{get{return ObscuredPrefs.GetBool("acabaacoo", false);}set{ObscuredPrefs.SetBool("acabaacoo", value);}}
	/// <summary>
	/// LastPosition and the two rotations pass no explicit default, so an unsaved game gets the
	/// store's default for the type.
	/// </summary>
	public static Vector3 LastPosition{get{return ObscuredPrefs.GetVector3("ens324oner23");}set{ObscuredPrefs.SetVector3("ens324oner23", value);}}
	public static Quaternion LastRotation{get{return ObscuredPrefs.GetQuaternion("en3ss324123");}set{ObscuredPrefs.SetQuaternion("en3ss324123", value);}}
	public static Quaternion LastTrailerRotation{get{return ObscuredPrefs.GetQuaternion("e123n3ss324123");}set{ObscuredPrefs.SetQuaternion("e123n3ss324123", value);}}
	/// <summary>
	/// A fresh save therefore starts at Level 1 with 0 Xp and 10000 money.
	/// </summary>
	public static int Level{get{return ObscuredPrefs.GetInt("sdfk3456kdkf34", 1);}set{ObscuredPrefs.SetInt("sdfk3456kdkf34", value);}}
	public static int Xp{get{return ObscuredPrefs.GetInt("ppsapd324x", 0);}set{ObscuredPrefs.SetInt("ppsapd324x", value);}}
	public static float Money{get{return ObscuredPrefs.GetFloat("s5sad342kksd", 10000);}set{ObscuredPrefs.SetFloat("s5sad342kksd", value);}}
	/// <summary>
	/// Reads true until something sets it to false.
	/// </summary>
	public static bool FirstRun{get{return ObscuredPrefs.GetBool("fsfsaiir32sxsdi", true);}set{ObscuredPrefs.SetBool("fsfsaiir32sxsdi", value);}}
	public static string CurrentTruck{get{return ObscuredPrefs.GetString("csad2334lkkdnfnns2", "Renault");}set{ObscuredPrefs.SetString("csad2334lkkdnfnns2", value);}}
	/// <summary>
	/// Kept under a separate key from Job.Time, so the two values are independent.
	/// </summary>
	public static long Time{get{return ObscuredPrefs.GetLong("zelidegtasd3", 0);}set{ObscuredPrefs.SetLong("zelidegtasd3", value);}}
	public static string CurrentCity{get{return ObscuredPrefs.GetString("knyasad3kkkg", "");}set{ObscuredPrefs.SetString("knyasad3kkkg", value);}}
	/// <summary>
	/// Stored as a string in plain PlayerPrefs, unlike the surrounding progress values.
	/// </summary>
	public static string NavPercentage{get{return PlayerPrefs.GetString("ncperd3asdk2", "");}set{PlayerPrefs.SetString("ncperd3asdk2", value);}}
	public static int CompletedJobs{get{return ObscuredPrefs.GetInt("ooooocjonasd2", 0);}set{ObscuredPrefs.SetInt("ooooocjonasd2", value);}}
	public static int DistanceDriven { get { return ObscuredPrefs.GetInt("oooammasur343x", 0); } set { ObscuredPrefs.SetInt("oooammasur343x", value); } }
	public static float MoneyEarnt{get{return ObscuredPrefs.GetFloat("akms34smmsd", 0);}set{ObscuredPrefs.SetFloat("akms34smmsd", value);}}
	public static float MoneySpent{get{return ObscuredPrefs.GetFloat("srfask34k2x", 0);}set{ObscuredPrefs.SetFloat("srfask34k2x", value);}}
	public static string Quality{get{return PlayerPrefs.GetString("kl33440ddo", "High");}set{PlayerPrefs.SetString("kl33440ddo", value);}}
    public static string Shadows { get { return PlayerPrefs.GetString("ssgold334xv", "On"); } set { PlayerPrefs.SetString("ssgold334xv", value); } }
	public static string Grass{get{return PlayerPrefs.GetString("ssgold334grxv", "On");}set{PlayerPrefs.SetString("ssgold334grxv", value);}}
    /// <summary>
    /// Stored as the text "On" or "Off" rather than as a bool; any other stored text, including a
    /// missing key, reads as false, and the setter only ever writes those two strings.
    /// </summary>
    public static bool ColorGrading { get { if (PlayerPrefs.GetString("seklsln34x44", "Off") == "On") { return true; } else { return false; } } set { PlayerPrefs.SetString("seklsln34x44", value == true ? "On" : "Off"); } }
 	public static bool Bloom{get{if(PlayerPrefs.GetString("seklsln34x4blm4", "Off") == "On"){return true;}else{return false;}}set{PlayerPrefs.SetString("seklsln34x4blm4", value == true ? "On" : "Off");}}
    /// <summary>
    /// Defaults: Audio 1, Sensitivity 0, Resolution 1.5, Controller 2, Camera 1.
    /// </summary>
    public static float Audio { get { return PlayerPrefs.GetFloat("sssveerrr3xahyj", 1); } set { PlayerPrefs.SetFloat("sssveerrr3xahyj", value); } }
	public static float Sensitivity{get{return PlayerPrefs.GetFloat("hasss3ssmm3112", 0);}set{PlayerPrefs.SetFloat("hasss3ssmm3112", value);}}
	public static float Resolution{get{return PlayerPrefs.GetFloat("xjjsj44jcozbun", 1.5f);}set{PlayerPrefs.SetFloat("xjjsj44jcozbun", value);}}
	public static int Controller{get{return PlayerPrefs.GetInt("dirbutgtysx", 2);}set{PlayerPrefs.SetInt("dirbutgtysx", value);}}
	public static string Gear{get{return PlayerPrefs.GetString("dirbutgtysgrx", "Auto");}set{PlayerPrefs.SetString("dirbutgtysgrx", value);}}
	public static int Camera{get{return PlayerPrefs.GetInt("nerdenbbaj3jajj3", 1);}set{PlayerPrefs.SetInt("nerdenbbaj3jajj3", value);}}
	/// <summary>
	/// Passes null as its default, unlike CurrentMap, which defaults to "1".
	/// </summary>
	public static string PreviousMap{get{return PlayerPrefs.GetString("ngdmee43maa3", null);}set{PlayerPrefs.SetString("ngdmee43maa3", value);}}
	public static string CurrentMap{get{return PlayerPrefs.GetString("bor3mmzm3ooo32dfg", "1");}set{PlayerPrefs.SetString("bor3mmzm3ooo32dfg", value);}}
    /// <summary>
    /// The key is a fixed prefix followed by the current truck name, so each truck keeps its own
    /// damage value; every access also reads CurrentTruck from ObscuredPrefs.
    /// </summary>
    public static float TruckDamage { get { return PlayerPrefs.GetFloat("sdm33433mrikelm" + CurrentTruck, 1); } set { PlayerPrefs.SetFloat("sdm33433mrikelm" + CurrentTruck, value); } }
    /// <summary>
    /// Uses a fixed key, so a single trailer damage value is shared whichever truck is current.
    /// </summary>
    public static float TrailerDamage { get { return PlayerPrefs.GetFloat("tramrkeklm3598", 1); } set { PlayerPrefs.SetFloat("tramrkeklm3598", value); } }
    public static float Fuel { get { return PlayerPrefs.GetFloat("f33o495959ldsall3" + CurrentTruck, 1); } set { PlayerPrefs.SetFloat("f33o495959ldsall3" + CurrentTruck, value); } }

    /// <summary>
    /// Both colors are stored per truck and default to "Red".
    /// </summary>
    public static string TruckTopColor { get { return PlayerPrefs.GetString("sdm33433clrmrikelm" + CurrentTruck, "Red"); } set { PlayerPrefs.SetString("sdm33433clrmrikelm" + CurrentTruck, value); } }
    public static string TruckBottomColor { get { return PlayerPrefs.GetString("sdm33433clrmrikelbm" + CurrentTruck, "Red"); } set { PlayerPrefs.SetString("sdm33433clrmrikelbm" + CurrentTruck, value); } }

    /// <summary>
    /// The selected item index for each slot is stored per truck and defaults to 0.
    /// </summary>
    public static int TruckMiddleItem { get { return PlayerPrefs.GetInt("sdm3sx33clrmrikelbm" + CurrentTruck, 0); } set { PlayerPrefs.SetInt("sdm3sx33clrmrikelbm" + CurrentTruck, value); } }
    public static int TruckBottomItem { get { return PlayerPrefs.GetInt("bot3sx33clrmrikelbm" + CurrentTruck, 0); } set { PlayerPrefs.SetInt("bot3sx33clrmrikelbm" + CurrentTruck, value); } }
    public static int TruckTopItem { get { return PlayerPrefs.GetInt("tot3sx33clrmrikelbm" + CurrentTruck, 0); } set { PlayerPrefs.SetInt("tot3sx33clrmrikelbm" + CurrentTruck, value); } }

    /// <summary>
    /// Purchase flags are keyed by truck name and item index; this class only ever sets them to
    /// true and never clears them.
    /// </summary>
    public static void SetBoughtMiddleItem(string truck, int item) { ObscuredPrefs.SetBool("ac3xap34"+ truck + "a" + item + "asd334", true); }
    public static bool GetBoughtMiddleItem(string truck, int item) { return ObscuredPrefs.GetBool("ac3xap34" + truck + "a" + item + "asd334", false); }

    /// <summary>
    /// Bottom and top flags use their own prefixes and separators, so their keys differ from the
    /// middle-slot keys for the same truck and index.
    /// </summary>
    public static void SetBoughtBottomItem(string truck, int item) { ObscuredPrefs.SetBool("acbx3xap34" + truck + "s" + item + "acbx3xap34", true); }
    public static bool GetBoughtBottomItem(string truck, int item) { return ObscuredPrefs.GetBool("acbx3xap34" + truck + "s" + item + "acbx3xap34", false); }

    public static void SetBoughtTopItem(string truck, int item) { ObscuredPrefs.SetBool("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", true); }
    public static bool GetBoughtTopItem(string truck, int item) { return ObscuredPrefs.GetBool("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", false); }


    /// <summary>
    /// Ownership is keyed by truck name alone and reads false until set.
    /// </summary>
    public static void SetTruckBought(string Name) { ObscuredPrefs.SetBool("ac3xap34" + Name + "aasd334", true); }
    public static bool GetTruckBought(string Name) { return ObscuredPrefs.GetBool("ac3xap34" + Name + "aasd334", false); }
 
    /// <summary>
    /// Recomputed from the stored Level on every read, e.g. Level 3 gives 1400.
    /// </summary>
    public static int XpToLevelUp{get{return TsTools.XpToLevelUp(Level);}}
    /// <summary>
    /// Reads true when never written.
    /// </summary>
    public static bool member { get { return ObscuredPrefs.GetBool("asd3dd4rkk3k34kkdlxczxc", true); } set { ObscuredPrefs.SetBool("asd3dd4rkk3k34kkdlxczxc",value); } }

    /// <summary>
    /// Holds one active job under fixed keys, so setting a field overwrites the previous job's
    /// value.
    /// </summary>
    public static class Job
    {
        /// <summary>
        /// Getters without a default return the store's default for the type when unset.
        /// </summary>
        public static string Name{get{return ObscuredPrefs.GetString("tnasdas");}set{ObscuredPrefs.SetString("tnasdas", value);}}
        public static int JobID{get{return ObscuredPrefs.GetInt("cwerjoasd");}set{ObscuredPrefs.SetInt("cwerjoasd", value);}}
        public static string From{get{return ObscuredPrefs.GetString("jfoeasmd");}set{ObscuredPrefs.SetString("jfoeasmd", value);}}
        public static string To{get{return ObscuredPrefs.GetString("joasdkalsd");}set{ObscuredPrefs.SetString("joasdkalsd", value);}}
        /// <summary>
        /// Reward is the only job field with an explicit default, which is 1.
        /// </summary>
        public static float Reward{get{return ObscuredPrefs.GetFloat("rqwddnje", 1);}set{ObscuredPrefs.SetFloat("rqwddnje", value);}}
        public static int Km{get{return ObscuredPrefs.GetInt("kaaaackkkkam");}set{ObscuredPrefs.SetInt("kaaaackkkkam", value);}}
        public static long Time{get{return ObscuredPrefs.GetLong("voovtmjb");}set{ObscuredPrefs.SetLong("voovtmjb", value);}}
    }
}
