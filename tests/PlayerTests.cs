/*
 * Runs the player through "contra1" and checks walking, jumping, one-way platforms, touch input,
 * aiming, weapon shot limits, the laser's parts, deaths and respawns. Fire is the shared step: it
 * clears old shots, waits out the shot delay, puts decoy shots out of sight to fill the weapon's
 * shot count, fires once and returns the shots in view. Movement numbers follow from a walking
 * speed of 5 units per second at 60 frames per second, so 12 frames move the player 1 unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests : GameTest
{
	/// <summary>"contra1" started from the main menu, so the save object holds lives 4 and weapon 10.</summary>
	static PlayerController Contra1()
	{
		Engine.LoadScene("mainMenu");
		Engine.Frame();
		Engine.LoadScene("contra1");
		Engine.Frame();
		return Object.FindObjectOfType<PlayerController>();
	}

	static saveDataObject Save => Object.FindObjectOfType<saveDataObject>();

	/// <summary>
	/// Decoy shots are placed at y 100, so the y below 50 filter leaves only the shots that were
	/// really fired.
	/// </summary>
	static Rigidbody2D[] Shots() => Object.FindObjectsOfType<Projecttile>().Select(s => s.GetComponent<Rigidbody2D>()).Where(s => s.transform.position.y < 50).ToArray();

	/// <summary>
	/// Velocities are rounded, so a diagonal shot at speed 10 reads as (7, 7), since 10 / sqrt 2 is
	/// about 7.07.
	/// </summary>
	static (int, int) Heading(Rigidbody2D shot) => ((int)Math.Round(shot.velocity.x), (int)Math.Round(shot.velocity.y));

	/// <summary>
	/// The angle is atan2 of the velocity in degrees, rounded, so (10, 0) is 0 and (0, 10) is 90.
	/// </summary>
	static double Angle(Rigidbody2D shot) => Math.Round(Math.Atan2(shot.velocity.y, shot.velocity.x) * 180 / Math.PI);

	/// <summary>
	/// Clears the shots, waits out the shot delay, puts that many other shots out of sight, fires
	/// once holding the keys and returns the new shots once they fly.
	/// </summary>
	static Rigidbody2D[] Fire(int otherShots, params KeyCode[] keys)
	{
		// Destroy takes effect at the end of the frame, and the 12-frame wait that follows covers
		// both that and the shot delay.
		foreach (Projecttile l_shot in Object.FindObjectsOfType<Projecttile>()) Object.Destroy(l_shot.gameObject);
		Engine.Run(12);
		PlayerController l_player = Object.FindObjectOfType<PlayerController>();
		for (int i = 0; i < otherShots; i++) Object.Instantiate(l_player.basicProjectile, new Vector3(0, 100, 0), Quaternion.identity);
		// X is held for one frame only, and the aim keys alone for two more, so the returned shots
		// have left the gun with the aim still held.
		Hold(1, keys.Append(KeyCode.X).ToArray());
		Hold(2, keys);
		return Shots();
	}

	[Fact]
	public void WalkingAndJumpingLandThePlayerBackOnTheGroundAndItFiresTheWayItFaces()
	{
		PlayerController l_player = Contra1();
		Hold(20, KeyCode.RightArrow);
		// 20 frames at 5 units per second from x 2 put the player at 2 + 100 / 60, about 3.667.
		Assert.Equal(2 + 20 * 5 / 60f, l_player.transform.position.x, 3);
		Hold(1, KeyCode.Z);
		Engine.Run(17);
		Assert.True(l_player.transform.position.y > 2.3f);
		Engine.Run(30);
		Assert.Equal(0.05f, l_player.transform.position.y, 1);
		Hold(6, KeyCode.LeftArrow);
		Assert.Equal(-1, l_player.transform.localScale.x);
		// After turning left the player's x scale is -1, and its shot flies at (-10, 0).
		Assert.Equal((-10, 0), Heading(Assert.Single(Fire(0))));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachAimFiresFromItsShootPointAlongItsDirectionAndFacingLeftMirrorsIt()
	{
		PlayerController l_player = Contra1();
		Assert.Equal((10, 0), Heading(Assert.Single(Fire(0))));
		Assert.Equal((0, 10), Heading(Assert.Single(Fire(0, KeyCode.UpArrow))));
		Assert.Equal((7, 7), Heading(Assert.Single(Fire(0, KeyCode.UpArrow, KeyCode.RightArrow))));
		Assert.Equal((7, -7), Heading(Assert.Single(Fire(0, KeyCode.DownArrow, KeyCode.RightArrow))));
		Rigidbody2D l_duckingShot = Assert.Single(Fire(0, KeyCode.DownArrow));
		Assert.Equal((10, 0), Heading(l_duckingShot));
		// A ducking shot flies level but starts at the height of the fifth shoot point.
		Assert.Equal(l_player.shootPoints[4].position.y, l_duckingShot.transform.position.y, 3);
		Hold(1, KeyCode.Z);
		// Fire waits 12 frames, which still falls inside the jump, so holding down in the air
		// fires straight down.
		Assert.Equal((0, -10), Heading(Assert.Single(Fire(0, KeyCode.DownArrow))));
		Assert.Equal((-7, 7), Heading(Assert.Single(Fire(0, KeyCode.UpArrow, KeyCode.LeftArrow))));
	}

	[Fact]
	public void ThePlayerJumpsUpThroughAOneWayPlatformStandsDucksAndJumpsOnItAndDropsThroughWithDownAndJump()
	{
		PlayerController l_player = Contra1();
		// 80 frames take the player to about x 8.67, under the platform, so the jump rises through
		// it and lands on top at y 2.4 to 2.55.
		Hold(80, KeyCode.RightArrow);
		Hold(1, KeyCode.Z);
		Engine.Run(60);
		Assert.InRange(l_player.transform.position.y, 2.4f, 2.55f);
		Hold(10, KeyCode.DownArrow);
		// Holding down alone ducks on the platform without falling, and a plain jump lands back on
		// it. Only down with jump drops to the ground at 0.05.
		Assert.InRange(l_player.transform.position.y, 2.4f, 2.55f);
		Hold(1, KeyCode.Z);
		Engine.Run(60);
		Assert.InRange(l_player.transform.position.y, 2.4f, 2.55f);
		Hold(1, KeyCode.DownArrow, KeyCode.Z);
		Engine.Run(60);
		Assert.Equal(0.05f, l_player.transform.position.y, 1);
	}

	[Fact]
	public void TheTouchControlsWalkAimFireAndJumpLikeTheKeys()
	{
		PlayerController l_player = Contra1();
		CnInputManager.SetAxis("Horizontal", -1);
		Engine.Run(6);
		// Six frames at full left input cover 0.5 units, from 2 to 1.5, and turn the player to
		// face left.
		Assert.Equal(1.5f, l_player.transform.position.x, 3);
		Assert.Equal(-1, l_player.transform.localScale.x);
		CnInputManager.SetAxis("Horizontal", 0);
		CnInputManager.SetAxis("Vertical", 1);
		CnInputManager.SetButton("Submit", true);
		Engine.Run(3);
		Assert.Equal((0, 10), Heading(Assert.Single(Shots())));
		CnInputManager.SetButton("Jump", true);
		Engine.Run(10);
		Assert.True(l_player.transform.position.y > 1.5f);
	}

	[Fact]
	public void AnEnemyKillsThePlayerWhichRespawnsAtTheLeftmostUsablePointAfterTheDelayBlinkingAndUntouchable()
	{
		PlayerController l_player = Contra1();
		SpriteRenderer l_sprite = l_player.GetComponent<SpriteRenderer>();
		// The point at 15 counts only while its sensor is in view.
		respawnSensore l_sensor = Scenes.Sprite(Scenes.Obj("Sensor", 15, 30)).AddComponent<respawnSensore>();
		// The respawn point at x 15 is tied to the sensor at y 30, which is out of view, so that
		// point is not usable yet.
		Object.FindObjectsOfType<respawnPlayer>().First(p => p.transform.position.x == 15).m_respawnSensore = l_sensor.gameObject;
		// Walking right into the enemy kills the player, which hides the sprite, and the loop
		// stops there or after 200 frames.
		for (int i = 0; i < 200 && l_sprite.enabled; i++) Hold(1, KeyCode.RightArrow);
		Assert.Equal(3, Save.m_currentLiveCount);
		Assert.NotNull(GameObject.Find("PlayerDeath(Clone)"));
		Vector3 l_deathPlace = l_player.transform.position;
		Engine.Run(148);
		// The player stays where it died for 148 frames and has respawned at x 11 by frame 152.
		Assert.Equal(l_deathPlace, l_player.transform.position);
		Engine.Run(4);
		Assert.Equal(11, l_player.transform.position.x);
		bool l_shown = l_sprite.enabled;
		Engine.Frame();
		// The sprite toggles from one frame to the next, which makes it blink.
		Assert.NotEqual(l_shown, l_sprite.enabled);
		Hold(60, KeyCode.RightArrow);
		// Walking right for 60 more frames costs no life, so the respawned player cannot be
		// touched. After 60 further frames the sprite stays on, and walking left for 30 frames
		// costs a life.
		Assert.Equal(3, Save.m_currentLiveCount);
		Engine.Run(60);
		Assert.True(l_sprite.enabled);
		Hold(30, KeyCode.LeftArrow);
		Assert.Equal(2, Save.m_currentLiveCount);

		// Its sensor in view now, the point at 15 is the leftmost usable one.
		l_sensor.transform.position = new Vector3(15, 1, 0);
		Engine.Run(160);
		Assert.Equal(15, l_player.transform.position.x);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FallingBelowTheFallLineOnTheLastLifeRemovesTheEnemiesAndLoadsTheContinueScreen()
	{
		PlayerController l_player = Contra1();
		Save.m_currentLiveCount = 1;
		GameObject l_soldier = GameObject.Find("Soldier");
		// Kept across loads, so only the game over's own removal takes it away.
		Object.DontDestroyOnLoad(l_soldier);
		l_player.transform.position = new Vector3(18, 0.05f, 0);
		Hold(40, KeyCode.RightArrow);
		Assert.Equal("contra1", Engine.sceneName);
		Engine.Run(40);
		// On the last life, a fall from x 18 loads the continue screen only after the 40 extra
		// frames, not during the walk.
		Assert.Equal("textareaContinue", Engine.sceneName);
		Assert.False(l_soldier);
	}

	[Fact]
	public void UnderExternalManagementTheMoveCallsDriveThePlayerAndTheKeysAreIgnored()
	{
		PlayerController l_player = Contra1();
		l_player.ExternalManagementOn();
		l_player.ExternalMoveRight();
		Hold(12, KeyCode.LeftArrow, KeyCode.X);
		// ExternalMoveRight moves the player 1 unit in 12 frames, from 2 to 3, while the held left
		// and fire keys do nothing.
		Assert.Equal(3, l_player.transform.position.x, 3);
		Assert.Empty(Shots());
		l_player.ExternalMoveStop();
		l_player.ExternalMoveJump();
		Engine.Run(20);
		Assert.True(l_player.transform.position.y > 2.3f);
		Engine.Run(60);
		// After ExternalMoveStop and a jump, the player lands back on the ground at the same x 3.
		Assert.Equal(3, l_player.transform.position.x, 3);
		Assert.Equal(0.05f, l_player.transform.position.y, 1);
	}

	[Fact]
	public void APowerUpChangesTheWeaponWhichTheSaveKeepsAcrossALoadUntilDeathResetsItToBasic()
	{
		Contra1();
		Hold(30, KeyCode.RightArrow);
		// The power-up within 30 frames' walk sets weapon 3, and the save keeps it across the
		// reload.
		Assert.Equal(3, Save.m_currentWeaponType);
		Engine.LoadScene("contra1");
		Engine.Frame();
		// Weapon 3 fires five shots at -30, -15, 0, 15 and 30 degrees.
		Assert.Equal(new double[] { -30, -15, 0, 15, 30 }, Fire(0).Select(Angle).OrderBy(a => a));
		Scenes.Enemy("Ambush", 2, 0.6f, 2);
		Engine.Run(160);
		// The ambush kills the player within 160 frames, which resets the weapon to 10 and brings
		// back a single shot.
		Assert.Equal(10, Save.m_currentWeaponType);
		Assert.Single(Fire(0));
	}

	[Fact]
	public void EachWeaponFiresOnlyBelowItsShotLimitAndTheLaserFiresItsBeam()
	{
		PlayerController l_player = Contra1();
		Assert.Single(Fire(3));
		// The basic weapon still fires with 3 other shots out but not with 4, so its limit is 4.
		// Weapon 2 shares it, weapon 3 fires with 9 but not 10, and weapon 1 fires with 10.
		Assert.Empty(Fire(4));
		l_player.ChangeWeapon(2);
		Assert.Empty(Fire(4));
		l_player.ChangeWeapon(3);
		Assert.Single(Fire(9));
		Assert.Empty(Fire(10));
		l_player.ChangeWeapon(1);
		Assert.Single(Fire(10));
		l_player.ChangeWeapon(4);
		Rigidbody2D l_beam = Assert.Single(Fire(10));
		Assert.Equal(("Beam(Clone)", (16, 0)), (l_beam.gameObject.name, Heading(l_beam)));

		// The beam's other two parts leave the shell's pose one delay (6 frames) apart, then the shell goes.
		List<int> l_partFrames = new List<int>();
		HashSet<Rigidbody2D> l_parts = new HashSet<Rigidbody2D> { l_beam };
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			// HashSet.Add is true only for a part not seen before, so each part's frame is
			// recorded once, when it first appears.
			foreach (Rigidbody2D l_part in Shots().Where(l_parts.Add)) l_partFrames.Add(i);
		}
		// The beam's other two parts appear at frames 3 and 9, six frames apart, and all three fly
		// at (16, 0).
		Assert.Equal(new[] { 3, 9 }, l_partFrames);
		Assert.All(l_parts, p => Assert.Equal((16, 0), Heading(p)));
		Assert.Null(GameObject.Find("ShellL(Clone)"));
	}
}
