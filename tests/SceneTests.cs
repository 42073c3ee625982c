using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each scene starts as the host starts it, from an empty save in its own PlayerPrefs file.
/// </summary>
public class SceneTests
{
	static void EmptySave(string name)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "SceneTests-" + name + ".json");
		File.Delete(PlayerPrefs.FilePath);
	}

	[Fact]
	public void GameSceneStartsASession()
	{
		EmptySave("game");
		Scenes.BuildGame();
		EngineLoop.Run(3);

		GameObject truck = GameObject.Find("Truck/Renault");
		Assert.True(Vector3.Distance(GameObject.FindWithTag("SpawnPoint").transform.position, truck.transform.position) < 0.01f);
		Assert.True(Prefs.GetTruckBought("Renault") && Prefs.GetTruckBought("CurtainSide"));
		Assert.Equal("欢迎 Guest", GameObject.Find("UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome").GetComponent<Text>().text);
		Assert.Equal(1f, GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount);
		Assert.True(GameObject.Find("UI/StartEngine").activeSelf);
		Assert.False(GameObject.Find("UI/Transition"));
	}

	[Fact]
	public void WelcomeSceneShowsTheTruckAndAsksAGuestsName()
	{
		EmptySave("welcome");
		Scenes.BuildWelcome();

		Assert.True(GameObject.Find("Bg/Renault(Clone)") && GameObject.Find("Bg/Container(Clone)"));
		Assert.Equal("游客", GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text);
		Assert.Equal("1", GameObject.Find("UI/Header/Profile/LvlVal").GetComponent<Text>().text);
		Assert.True(GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().isFocused);
	}
}
