/*
 * Builds the welcome scene from Prefs and checks the display truck, the trailer and paint it
 * shows, the name prompt and the quality chosen from the device score. Each test changes Prefs and
 * builds again, to see how stored values change a later build.
 */
using eageramoeba.DeviceRating;
using Host;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 38 to 40: the welcome scene as the host builds it, driven by the host's commands.
/// </summary>
public class WelcomeTests : HostTest
{
	[Fact]
	public void ShowsTheStrippedTruckAndTheSavedJobsTrailerWithItsPaint()
	{
		Scenes.BuildWelcome();
		GameObject truck = GameObject.Find("Bg/Renault(Clone)");
		// The display copy has no physics, driving or damage parts and no interior, sounds or
		// wheel colliders. RL carries the WheelSpin animator, while FR has none.
		Assert.False(truck.GetComponent<Rigidbody>() || truck.GetComponent<RCC_CarControllerV3>() || truck.GetComponent<TruckDamage>());
		Assert.Null(truck.transform.Find("Chassis/Head/Interior") ?? truck.transform.Find("Sounds") ?? truck.transform.Find("Wheel Colliders"));
		Assert.Equal("WheelSpin", truck.transform.Find("Wheel Models/RL").GetComponent<Animator>().runtimeAnimatorController.name);
		Assert.Null(truck.transform.Find("Wheel Models/FR").GetComponent<Animator>());
		Assert.True(GameObject.Find("Bg/Container(Clone)/Wheel Models/LM").GetComponent<Animator>());
		Assert.True(GameObject.Find("UI/Signing").GetComponent<Image>().enabled);
		// An empty save starts with Yellow paint, the guest name and level 1, with the name field
		// focused.
		Assert.Equal("Yellow", Prefs.TruckTopColor);
		Assert.Equal("游客", Text("UI/Header/Profile/Name"));
		Assert.Equal("1", Text("UI/Header/Profile/LvlVal"));
		Assert.True(GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().isFocused);

		Prefs.Job.Name = "Woods";
		Prefs.TruckTopColor = "Blue";
		Prefs.TruckTopItem = 1;
		PlayerPrefs.SetInt("width", 1280);
		PlayerPrefs.SetInt("height", 720);
		Scenes.BuildWelcome();
		truck = GameObject.Find("Bg/Renault(Clone)");
		// A saved job named Woods shows its own trailer in place of the Container.
		Assert.True(GameObject.Find("Bg/Woods(Clone)") && !GameObject.Find("Bg/Container(Clone)"));
		// The cab head takes TruckTopColor while the body keeps Yellow, and top item 1 adds Top1.
		Assert.Equal("Blue", truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
		Assert.Equal("Yellow", truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.GetTexture("_DetailAlbedoMap").name);
		Assert.True(truck.transform.Find("Chassis/Head/Upgrade/Top/Top1(Clone)"));
		RenderTexture rt = GameObject.Find("Main Camera").GetComponent<WelcomeInit>().rt;
		// A saved 1280 by 720 gives a 640 by 240 render texture: half the width and a third of the
		// height.
		Assert.Equal((640, 240), (rt.width, rt.height));
	}

	[Fact]
	public void AGuestsNameIsStoredAndThePromptSkippedNextTime()
	{
		Scenes.BuildWelcome();
		// A blank entry of one space stores Guest but keeps the prompt open and the quality panel
		// hidden.
		Do("set UI/EnterName/Bg/InputField =  ", "tap UI/EnterName/Bg/Ok");
		Assert.Equal("Guest", Prefs.Player);
		Assert.True(Shown("UI/EnterName") && !Shown("UI/Quality"));
		Do("set UI/EnterName/Bg/InputField = Li Lei", "tap UI/EnterName/Bg/Ok");
		Assert.Equal("Li Lei", Prefs.Player);
		Assert.Equal("Li Lei", Text("UI/Header/Profile/Name"));
		Assert.False(GameObject.Find("UI/EnterName").activeSelf);
		Assert.True(GameObject.Find("UI/Quality").activeSelf);

		// With a name stored, the next build skips both the prompt and the quality panel.
		Scenes.BuildWelcome();
		Assert.Equal("Li Lei", GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text);
		Assert.False(GameObject.Find("UI/EnterName").activeSelf || GameObject.Find("UI/Quality").activeSelf);
	}

	[Fact]
	public void TheDeviceScorePicksTheQualityOnce()
	{
		Prefs.Player = "Li Lei";
		Scenes.BuildWelcome();
		GameObject camera = GameObject.Find("Main Camera");
		float score = camera.GetComponent<DeviceRating>().totalScore;
		// Scores up to 12 give Low, up to 15 Medium, and anything above gives High. A score of 14,
		// for example, gives Medium, with bloom and color grading on and shadows off.
		string level = score <= 12 ? "Low" : score <= 15 ? "Medium" : "High";
		Assert.Equal(level, Prefs.Quality);
		Assert.True(GameObject.Find("UI/Quality/Bg/" + level + "/Green").activeSelf);
		Assert.Equal("根据你的手机性能设置图像质量为" + (level == "Low" ? "低" : level == "Medium" ? "中" : "高"), GameObject.Find("UI/Quality/Bg/Text").GetComponent<Text>().text);
		Assert.Equal(level != "Low", Prefs.Bloom && Prefs.ColorGrading && camera.GetComponent<PostProcessingBehaviour>().profile.bloom.enabled);
		Assert.Equal(level == "High" ? "On" : "Off", Prefs.Shadows);
		// Off Android the quality level ends at 2 whatever the score.
		Assert.Equal(2, PlayerPrefs.GetInt("qlty"));

		// A quality already stored survives the next build, and the panel stays hidden.
		string other = level == "Low" ? "High" : "Low";
		Prefs.Quality = other;
		Scenes.BuildWelcome();
		Assert.Equal(other, Prefs.Quality);
		Assert.False(GameObject.Find("UI/Quality").activeSelf);
	}
}
