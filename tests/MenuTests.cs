/*
 * Checks the menu, stage intro, continue screen, music, life medals and ads by loading their
 * scenes, pressing buttons through SendMessage and reading the kept save object. NewGame gives a
 * save object reset by the main menu, and tests change its fields before loading the next scene.
 * Logged captures console output so that the ad calls can be counted by their log lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	/// <summary>The main menu after one frame: its save object is reset to a new game.</summary>
	static saveDataObject NewGame()
	{
		Engine.LoadScene("mainMenu");
		Engine.Frame();
		return Object.FindObjectOfType<saveDataObject>();
	}

	/// <summary>What the run writes on standard output.</summary>
	static string Logged(Action run)
	{
		// The old writer is put back in the finally block, so a failing run cannot leave standard
		// output redirected for later tests.
		TextWriter l_console = Console.Out;
		StringWriter l_log = new StringWriter();
		Console.SetOut(l_log);
		try { run(); }
		finally { Console.SetOut(l_console); }
		return l_log.ToString();
	}

	/// <summary>
	/// Splitting on the line gives one more piece than it has matches, so "a x b x" split on "x"
	/// gives three pieces and a count of 2, and a log without the line gives 0.
	/// </summary>
	static int Count(string log, string line) => log.Split(line).Length - 1;

	static void Press(string button)
	{
		// The frame after the press lets a scene load requested by the button take effect before
		// the caller checks the scene name.
		GameObject.Find(button).SendMessage("ButtonPress");
		Engine.Frame();
	}

	[Fact]
	public void NewGameResetsTheKeptSaveObjectAndDisablesTheGameUi()
	{
		saveDataObject l_save = NewGame();
		l_save.m_currentLiveCount = 1;
		l_save.m_currentLevelNumber = 5;
		Engine.LoadScene("contra1");
		Engine.Run(2);
		Engine.LoadScene("mainMenu");
		Engine.Run(2);

		// After a visit to a stage and back to the menu there is still exactly one save object,
		// the original one, so the object is kept across loads and a second copy does not survive.
		Assert.Same(l_save, Assert.Single(Object.FindObjectsOfType<saveDataObject>()));
		// The menu resets the save to 4 lives, 4 continues, level 0 and weapon 10, overwriting the
		// lives and level set above.
		Assert.Equal((4, 4, 0, 10), (l_save.m_currentLiveCount, l_save.m_currentContinueCount, l_save.m_currentLevelNumber, l_save.m_currentWeaponType));
		Assert.False(Object.FindObjectOfType<uiGameScript>().enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ExitQuitsAndStartLoadsTheStageIntro()
	{
		NewGame();
		// No frame is run here, so quitRequested is set during the SendMessage call itself.
		GameObject.Find("Exit").SendMessage("ButtonPress");
		Assert.True(Engine.quitRequested);
		Press("Start");
		Assert.Equal("textarea", Engine.sceneName);
	}

	[Fact]
	public void StartCommandPlaysFromTheMenuIntoTheFirstStage()
	{
		StringWriter l_output = new StringWriter();
		// Each script line is one step: the "click Start" line presses the menu button and "1 X"
		// holds X for one frame. Output is one line per step, with the scene name, the save fields
		// and, in a stage, the player position.
		Program.Play(new StringReader("click Start\n1 X\n"), l_output);
		Assert.Equal(new[]
		{
			"scene textarea | level 0 lives 4 continues 4 weapon 10",
			"scene contra1 | level 1 lives 4 continues 4 weapon 10 | player (2.00, 0.05)",
		}, l_output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void StageIntroShowsTheSavedLevelAndATouchLoadsIt()
	{
		saveDataObject l_save = NewGame();
		Engine.LoadScene("textarea");
		Engine.Frame();
		textAreaScript l_intro = Object.FindObjectOfType<textAreaScript>();
		// At level 0 the intro shows the first stage's name and "STAGE 1", so the shown number is
		// the level plus one.
		Assert.Equal(("JUNGLE", "STAGE 1"), (l_intro.m_textLevelName.text, l_intro.m_textLevelNumber.text));

		Input.touchCount = 1;
		Engine.Frame();
		// A single touch loads "contra1" and raises the saved level from 0 to 1.
		Assert.Equal(("contra1", 1), (Engine.sceneName, l_save.m_currentLevelNumber));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void StageIntroKeepsTestNameBeyondLevelSevenAndWaitsWithoutSaveData()
	{
		Engine.LoadScene("textarea");
		Hold(1, KeyCode.X);
		textAreaScript l_intro = Object.FindObjectOfType<textAreaScript>();
		// Without a save object the intro keeps its placeholder texts and pressing X does not
		// leave the scene.
		Assert.Equal(("test", "", "textarea"), (l_intro.m_textLevelName.text, l_intro.m_textLevelNumber.text, Engine.sceneName));

		NewGame().m_currentLevelNumber = 8;
		Engine.LoadScene("textarea");
		Engine.Frame();
		l_intro = Object.FindObjectOfType<textAreaScript>();
		// Level 8 still shows the placeholder name but the number "STAGE 9", the level plus one.
		Assert.Equal(("test", "STAGE 9"), (l_intro.m_textLevelName.text, l_intro.m_textLevelNumber.text));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MusicPlaysTheLevelLoopThenBossMusicThenTheStageClearJingle()
	{
		Engine.LoadScene("contra1");
		Engine.Frame();
		levelStartScript l_level = Object.FindObjectOfType<levelStartScript>();
		AudioSource l_source = l_level.GetComponent<AudioSource>();
		Assert.Equal((l_level.m_jungleLoop, true), (l_source.clip, l_source.isPlaying));

		l_level.BossMusic();
		Engine.Frame();
		// Boss music replaces the level loop on the same AudioSource and loops.
		Assert.Equal((l_level.m_bossMusic, true, true), (l_source.clip, l_source.loop, l_source.isPlaying));

		l_level.StageClear();
		Engine.Frame();
		// The stage clear jingle is set not to loop.
		Assert.Equal((l_level.m_stageClear, false, true), (l_source.clip, l_source.loop, l_source.isPlaying));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LevelLoopRestartsWhenItEndsButTheJinglePlaysOnce()
	{
		levelStartScript l_level = Scenes.Level();
		AudioSource l_source = l_level.GetComponent<AudioSource>();
		// 1830 frames in, the level loop is still playing, while 270 frames after StageClear the
		// jingle has stopped.
		Engine.Run(30 * 60 + 30);
		Assert.Equal((l_level.m_jungleLoop, true), (l_source.clip, l_source.isPlaying));

		l_level.StageClear();
		Engine.Run(4 * 60 + 30);
		Assert.Equal((l_level.m_stageClear, false), (l_source.clip, l_source.isPlaying));
	}

	[Fact]
	public void MedalsShowTheLivesBeyondTheCurrentOne()
	{
		saveDataObject l_save = NewGame();
		Engine.LoadScene("contra1");
		Engine.Frame();
		uiGameScript l_ui = Object.FindObjectOfType<uiGameScript>();
		// Four lives show all three medals, one for each life beyond the current one.
		Assert.Equal(new[] { true, true, true }, Array.ConvertAll(l_ui.m_medals, m => m.enabled));

		l_save.m_currentLiveCount = 2;
		Engine.Frame();
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(l_ui.m_medals, m => m.enabled));

		l_save.m_currentLiveCount = 0;
		Engine.Frame();
		// At 0 lives the first medal still shows, as it does at 2 lives.
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(l_ui.m_medals, m => m.enabled));
	}

	[Fact]
	public void GameOverHidesTheUiContinueRestartsTheStageAndEndGoesToTheMenu()
	{
		saveDataObject l_save = NewGame();
		l_save.m_currentLevelNumber = 1;
		// With 0 lives at level 1, the continue scene runs as a game over.
		l_save.m_currentLiveCount = 0;
		Engine.LoadScene("textareaContinue");
		Scenes.GameUi();
		uiGameScript l_ui = Object.FindObjectOfType<uiGameScript>();
		Engine.Run(2);
		Assert.False(l_ui.gameObject.activeSelf);
		Assert.True(GameObject.Find("Continue").activeSelf);

		Press("Continue");
		// Continuing reloads "contra1", takes one continue, 4 to 3, and restores 4 lives.
		Assert.Equal(("contra1", 3, 4), (Engine.sceneName, l_save.m_currentContinueCount, l_save.m_currentLiveCount));

		Engine.LoadScene("textareaContinue");
		Engine.Frame();
		Press("End");
		Assert.Equal("mainMenu", Engine.sceneName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ContinueHidesWithoutSaveDataOrWithNoContinuesLeft()
	{
		Engine.LoadScene("textareaContinue");
		Engine.Run(2);
		// Without a save object, and then with no continues left, the Continue button is hidden.
		Assert.False(Object.FindObjectOfType<continueCanvasScript>().m_continue.gameObject.activeSelf);

		NewGame().m_currentContinueCount = 0;
		Engine.LoadScene("textareaContinue");
		Engine.Run(2);
		Assert.False(Object.FindObjectOfType<continueCanvasScript>().m_continue.gameObject.activeSelf);
	}

	[Fact]
	public void AdMobInitialisesShowsALoadedInterstitialAndLoadsTheNext()
	{
		Engine.LoadScene("mainMenu");
		string l_log = Logged(() =>
		{
			Engine.Frame();
			AdMob l_adMob = Object.FindObjectOfType<AdMob>();
			l_adMob.Show();
			l_adMob.Show();
		});
		// The first Show call initialises the ads once, and each call shows an interstitial, two
		// in all.
		Assert.Equal((1, 2), (Count(l_log, "ads initialised"), Count(l_log, "interstitial shown")));
	}

	[Fact]
	public void OneAdMobSurvivesLoadsAndTheGameOverCanvasShowsTheInterstitialOnce()
	{
		Engine.LoadScene("mainMenu");
		Engine.Frame();
		AdMob l_adMob = Object.FindObjectOfType<AdMob>();
		Engine.LoadScene("mainMenu");
		Engine.Run(2);
		// After the menu reloads, the first ad object is still the only one.
		Assert.Same(l_adMob, Assert.Single(Object.FindObjectsOfType<AdMob>()));

		Engine.LoadScene("textareaContinue");
		// Loading the continue scene shows exactly one interstitial over five frames.
		Assert.Equal(1, Count(Logged(() => Engine.Run(5)), "interstitial shown"));
	}
}
