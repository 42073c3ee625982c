using eageramoeba.DeviceRating;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The welcome scene: the showcase behind the render camera, the profile header, the name
		/// prompt, the automatic quality panel, and the main camera with WelcomeInit.
		/// </summary>
		public static void BuildWelcome()
		{
			Begin();
			GameObject bg = Root("Bg"), ui = Root("UI"), camera = Root("Main Camera");
			// WelcomeInit renders this camera by hand, so the engine does not render it too.
			GameObject renderCam = Make(bg, "RenderCam", typeof(Camera));
			renderCam.transform.position = new Vector3(-6, 2, -8);
			renderCam.GetComponent<Camera>().enabled = false;

			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<DeviceRating>();
			camera.AddComponent<PostProcessingBehaviour>().profile = (PostProcessingProfile)Resources.Load("PostProfile");
			WelcomeInit welcome = camera.AddComponent<WelcomeInit>();
			welcome.spin = new RuntimeAnimatorController { name = "WheelSpin" };
			welcome.rt = new RenderTexture(960, 420, 24) { name = "TruckView" };

			Text(ui, "Header/Profile/Name");
			Text(ui, "Header/Profile/LvlVal");
			Add<Image>(ui, "Signing").enabled = false;
			GameObject enterName = Make(ui, "!EnterName");
			Text(enterName, "Bg/Text", "请输入你的名字");
			Add<InputField>(enterName, "Bg/InputField");
			Button(enterName, "Bg/Ok", welcome.EnterName);
			GameObject quality = Make(ui, "!Quality");
			foreach (string level in new[] { "Low", "Medium", "High" })
				Make(quality, "Bg/" + level + "/!Green", typeof(Image));
			Text(quality, "Bg/Text");
			Button(quality, "Bg/Ok", () => quality.SetActive(false));

			bg.SetActive(true);
			ui.SetActive(true);
			camera.SetActive(true);
			EngineLoop.Frame();
		}
	}
}
