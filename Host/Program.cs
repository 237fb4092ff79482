// The start: does Unity's part and no more. It builds the scene (GameScene), runs frames of 0.02 s and
// reads commands, one a line: "<key> <seconds>" holds A, D, J or Escape; "send <object> <method> [<button>]"
// sends a button's message to the named object (with a tk2dUIItem of that name, as a pressed button does);
// "wait <seconds>". After start-up and after each command it
// prints the open screens, the countdown and the main player. End of input or QuitGame ends it.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float Frame = 0.02f;

	public static void Main()
	{
		// Prefs are bound to the file before the scene is built, so anything Build reads or writes
		// goes through it.
		PlayerPrefs.UseFile("game.prefs");
		GameScene scene = GameScene.Build();
		// 150 frames of 0.02 s pass before the first print.
		Engine.Run(3f, Frame);
		Print(scene);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			KeyCode key;
			float seconds;
			// A fourth word names the button the message carries; with three words the method gets
			// no argument.
			if ((words.Length == 3 || words.Length == 4) && words[0] == "send")
			{
				GameObject target = GameObject.Find(words[1]);
				if (target == null)
				{
					Console.WriteLine("no active object named " + words[1]);
					continue;
				}
				if (words.Length == 4)
				{
					// A throwaway object named after the button, so the receiver gets a tk2dUIItem
					// with that name; it is destroyed right after the call.
					GameObject button = new GameObject(words[3]);
					target.SendMessage(words[2], button.AddComponent<tk2dUIItem>());
					GameObject.Destroy(button);
				}
				else
				{
					target.SendMessage(words[2]);
				}
				// One frame after the message, so its effects show in the print.
				Engine.Step(Frame);
			}
			else if (words.Length == 2 && words[0] == "wait" && Seconds(words[1], out seconds))
			{
				Engine.Run(seconds, Frame);
			}
			else if (words.Length == 2 && Enum.TryParse(words[0], out key) && Seconds(words[1], out seconds))
			{
				// The key stays held for the whole run and is released after it, so one command is
				// one press.
				Input.Press(key);
				Engine.Run(seconds, Frame);
				Input.Release(key);
			}
			else
			{
				Console.WriteLine("commands: A|D|J|Escape <seconds>, send <object> <method> [<button>], wait <seconds>");
				// A line that is not understood prints nothing else.
				continue;
			}
			Print(scene);
		}
		// End of input without a quit still quits once.
		if (!Engine.QuitRequested)
		{
			Application.Quit();
		}
	}

	static bool Seconds(string text, out float seconds)
	{
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
	}

	static void Print(GameScene scene)
	{
		Player p = GameData.MainPlayer;
		string player = "none";
		if (p != null)
		{
			player = "position " + p.transform.position + " velocity " + p.rigidbody.velocity + " direction " + p.Direction
				+ " hp " + p.CurrentHp + "/" + p.HP + " magic " + p.MagicNum + "/" + p.MagicMax;
		}
		Console.WriteLine("screens: " + string.Join(", ", GameManager.SceneList) + " | countdown: " + scene.Countdown.text + " | player: " + player);
	}
}
