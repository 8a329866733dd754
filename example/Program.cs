using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the game from the main menu, doing the Unity host's part: reads commands from standard
/// input, one a line, and prints the state after each.
///   N KEY...    runs N frames holding those keys (KeyCode names), e.g. "30 RightArrow X"
///   click NAME  presses the UI button on the object of that name
///   quit        ends the run
/// </summary>
public static class Program
{
	public static void Main() => Play(Console.In, Console.Out);

	public static void Play(TextReader input, TextWriter output)
	{
		Engine.Reset();
		Scenes.Register();
		try
		{
			Engine.LoadScene("mainMenu");
			for (string l_line = input.ReadLine(); l_line != null && l_line.Trim() != "quit" && !Engine.quitRequested; l_line = input.ReadLine())
			{
				string[] l_words = l_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (l_words.Length == 0) continue;
				if (l_words[0] == "click")
				{
					GameObject.Find(l_words[1])?.SendMessage("ButtonPress");
					Engine.Frame();
				}
				else
				{
					Input.SetKeys(l_words.Skip(1).Select(k => Enum.Parse<KeyCode>(k)).ToArray());
					Engine.Run(int.Parse(l_words[0]));
				}
				output.WriteLine(State());
			}
		}
		catch (InvalidOperationException e)
		{
			output.WriteLine(e.Message + "; the run ends");
		}
	}

	/// <summary>The scene, the save object's level, lives, continues and weapon, and the player's position.</summary>
	public static string State()
	{
		saveDataObject l_save = Object.FindObjectOfType<saveDataObject>();
		Component l_player = (Component)Object.FindObjectOfType<PlayerController>() ?? Object.FindObjectOfType<PlayerControllerBack>();
		string l_state = "scene " + SceneManager.GetActiveScene().name;
		if (l_save != null)
		{
			l_state += " | level " + l_save.m_currentLevelNumber + " lives " + l_save.m_currentLiveCount
				+ " continues " + l_save.m_currentContinueCount + " weapon " + l_save.m_currentWeaponType;
		}
		if (l_player != null) l_state += " | player " + (Vector2)l_player.transform.position;
		return l_state;
	}
}
