/*
 * Drives stage scenes frame by frame to check that shots damage only enemies and boxes in view,
 * that death effects move and then expire, and that the camera follows the player inside fixed
 * bounds. Each test loads the main menu for one frame before the stage so the kept save object is
 * set, then holds keys or moves objects and steps frames. Existence checks rely on a
 * UnityEngine.Object converting to false once it has been destroyed.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HitAndCameraTests : GameTest
{
	/// <summary>A scene started from the main menu, so the save object holds lives 4 and weapon 10.</summary>
	static void StartFromTheMenu(string scene)
	{
		// The frame after each load lets the new scene's objects run once before the caller goes
		// on.
		Engine.LoadScene("mainMenu");
		Engine.Frame();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	static Vector3 Position(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void ShotsHurtASeenEnemyOnceEachKillItOnTheSecondAndItsDeathEffectFliesOffAndGoesAfterItsTime()
	{
		StartFromTheMenu("contra1");
		// Moving the player to x 9 at the ground height of 0.05 puts the soldier within reach of a
		// ducking shot.
		Object.FindObjectOfType<PlayerController>().transform.position = new Vector3(9, 0.05f, 0);
		GameObject l_soldier = GameObject.Find("Soldier");
		Hold(1, KeyCode.DownArrow, KeyCode.X);
		Engine.Run(40);
		// After the first volley the soldier must still exist, so one volley alone does not kill
		// it.
		Assert.True(l_soldier);
		Hold(1, KeyCode.DownArrow, KeyCode.X);
		// The loop stops in the frame the soldier is destroyed, with a cap of 40 frames, so the
		// death effect is looked up in the frame it appears.
		for (int i = 0; i < 40 && l_soldier; i++) Engine.Frame();
		Assert.False(l_soldier);
		GameObject l_effect = GameObject.Find("SoldierDeath(Clone)");
		Engine.Run(58);
		// After 58 frames the effect has travelled past x 17, and four frames later it must be
		// gone.
		Assert.True(l_effect.transform.position.x > 17);
		Engine.Run(4);
		Assert.False(l_effect);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HitsCountOnlyOnASeenEnemyAndAnOpenHoardBoxWhichThenDropsItsPowerUp()
	{
		StartFromTheMenu("contra1");
		EnemyManager l_soldier = GameObject.Find("Soldier").GetComponent<EnemyManager>();
		// These two direct hits land before the soldier has been seen, and the soldier still
		// exists afterwards, so hits on an unseen enemy are not counted.
		l_soldier.TakeDamage();
		l_soldier.TakeDamage();
		// The box is built by hand: tag "Box", a 1 by 1 trigger box, an animator, and a power-up
		// prefab of type 1 with its own rigidbody so that it can be thrown.
		GameObject l_box = Scenes.Sprite(Scenes.Obj("HoardBox", 2, 4.5f));
		l_box.tag = "Box";
		Scenes.Box(l_box, 1, 1, true);
		l_box.AddComponent<Animator>();
		EnemyHoardBox l_hoardBox = l_box.AddComponent<EnemyHoardBox>();
		l_hoardBox.m_powerUp = Scenes.Sprite(Engine.Prefab(new GameObject("BoxPowerUp")));
		l_hoardBox.m_powerUp.AddComponent<Rigidbody2D>();
		Scenes.Box(l_hoardBox.m_powerUp, 0.6f, 0.6f, true);
		l_hoardBox.m_powerUp.AddComponent<PowerUp>().type = 1;
		Engine.Run(30);
		Hold(1, KeyCode.UpArrow, KeyCode.X);
		Engine.Run(20);
		// The first upward volley, fired after 30 frames, leaves no projectile behind and destroys
		// neither the soldier nor the box.
		Assert.Empty(Object.FindObjectsOfType<Projecttile>());
		Assert.True(l_soldier && l_box);
		// After 70 more frames the box is open, so the second volley destroys it and its power-up
		// is thrown up faster than 5 units per second.
		Engine.Run(70);
		Hold(1, KeyCode.UpArrow, KeyCode.X);
		Engine.Run(20);
		Assert.False(l_box);
		Assert.True(GameObject.Find("BoxPowerUp(Clone)").GetComponent<Rigidbody2D>().velocity.y > 5);
		Engine.Run(160);
		// Weapon type 1 in the save object shows that the dropped power-up was collected within
		// 160 frames.
		Assert.Equal(1, Object.FindObjectOfType<saveDataObject>().m_currentWeaponType);
	}

	[Fact]
	public void BackViewShotsKillAnEnemyWhoseDeathEffectRises()
	{
		StartFromTheMenu("contra2");
		EnemyManager l_enemy = Scenes.Enemy("Runner", 0, 4, 1);
		l_enemy.deathEffect = Scenes.EffectPrefab<EnemyBackDeathEffect>("RunnerDeath");
		// With a height of 4, the death effect must finish above y 4.5 within 30 frames of the
		// shot.
		l_enemy.deathEffect.GetComponent<EnemyBackDeathEffect>().height = 4;
		Engine.Frame();
		Hold(1, KeyCode.X);
		Engine.Run(30);
		Assert.False(l_enemy);
		Assert.True(Position("RunnerDeath(Clone)").y > 4.5f);
	}

	[Fact]
	public void TheCameraFollowsThePlayerForwardOnlyInsideItsViewportRatioWithItsBordersFollowing()
	{
		StartFromTheMenu("contra1");
		Camera l_camera = Object.FindObjectOfType<Camera>();
		// Each stage sets its own aspect ratio, 1.2 here and about 1.314 for "contra2".
		Assert.Equal(1.2f, l_camera.aspect, 3);
		Hold(12, KeyCode.RightArrow);
		// Twelve frames at 5 units per second only take the player from x 2 to x 3, so the camera
		// stays at its start, x 6.
		Assert.Equal(6, l_camera.transform.position.x);
		Hold(60, KeyCode.RightArrow);
		Engine.Frame();
		Assert.Equal(8, l_camera.transform.position.x, 3);
		// The borders sit 6 units either side of the camera, at 2 and 14 when the camera is at 8.
		Assert.Equal(2, Position("LeftBorder").x, 3);
		Assert.Equal(14, Position("RightBorder").x, 3);
		Hold(24, KeyCode.LeftArrow);
		// Walking back left for 24 frames leaves the camera at 8, so it only follows forward.
		Assert.Equal(8, l_camera.transform.position.x, 3);
		Object.FindObjectOfType<PlayerController>().transform.position = new Vector3(64, 0.05f, 0);
		Engine.Frame();
		// Teleported to x 64, the player is beyond the camera bounds, and the camera stops at x
		// 60.
		Assert.Equal(60, l_camera.transform.position.x, 3);
		StartFromTheMenu("contra2");
		Assert.Equal(1.314f, Object.FindObjectOfType<Camera>().aspect, 3);
	}

	[Fact]
	public void TheCameraPansToTheEndOfItsBoundsWhereTheVisionMarkerBecomesSeen()
	{
		StartFromTheMenu("contra1");
		CameraController l_camera = Object.FindObjectOfType<CameraController>();
		maxCameraVisionLevel3 l_marker = Scenes.Sprite(Scenes.Obj("VisionPoint", 65, 2)).AddComponent<maxCameraVisionLevel3>();
		Engine.Frame();
		Assert.False(l_marker.GetVisible());
		// MoveMaxPositionX keeps returning true while the camera is still panning, and the
		// 600-frame cap stops the loop if it never does.
		for (int i = 0; i < 600 && l_camera.MoveMaxPositionX(); i++) Engine.Frame();
		Assert.False(l_camera.MoveMaxPositionX());
		Engine.Frame();
		// The pan ends just short of or at x 60, and the left border follows at camera x minus 6.
		Assert.InRange(l_camera.transform.position.x, 59.9f, 60);
		Assert.Equal(l_camera.transform.position.x - 6, Position("LeftBorder").x, 3);
		Assert.True(l_marker.GetVisible());
	}
}
