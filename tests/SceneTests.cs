using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene starts as the host starts it, from an empty save in its own PlayerPrefs file.
/// </summary>
public class SceneTests : HostTest
{
	[Fact]
	public void GameSceneStartsASession()
	{
		NewSave("SceneTests-game");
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
}
