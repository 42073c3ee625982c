using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// A player's input, one command a line, as the host passes it to the scene: a tap or a setting
	/// on a control, the truck coming into or leaving a zone, the truck driven somewhere, time
	/// passing; and what the screen shows at a path. Each action is followed by one frame.
	/// </summary>
	public static class Commands
	{
		public const string Help = "tap <path> | set <path> = <on/off, number or text> | enter <path> | <path> | exit <path> | <path> | hit <path> | <path> | <speed> | move <path> | <x> <y> <z> [heading] | drag <path> | <dx> <dy> [<dx2> <dy2>] | wait <seconds> | print <path> | quit";

		/// <summary>
		/// Runs one command and writes what it shows; false once the game has quit.
		/// </summary>
		public static bool Run(string line, TextWriter output)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#"))
				return true;
			int space = line.IndexOf(' ');
			string word = space < 0 ? line : line.Substring(0, space);
			string[] args = (space < 0 ? "" : line.Substring(space + 1)).Split('|', '=').Select(a => a.Trim()).ToArray();
			if (word == "quit")
			{
				EngineLoop.Quit();
				return false;
			}
			if (word == "wait")
			{
				EngineLoop.Run(Number(args[0]));
				return true;
			}
			GameObject target = Scene.Find(args[0]);
			if (!target)
			{
				output.WriteLine(word == "help" ? Help : "nothing at " + args[0]);
				return true;
			}
			if (word == "print")
			{
				Print(target, args[0], output);
				return true;
			}
			try
			{
				if (!Act(word, target, args, output))
					return true;
			}
			catch (System.Exception e)
			{
				// A handler's fault is logged and play goes on, as in Unity.
				Debug.LogException(e);
			}
			EngineLoop.Frame();
			return true;
		}

		/// <summary>
		/// Does what the player does; false when nothing was done (and no frame is due).
		/// </summary>
		static bool Act(string word, GameObject target, string[] args, TextWriter output)
		{
			if (word == "tap" || word == "set")
			{
				if (!target.activeInHierarchy || target.GetComponent<Selectable>() && !target.GetComponent<Selectable>().interactable)
				{
					output.WriteLine(args[0] + " can't be used now: " + Describe(target));
					return false;
				}
				string value = word == "tap" ? "on" : args[1];
				if (target.GetComponent<Button>())
					target.GetComponent<Button>().onClick.Invoke();
				else if (target.GetComponent<Toggle>())
					target.GetComponent<Toggle>().isOn = value == "on" || value == "true";
				else if (target.GetComponent<Slider>())
					target.GetComponent<Slider>().value = Number(value);
				else if (target.GetComponent<InputField>())
					target.GetComponent<InputField>().text = value;
			}
			else if (word == "enter" || word == "exit" || word == "hit")
			{
				GameObject other = Scene.Find(args[1]);
				if (!other)
				{
					output.WriteLine("nothing at " + args[1]);
					return false;
				}
				if (word == "hit")
					EngineLoop.Collide(target.GetComponent<Collider>(), other.GetComponent<Collider>(), new Vector3(0, 0, Number(args[2])));
				else
					EngineLoop.Trigger(target.GetComponent<Collider>(), other.GetComponent<Collider>(), word == "enter");
			}
			else if (word == "move")
			{
				float[] at = args[1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
				Move(target.transform, new Vector3(at[0], at[1], at[2]), at.Length > 3 ? at[3] : target.transform.eulerAngles.y);
			}
			else if (word == "drag")
				Drag(target, args[1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray());
			else
			{
				output.WriteLine(Help);
				return false;
			}
			return true;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A press on the object, then one finger (two with four numbers) moved by the pixel deltas
		/// for one frame, the mouse axes following the first finger as touch input drives them; then
		/// the release.
		/// </summary>
		static void Drag(GameObject pressed, float[] by)
		{
			UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData();
			pressed.GetComponent<UnityEngine.EventSystems.IPointerDownHandler>()?.OnPointerDown(pointer);
			for (int finger = 0; finger + 1 < by.Length; finger += 2)
				Input.touches.Add(new Touch { fingerId = finger / 2, phase = TouchPhase.Moved, deltaPosition = new Vector2(by[finger], by[finger + 1]), position = new Vector2(500 + 100 * finger + by[finger], 500 + by[finger + 1]) });
			Input.SetAxis("Mouse X", by[0] * 0.1f);
			Input.SetAxis("Mouse Y", by[1] * 0.1f);
			EngineLoop.Frame();
			Input.touches.Clear();
			Input.SetAxis("Mouse X", 0);
			Input.SetAxis("Mouse Y", 0);
			pressed.GetComponent<UnityEngine.EventSystems.IPointerUpHandler>()?.OnPointerUp(pointer);
		}

		/// <summary>
		/// Puts the object at the place and heading; a trailer coupled to it by its joint is pulled
		/// along, turned the same way with its hitch on the truck's.
		/// </summary>
		static void Move(Transform moved, Vector3 position, float heading)
		{
			moved.position = position;
			moved.rotation = Quaternion.Euler(0, heading, 0);
			foreach (ConfigurableJoint joint in Object.FindObjectsOfType<ConfigurableJoint>())
			{
				Transform hitch = joint.transform.Find("Static/ConnectPoint");
				if (!joint.connectedBody || joint.connectedBody.transform != moved || !hitch || joint.GetComponent<Rigidbody>().isKinematic)
					continue;
				joint.transform.rotation = moved.rotation;
				joint.transform.position += moved.TransformPoint(joint.connectedAnchor) - hitch.position;
			}
		}

		/// <summary>
		/// The object's state, then every text, slider, toggle, input field and partly filled image
		/// below it.
		/// </summary>
		static void Print(GameObject target, string path, TextWriter output)
		{
			output.WriteLine(path + ": " + Describe(target));
			PrintBelow(target.transform, "", output);
		}

		static void PrintBelow(Transform parent, string prefix, TextWriter output)
		{
			foreach (Transform t in parent)
			{
				Image image = t.GetComponent<Image>();
				if (t.GetComponent<Text>() || t.GetComponent<Slider>() || t.GetComponent<Toggle>() || t.GetComponent<InputField>() || image && image.fillAmount < 1)
					output.WriteLine("  " + prefix + t.name + ": " + Describe(t.gameObject));
				PrintBelow(t, prefix + t.name + "/", output);
			}
		}

		public static string Describe(GameObject o)
		{
			string state = o.activeInHierarchy ? "shown" : "hidden";
			if (o.GetComponent<Text>())
				return state + ", \"" + (o.GetComponent<Text>().text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
			if (o.GetComponent<Slider>())
				return state + ", value " + o.GetComponent<Slider>().value;
			if (o.GetComponent<Toggle>())
				return state + ", " + (o.GetComponent<Toggle>().isOn ? "on" : "off");
			if (o.GetComponent<InputField>())
				return state + ", input \"" + o.GetComponent<InputField>().text + "\"" + (o.GetComponent<InputField>().isFocused ? " focused" : "");
			if (o.GetComponent<Button>())
				return state + ", button" + (o.GetComponent<Button>().interactable ? "" : " disabled");
			if (o.GetComponent<Image>())
				return state + ", image " + (o.GetComponent<Image>().enabled ? "on" : "off") + ", fill " + o.GetComponent<Image>().fillAmount;
			Vector3 p = o.transform.position;
			string holds = string.Join(", ", o.transform.Cast<Transform>().Select(c => c.name));
			string plays = "";
			if (o.GetComponent<Animator>())
				plays += ", animator speed " + o.GetComponent<Animator>().speed;
			if (o.GetComponent<TOD_Sky>())
				plays += ", sky clock " + new System.TimeSpan(o.GetComponent<TOD_Sky>().Cycle.Ticks).ToString(@"hh\:mm\:ss");
			if (o.GetComponent<AudioSource>())
				plays += ", sound " + (o.GetComponent<AudioSource>().isPlaying ? "playing" : "stopped") + " at pitch " + o.GetComponent<AudioSource>().pitch;
			return state + string.Format(", at ({0:0.#}, {1:0.#}, {2:0.#}) heading {3:0.#}", p.x, p.y, p.z, o.transform.eulerAngles.y) + plays + (holds == "" ? "" : ", holds " + holds);
		}
	}
}
