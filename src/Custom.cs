/*
 * Static lookup data and a small on-screen debug helper. A city enum is paired by position with an
 * array of Chinese-language names. Three tables give the position, rotation and scale of top,
 * middle and bottom upgrade parts for each truck model. A method writes a message into a UI text
 * object. The tables, names and helper are all static, so other scripts read them through the
 * class name without needing a Custom instance in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using com.apptutti.ad;

public class Custom : MonoBehaviour{

    /// <summary>
    /// The member order is the index into chinaCities. Reordering, inserting or removing a member
    /// shifts every later pairing.
    /// </summary>
    public enum Cities{Berlin, Bremen, Leipzig, Frankfurt, Prague, Munich, Milan, Venice, Vienna};
    /// <summary>
    /// There are nine names, one per Cities member, in the same order, so chinaCities[(int)city]
    /// gives the matching name. For example, (int)Cities.Prague is 4, which picks the fifth entry.
    /// If a city is added to the enum without a name here, indexing with it throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] chinaCities = new string[] {"柏林", "不莱梅", "莱比锡", "法兰克福", "布拉格", "慕尼黑", "米兰", "威尼斯", "维也纳"};

    /// <summary>
    /// A plain data record for one placement, identified by the pair of truck name and item number
    /// within one of the three tables below. Because it is a class with public fields, entries are
    /// shared references that any caller can change.
    /// </summary>
    public class UpgradePos {
        /// <summary>
        /// This is the model name shared by all entries of one truck, for example every Volvo row.
        /// String comparison against it is exact and case-sensitive.
        /// </summary>
        public string truck;
        /// <summary>
        /// A 1-based variant number within one truck and table. It is not an array index.
        /// </summary>
        public int item;
        /// <summary>
        /// Position offset for the part on that truck.
        /// </summary>
        public Vector3 pos;
        /// <summary>
        /// Rotation as three angles. The values, such as 90 and 180, are in degrees.
        /// </summary>
        public Vector3 rot;
        /// <summary>
        /// Non-uniform scale. The X and Y/Z values often differ, so the three components cannot be
        /// collapsed into a single number.
        /// </summary>
        public Vector3 scale;
    }
    /// <summary>
    /// There are 14 entries: items 1 and 2 for each of seven trucks. Volvo, Mercedes and Scania use
    /// X rotation 0, while Renault, Daf, Iveco and Ford use X rotation 90. Item 2 mostly differs
    /// from item 1 by a 180 degree turn on one axis. The values therefore fit only their own truck
    /// and cannot be copied across models.
    /// </summary>
    public static UpgradePos[] TopItemsPos = {
        new UpgradePos {truck = "Volvo", item=1, pos=new Vector3(-0.013f,2.593f,2.470f), rot=new Vector3(0,0,0), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Volvo", item=2, pos=new Vector3(-0.013f,2.660f,2.530f), rot=new Vector3(0,0,180), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Renault", item=1, pos=new Vector3(-0.004f,-0.797f,0.779f), rot=new Vector3(90,0,0), scale=new Vector3(0.4251617f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Renault", item=2, pos=new Vector3(-0.004f,-0.844f,0.821f), rot=new Vector3(90,180,0), scale=new Vector3(0.4251617f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Daf", item=1, pos=new Vector3(-0.004f,-0.606f,1.277f), rot=new Vector3(90,0,0), scale=new Vector3(0.3940265f, 0.4107178f, 0.4107178f)},
        new UpgradePos {truck = "Daf", item=2, pos=new Vector3(-0.004f,-0.661f,1.304f), rot=new Vector3(90,180,0), scale=new Vector3(0.3940265f, 0.4107178f, 0.4107178f)},
        new UpgradePos {truck = "Iveco", item=1, pos=new Vector3(-0.004f,-0.661f,0.671f), rot=new Vector3(90,0,0), scale=new Vector3(0.4100417f, 0.4274114f, 0.4274114f)},
        new UpgradePos {truck = "Iveco", item=2, pos=new Vector3(-0.004f,-0.635f,0.788f), rot=new Vector3(90,0,180), scale=new Vector3(0.4271807f, 0.4452764f, 0.4452764f)},
        new UpgradePos {truck = "Ford", item=1, pos=new Vector3(-0.004f,-0.608f,0.924f), rot=new Vector3(90,0,0), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos {truck = "Ford", item=2, pos=new Vector3(-0.004f,-0.593f,0.969f), rot=new Vector3(90,0,180), scale=new Vector3(0.3887345f, 0.4052016f, 0.4052016f)},
        new UpgradePos {truck = "Mercedes", item=1, pos=new Vector3(0f,1.149f,0.514f), rot=new Vector3(0,0,0), scale=new Vector3(0.3938006f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Mercedes", item=2, pos=new Vector3(0f,1.247f,0.563f), rot=new Vector3(0,0,180), scale=new Vector3(0.3780486f, 0.4344117f, 0.4344117f)},
        new UpgradePos {truck = "Scania", item=1, pos=new Vector3(0f,0.956f,0.715f), rot=new Vector3(0,0,0), scale=new Vector3(0.4036791f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Scania", item=2, pos=new Vector3(0f,0.992f,0.732f), rot=new Vector3(0,0,180), scale=new Vector3(0.4200032f, 0.4785291f, 0.4785291f)},
    };

    /// <summary>
    /// There are 16 entries. Only Volvo and Renault have an item 3, which sits off-centre at X
    /// 0.64168. The other five trucks list only items 1 and 2, so a search here for item 3 on those
    /// trucks matches no entry.
    /// </summary>
    public static UpgradePos[] MiddleItemsPos = {
        new UpgradePos {truck = "Volvo", item=1, pos=new Vector3(0f,0.356f,3.128f), rot=new Vector3(-85.755f, 0, 180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Volvo", item=2, pos=new Vector3(0f,0.531f,3.110f), rot=new Vector3(-87.006f, 0,180), scale=new Vector3(0.414732f, 0.414732f, 0.414732f)},
        new UpgradePos {truck = "Volvo", item=3, pos=new Vector3(0.64168f,0.461f,1.3107f), rot=new Vector3(0,-180,0), scale=new Vector3(0.3587642f, 0.4172243f, 0.4172243f)},
        new UpgradePos {truck = "Renault", item=1, pos=new Vector3(0f,0.681f,2.940f), rot=new Vector3(-85.851f, 0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Renault", item=2, pos=new Vector3(0f,0.877f,2.940f), rot=new Vector3(-87.553f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Renault", item=3, pos=new Vector3(0.64168f,0.343f,1.3107f), rot=new Vector3(0,-180,0), scale=new Vector3(0.3587642f, 0.4172243f, 0.4172243f)},
        new UpgradePos {truck = "Daf", item=1, pos=new Vector3(0f,0.680f,3.128f), rot=new Vector3(-85.755f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Daf", item=2, pos=new Vector3(0f,0.697f,3.110f), rot=new Vector3(-87.006f,0,180), scale=new Vector3(0.414732f, 0.414732f, 0.414732f)},
        new UpgradePos {truck = "Iveco", item=1, pos=new Vector3(0f,0.680f,3.385f), rot=new Vector3(-86.860f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Iveco", item=2, pos=new Vector3(0f,0.697f,3.358f), rot=new Vector3(-87.006f,0,180), scale=new Vector3(0.414732f, 0.414732f, 0.414732f)},
        new UpgradePos {truck = "Ford", item=1, pos=new Vector3(0f,0.548f,3.365f), rot=new Vector3(-86.860f,0,180), scale=new Vector3(0.4525122f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Ford", item=2, pos=new Vector3(0f,0.593f,3.353f), rot=new Vector3(-87.006f,0,180), scale=new Vector3(0.414732f, 0.414732f, 0.414732f)},
        new UpgradePos {truck = "Mercedes", item=1, pos=new Vector3(0f,0.735f,3.089f), rot=new Vector3(-93.384f,180,0), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos {truck = "Mercedes", item=2, pos=new Vector3(0f,0.735f,3.089f), rot=new Vector3(-93.384f,180,0), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos {truck = "Scania", item=1, pos=new Vector3(0f,0.735f,3.148f), rot=new Vector3(-88.207f,-180,0), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        new UpgradePos {truck = "Scania", item=2, pos=new Vector3(0f,0.735f,3.127f), rot=new Vector3(-90.68f,-180,0), scale=new Vector3(0.3843321f, 0.4006127f, 0.4006127f)},
        
    };
    
    /// <summary>
    /// There are 21 entries: items 1, 2 and 3 for each of the seven trucks. For items 2 and 3 the Z
    /// scale is stretched well beyond X and Y on most trucks, for example 0.7637316 against about
    /// 0.43 on Volvo.
    /// </summary>
    public static UpgradePos[] BottomItemsPos = {
        new UpgradePos {truck = "Volvo", item=1, pos=new Vector3(-0.012f,-0.322f,2.727f), rot=new Vector3(-85.755f,0,180), scale=new Vector3(0.4197269f, 0.4525122f, 0.4525122f)},
        new UpgradePos {truck = "Volvo", item=2, pos=new Vector3(-0.013f,-0.343f,2.475f), rot=new Vector3(0,0,180), scale=new Vector3(0.4342152f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Volvo", item=3, pos=new Vector3(-0.013f,-0.343f,2.512f), rot=new Vector3(0,0,180), scale=new Vector3(0.4342152f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Renault", item=1, pos=new Vector3(-0.04f,-0.283f,2.636f), rot=new Vector3(-85.755f,0,180), scale=new Vector3(0.46147f, 0.241523f, 0.4525122f)},
        new UpgradePos {truck = "Renault", item=2, pos=new Vector3(-0.025f,-0.257f,2.526f), rot=new Vector3(0,0,180), scale=new Vector3(0.4602681f, 0.4396159f, 0.4637209f)},
        new UpgradePos {truck = "Renault", item=3, pos=new Vector3(-0.025f,-0.211f,2.563f), rot=new Vector3(0,0,180), scale=new Vector3(0.4602681f, 0.4396159f, 0.4637209f)},
        new UpgradePos {truck = "Daf", item=1, pos=new Vector3(-0.003f,-0.219f,2.729f), rot=new Vector3(-88.832f,0,180), scale=new Vector3(0.4366862f, 0.3703886f, 0.4525122f)},
        new UpgradePos {truck = "Daf", item=2, pos=new Vector3(-0.013f,-0.224f,2.475f), rot=new Vector3(0,0,180), scale=new Vector3(0.4342152f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Daf", item=3, pos=new Vector3(-0.013f,-0.245f,2.512f), rot=new Vector3(0,0,180), scale=new Vector3(0.4342152f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Iveco", item=1, pos=new Vector3(-0.003f,-0.276f,2.949f), rot=new Vector3(-88.832f,0,180), scale=new Vector3(0.4500372f, 0.3703886f, 0.4525122f)},
        new UpgradePos {truck = "Iveco", item=2, pos=new Vector3(-0.013f,-0.272f,2.711f), rot=new Vector3(0,0,180), scale=new Vector3(0.4664843f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Iveco", item=3, pos=new Vector3(-0.013f,-0.251f,2.773f), rot=new Vector3(0,0,180), scale=new Vector3(0.462579f, 0.414732f, 0.7637316f)},
        new UpgradePos {truck = "Ford", item=1, pos=new Vector3(-0.003f,-0.317f,2.883f), rot=new Vector3(-88.832f,0,180), scale=new Vector3(0.4682405f, 0.4356198f, 0.4800702f)},
        new UpgradePos {truck = "Ford", item=2, pos=new Vector3(-0.013f,-0.325f,2.695f), rot=new Vector3(0,0,180), scale=new Vector3(0.4793704f, 0.4230267f, 0.7790062f)},
        new UpgradePos {truck = "Ford", item=3, pos=new Vector3(-0.013f,-0.294f,2.810f), rot=new Vector3(0,0,180), scale=new Vector3(0.4690492f, 0.4579231f, 0.6577144f)},
        new UpgradePos {truck = "Mercedes", item=1, pos=new Vector3(0f,-0.188f,2.679f), rot=new Vector3(-88.832f,0,180), scale=new Vector3(0.423035f, 0.3481652f, 0.4253614f)},
        new UpgradePos {truck = "Mercedes", item=2, pos=new Vector3(0f,-0.218f,2.564f), rot=new Vector3(0,0,180), scale=new Vector3(0.423035f, 0.3481652f, 0.5323175f)},
        new UpgradePos {truck = "Mercedes", item=3, pos=new Vector3(0f,-0.219f,2.546f), rot=new Vector3(3.048f,0,180), scale=new Vector3(0.423035f, 0.3481652f, 0.6155945f)},
        new UpgradePos {truck = "Scania", item=1, pos=new Vector3(0f,-0.241f,2.834f), rot=new Vector3(-90.715f,0,180), scale=new Vector3(0.4314957f, 0.3551285f, 0.4338686f)},
        new UpgradePos {truck = "Scania", item=2, pos=new Vector3(0f,-0.276f,2.686f), rot=new Vector3(-1.599f,0,180), scale=new Vector3(0.4409923f, 0.3481652f, 0.5686393f)},
        new UpgradePos {truck = "Scania", item=3, pos=new Vector3(0f,-0.254f,2.676f), rot=new Vector3(0f,0,180), scale=new Vector3(0.4360654f, 0.3481652f, 0.6155945f)},
        
    };

    /// <summary>
    /// Inside this class, the name hides UnityEngine.Debug for unqualified calls. Other scripts
    /// reach this method as Custom.Debug.
    /// </summary>
    public static void Debug(string s){
        // GameObject.Find only returns active objects, so the "UI" root must be active, or the
        // call returns null and the member access throws. Transform.Find also searches inactive
        // children, which lets the "debug" object start hidden and be switched on here.
        GameObject.Find("UI").transform.Find("debug").gameObject.SetActive(true);
        // The path is looked up a second time. A "debug" child without a Text component throws
        // NullReferenceException at this point.
        GameObject.Find("UI").transform.Find("debug").GetComponent<Text>().text = s;
    }
}
