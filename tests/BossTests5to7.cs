/*
 * Drives the fifth, sixth and seventh boss fights and their parts frame by frame and asserts what
 * each one does. The scene builders place a boss, its wake trigger, its exit and its helpers in a
 * camera range of 0..24, then return the scripts the tests act on. The fight tests walk the player
 * in and let the trigger wake the boss. They then fire with X until the boss is destroyed and
 * check the walk out to "textarea". The other tests wake a boss directly and log animator flags,
 * positions and new shots into strings, which are compared with expected timelines. Hits landed
 * before waking show that they are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests5to7 : GameTest
{
	static bool RunUntil(Func<bool> done, int frames)
	{
		// Checks the condition before each frame, so no frame runs if it already holds. The final
		// call means a condition met on the last allowed frame still counts as success.
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
		return done();
	}

	/// <summary>Music and fall line, a camera over 0..24 (it sees 12 wide), ground, the player.</summary>
	static PlayerController Stage(float cameraX, float playerX)
	{
		Scenes.Level();
		Scenes.SideCamera(cameraX, 0, 24);
		// The ground runs from x -2 to 26, so walks to any exit in the camera range stay on solid
		// footing.
		Scenes.Block("Ground", -2, 26, 0, 2, Scenes.Solid);
		return Scenes.SidePlayer(playerX, 0.05f);
	}

	static GameObject Animated(GameObject target)
	{
		// The scripts under test read and set animator parameters, so each animated object gets an
		// Animator. The same object is returned so calls can be chained.
		target.AddComponent<Animator>();
		return target;
	}

	/// <summary>Boss 5 at x 9 (its places 9 and 10) and the tank at 13 (its stop at 11), both woken at x 4; the exit at 9.</summary>
	static (boss5, boss5tank) Boss5Scene()
	{
		// The player starts at x 2, left of both wake triggers at x 4, so the fight test can check
		// that the boss is still dormant before walking across.
		Stage(6, 2);
		GameObject l_body = Animated(Scenes.Obj("Boss5", 9, 1.5f));
		l_body.tag = "Enemy";
		Scenes.Box(l_body, 2, 2, true);
		boss5 l_boss = l_body.AddComponent<boss5>();
		l_boss.m_positions = new[] { Scenes.Obj("Place0", 9, 1.5f).transform, Scenes.Obj("Place1", 10, 1.5f).transform };
		Transform l_right = Scenes.Obj("CheckRight", 11.5f, 2).transform;
		// Three of the four check points share the right-hand transform at 11.5; only the last
		// lies left, at x 1.
		l_boss.m_checkPoints = new[] { l_right, l_right, l_right, Scenes.Obj("CheckLeft", 1, 2).transform };
		l_boss.m_leftGatewayPosition = Scenes.Obj("GateLeft", 7, 4).transform;
		l_boss.m_rightGatewayPosition = Scenes.Obj("GateRight", 11, 4).transform;
		l_boss.m_ufoProjectile = Animated(Scenes.ShotPrefab<ufo5projectile>("Ufo", 0));
		l_boss.m_projectile = Scenes.ShotPrefab<ProjectileEnemy>("BossShot", 0);
		l_boss.m_shotPoint = l_body.transform;
		boss5Activate l_wake = Scenes.Obj("Boss5Wake", 4, 0).AddComponent<boss5Activate>();
		// The trigger's tank field gets the boss body here; the tank has its own trigger further
		// down.
		l_wake.m_bossTank = l_body;
		// With this set, the fight test expects the camera not to be following once the boss
		// wakes.
		l_wake.m_nCameraFolow = true;
		l_wake.m_playerExternalDist = Scenes.Obj("Exit", 9, 0).transform;

		// The gun is a child at x 12, so it rides with the tank. The stop at 11 is where the
		// tank's collider left edge must halt.
		GameObject l_tankBody = Animated(Scenes.Sprite(Scenes.Obj("Tank", 13, 0.3f), 2, 0.5f));
		Scenes.Box(l_tankBody, 2, 0.5f, true);
		// Zero gravity keeps the tank level, so its x velocity alone shows whether it is driving.
		l_tankBody.AddComponent<Rigidbody2D>().gravityScale = 0;
		boss5tank l_tank = l_tankBody.AddComponent<boss5tank>();
		l_tank.m_gunTank = Animated(Scenes.Obj("TankGun", 12, 0.5f, l_tankBody.transform));
		l_tank.m_shootPoint = l_tank.m_gunTank.transform;
		l_tank.m_activateStopPoint = Scenes.Obj("TankStop", 11, 0).transform;
		l_tank.m_projectTile = Scenes.ShotPrefab<ProjectileEnemy>("TankShot", 0);
		Scenes.Obj("TankWake", 4, 0).AddComponent<boss5TankActivate>().m_bossTank = l_tankBody;
		return (l_boss, l_tank);
	}

	/// <summary>
	/// Unity names instantiated copies with a "(Clone)" suffix. This counts fired tank shots only,
	/// not the prefab and not the boss's own ProjectileEnemy shots.
	/// </summary>
	static int TankShots() => Object.FindObjectsOfType<ProjectileEnemy>().Count(s => s.name == "TankShot(Clone)");

	/// <summary>Boss 6 at x 20.5 patrolling 14..20, woken at x 17; the door and the shutter at 22 hold the exit at 23.</summary>
	static boss6 Boss6Scene(float cameraX, float playerX)
	{
		Stage(cameraX, playerX);
		GameObject l_body = Animated(Scenes.Obj("Boss6", 20.5f, 1));
		l_body.tag = "Enemy";
		Scenes.Box(l_body, 2, 2);
		l_body.AddComponent<Rigidbody2D>();
		boss6 l_boss = l_body.AddComponent<boss6>();
		// A layer mask with only the Solid bit set, the layer of the ground and the shutter.
		l_boss.ground = 1 << Scenes.Solid;
		// The sensor is a child just below the body's feet, so it follows the body through jumps.
		l_boss.m_groundSensor = Scenes.Obj("GroundSensor", 20.5f, -0.05f, l_body.transform).transform;
		l_boss.m_minPointX = Scenes.Obj("Min", 14, 0).transform;
		l_boss.m_maxPointX = Scenes.Obj("Max", 20, 0).transform;
		l_boss.m_jumpHeight = 4;
		l_boss.m_projectile = Scenes.ShotPrefab<boss6projectile>("Boss6Shot", 3);
		l_boss.m_shotPoint = Scenes.Obj("Boss6ShotPoint", 19.5f, 1.5f, l_body.transform);
		// The door starts drawn at order 300. After the boss dies the fight test expects order 0
		// and a disabled shutter collider.
		l_boss.m_door = Scenes.Sprite(Scenes.Obj("Door", 23, 1.5f));
		l_boss.m_door.GetComponent<SpriteRenderer>().sortingOrder = 300;
		l_boss.m_solidBlock = Scenes.Block("Shutter", 22, 22.5f, 4, 4, Scenes.Solid);
		boss6create l_create = Scenes.Obj("Boss6Create", 17, 0).AddComponent<boss6create>();
		// The activation point and the camera point are both the trigger itself, at x 17.
		l_create.m_pointActivation = l_create.m_cameraPoint = l_create.transform;
		l_create.m_boss6 = l_body;
		l_create.m_playerExternalDist = Scenes.Obj("Exit", 23, 0).transform;
		return l_boss;
	}

	/// <summary>Boss 7 at x 22 with two cannons above it (the second 0.3 s later), woken at x 17; the exit at 22.</summary>
	static (boss7, boss7cannon[]) Boss7Scene()
	{
		Stage(15, 15);
		GameObject l_shot = Scenes.ShotPrefab<ProjectileEnemy>("CannonShot", 0);
		boss7cannon[] l_cannons = new boss7cannon[2];
		for (int i = 0; i < 2; i++)
		{
			// The cannons stand at x 21, one at y 4 and one at y 5.5, and share one shot prefab.
			GameObject l_cannon = Animated(Scenes.Obj("Cannon" + i, 21, 4 + 1.5f * i));
			l_cannon.tag = "Enemy";
			Scenes.Box(l_cannon, 1, 1, true);
			l_cannons[i] = l_cannon.AddComponent<boss7cannon>();
			l_cannons[i].m_projectile = l_shot;
			l_cannons[i].m_startDelay = 0.3f * i;
		}
		GameObject l_body = Scenes.Obj("Boss7", 22, 1.5f);
		l_body.tag = "Enemy";
		Scenes.Box(l_body, 1, 3, true);
		boss7 l_boss = l_body.AddComponent<boss7>();
		boss7create l_create = Scenes.Obj("Boss7Create", 17, 0).AddComponent<boss7create>();
		l_create.m_pointActivation = l_create.m_cameraPoint = l_create.transform;
		l_create.m_playerExternalDist = Scenes.Obj("Exit", 22, 0).transform;
		l_create.m_boss7 = l_body;
		// The trigger and the boss hold the same cannon objects; the fight test expects both
		// cannons destroyed once the boss is.
		l_create.m_cannon1 = l_boss.m_cannon1 = l_cannons[0].gameObject;
		l_create.m_cannon2 = l_boss.m_cannon2 = l_cannons[1].gameObject;
		return (l_boss, l_cannons);
	}

	static void ShootDown(Object boss)
	{
		Input.SetKeys(KeyCode.X);
		// Holding X fires the player's gun. Comparing the Unity object with null turns true once
		// it is destroyed, within at most 900 frames.
		Assert.True(RunUntil(() => boss == null, 900));
		// The keys are released so that later steps do not keep firing.
		Input.SetKeys();
	}

	/// <summary>Hits one short of the given count, checks the target lives, then that the last hit kills it.</summary>
	static void DiesOnHit(int hits, Action hit, Object target)
	{
		for (int i = 1; i < hits; i++) hit();
		// A frame passes before each check because destruction takes effect at the end of the
		// frame. With hits 21, twenty hits leave the target alive and the twenty-first removes it.
		Engine.Frame();
		Assert.True(target != null);
		hit();
		Engine.Frame();
		Assert.True(target == null);
	}

	/// <summary>Checks that the player is walked to the exit and then "textarea" loads.</summary>
	static void WalkedOut(PlayerController player, float exitX)
	{
		// The player must reach the exit x within 200 frames, and the scene name must then become
		// "textarea" within 120 more.
		Assert.True(RunUntil(() => player.transform.position.x >= exitX, 200));
		Assert.True(RunUntil(() => Engine.sceneName == "textarea", 120));
	}

	[Fact]
	public void Boss5FightWakesAtItsPointCyclesSendsUfoShotsWithTheTankAndWalksThePlayerOutAfterItsDeath()
	{
		(boss5 l_boss, _) = Boss5Scene();
		PlayerController l_player = Object.FindObjectOfType<PlayerController>();
		// Twenty frames leave the player short of the trigger at x 4, so the boss animator is
		// still off; ten more frames carry him past it.
		Hold(20, KeyCode.RightArrow);
		Assert.False(l_boss.GetComponent<Animator>().enabled);
		Hold(10, KeyCode.RightArrow);
		Assert.True(l_boss.GetComponent<Animator>().enabled);
		Assert.False(Object.FindObjectOfType<CameraController>().isFollowing);

		// Waits up to 400 frames for the first ufo shot; by then the tank must have fired as well.
		Assert.True(RunUntil(() => Object.FindObjectOfType<ufo5projectile>() != null, 400));
		Assert.True(TankShots() > 0);
		ShootDown(l_boss);
		WalkedOut(l_player, 9);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void Boss6FightPansTheCameraJumpsShootsAndItsDeathOpensTheDoorForTheWalkOut()
	{
		// The player starts at 16.5, half a unit short of the trigger at 17, so eight frames of
		// walking wake the boss.
		boss6 l_boss = Boss6Scene(15, 16.5f);
		PlayerController l_player = Object.FindObjectOfType<PlayerController>();
		Hold(8, KeyCode.RightArrow);
		float l_top = 0;
		// The assignment inside the condition keeps the highest y seen. The wait ends only once
		// the boss has risen above 0 and a shot exists; the peak must then exceed 1.5.
		Assert.True(RunUntil(() => (l_top = Math.Max(l_top, l_boss.transform.position.y)) > 0 && Object.FindObjectOfType<boss6projectile>() != null, 700));
		Assert.InRange(Object.FindObjectOfType<CameraController>().transform.position.x, 17.9f, 18);
		Assert.True(l_top > 1.5f);

		ShootDown(l_boss);
		// After the boss dies, the door's order drops to 0 and the shutter collider is off, and
		// the walk to x 23 must then succeed.
		Assert.Equal((0, false), (l_boss.m_door.GetComponent<SpriteRenderer>().sortingOrder, l_boss.m_solidBlock.GetComponent<BoxCollider2D>().enabled));
		WalkedOut(l_player, 23);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void Boss7FightPansTheCameraOpensShootingCannonsAndTheBossDeathKillsThemAndWalksThePlayerOut()
	{
		(boss7 l_boss, boss7cannon[] l_cannons) = Boss7Scene();
		PlayerController l_player = Object.FindObjectOfType<PlayerController>();
		// Twenty-six frames take the player from x 15 past the trigger at 17.
		Hold(26, KeyCode.RightArrow);
		Assert.True(RunUntil(() => l_cannons[1].GetComponent<Animator>().GetInteger("status") == 1 && Object.FindObjectOfType<ProjectileEnemy>() != null, 400));
		Assert.InRange(Object.FindObjectOfType<CameraController>().transform.position.x, 17.9f, 18);

		ShootDown(l_boss);
		Assert.True(l_cannons[0] == null && l_cannons[1] == null);
		WalkedOut(l_player, 22);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void Boss5CyclesItsPhasesInOrderMovesWhileInvisibleSendsAlternatingUfosAndIgnoresHitsUntilAwake()
	{
		(boss5 l_boss, _) = Boss5Scene();
		// One frame lets the scripts start. Then thirty hits land while the boss is asleep, and it
		// must survive them.
		Engine.Frame();
		for (int i = 0; i < 30; i++) l_boss.TakeDamage();
		l_boss.Active();
		Animator l_animator = l_boss.GetComponent<Animator>();
		string[] l_phases = { "invisible", "uprise", "opening", "open", "closing" };
		string l_phase = "invisible", l_log = "";
		int l_frames = 0;
		HashSet<ufo5projectile> l_ufos = new HashSet<ufo5projectile>();
		// Stops after seven phase changes or 1500 frames.
		for (int i = 0; i < 1500 && l_log.Count(c => c == '|') < 7; i++)
		{
			Engine.Frame();
			l_frames++;
			// HashSet.Add returns true only for a ufo not seen before, so each new ufo is logged
			// once: R if it spawned right of x 9, otherwise L.
			foreach (ufo5projectile l_ufo in Object.FindObjectsOfType<ufo5projectile>().Where(l_ufos.Add)) l_log += l_ufo.transform.position.x > 9 ? "R" : "L";
			// The current phase is the first of the five animator flags that is true.
			string l_now = l_phases.First(l_animator.GetBool);
			if (l_now == l_phase) continue;
			// On a change, logs the phase just left with its length in seconds, the collider state
			// and x. For example, " invisible 1.2 False 9" means 72 frames hidden, collider off,
			// at x 9.
			l_log += $" {l_phase} {l_frames / 60f:0.0} {l_boss.GetComponent<BoxCollider2D>().enabled} {l_boss.transform.position.x}|";
			(l_phase, l_frames) = (l_now, 0);
		}
		// The cycle repeats invisible, uprise, opening, open, closing. Eight ufos alternate sides
		// during the 3.2 s open phase, the collider is off only while invisible, and the second
		// cycle starts at x 10.
		Assert.Equal(" invisible 1.2 False 9| uprise 1.2 True 9| opening 1.2 True 9|RLRLRLRL open 3.2 True 9| closing 1.0 True 9| invisible 1.2 False 10| uprise 1.2 True 10|", l_log);

		// Twenty-one hits after waking kill the boss, although the thirty before waking did not.
		DiesOnHit(21, l_boss.TakeDamage, l_boss);
	}

	[Fact]
	public void Boss5TankStopsAtItsPointFiresTwoBurstsOfThreeDrivesOnAndChangesColourWithHealth()
	{
		(_, boss5tank l_tank) = Boss5Scene();
		Engine.Frame();
		for (int i = 0; i < 30; i++) l_tank.TakeDamage();
		l_tank.Active();
		Rigidbody2D l_body = l_tank.GetComponent<Rigidbody2D>();
		Animator l_gun = l_tank.m_gunTank.GetComponent<Animator>();
		Assert.True(RunUntil(() => l_gun.GetBool("down"), 120));
		// The tank's collider left edge stops within 0.02 of the stop point at x 11.
		Assert.InRange(l_tank.GetComponent<BoxCollider2D>().bounds.min.x, 10.98f, 11);

		string l_log = "";
		int l_frames = 0, l_shots = 0;
		// Runs while the tank stands still, and logs in seconds each frame on which the tank-shot
		// count rises.
		while (l_body.velocity.x == 0 && l_frames < 600)
		{
			Engine.Frame();
			l_frames++;
			if (TankShots() > l_shots) l_log += $"{l_frames / 60f:0.0} ";
			l_shots = TankShots();
		}
		// Two bursts of three shots 0.3 s apart; the second burst starts 2.7 s after the first.
		Assert.Equal("1.8 2.1 2.4 4.5 4.8 5.1 ", l_log);
		// At 5.4 s the tank drives left at 0.7 with its gun raised again.
		Assert.Equal((5.4f, -0.7f, false), ((float)Math.Round(l_frames / 60f, 1), l_body.velocity.x, l_gun.GetBool("down")));

		Animator l_colour = l_tank.GetComponent<Animator>();
		string l_colours = "";
		// The cumulative hits are 0, 5, 6, 11 and 12, so the colour turns yellow on the sixth hit
		// and pink on the twelfth.
		foreach (int l_hits in new[] { 0, 5, 1, 5, 1 })
		{
			for (int i = 0; i < l_hits; i++) l_tank.TakeDamage();
			Engine.Frame();
			l_colours += new[] { "brown", "yellow", "pink" }.First(l_colour.GetBool) + " ";
		}
		Assert.Equal("brown brown yellow yellow pink ", l_colours);
		// Nine more hits, twenty-one in all, destroy the tank.
		DiesOnHit(9, l_tank.TakeDamage, l_tank);
	}

	[Fact]
	public void Boss6TurnsAtEachEdgeJumpsThriceShootsThriceTheWayItFacesThenWalksAcross()
	{
		// The player starts far away at x 2, so only the direct Initialise call starts the boss.
		boss6 l_boss = Boss6Scene(18, 2);
		Engine.Frame();
		for (int i = 0; i < 20; i++) l_boss.TakeDamage();
		l_boss.Initialise();
		Rigidbody2D l_body = l_boss.GetComponent<Rigidbody2D>();
		HashSet<boss6projectile> l_shots = new HashSet<boss6projectile>();
		string l_log = "";
		bool l_air = false;
		float l_facing = 1, l_walk = 0;
		for (int i = 0; i < 2400 && l_log.Length < 16; i++)
		{
			Engine.Frame();
			// Toggles on each crossing of y 1.3 but logs J only when rising, so each jump adds one
			// J.
			if (l_air != l_boss.transform.position.y > 1.3f && (l_air = !l_air)) l_log += "J";
			foreach (boss6projectile l_shot in Object.FindObjectsOfType<boss6projectile>().Where(l_shots.Add)) l_log += l_shot.GetComponent<Rigidbody2D>().velocity.x < 0 ? "L" : "R";
			// The sign of the x scale marks facing and starts at 1; each flip logs T.
			if (Math.Sign(l_boss.transform.localScale.x) != l_facing) (l_log, l_facing) = (l_log + "T", -l_facing);
			// Logs < or > only when the walking direction changes, ignoring frames at rest.
			if (l_body.velocity.x != 0 && Math.Sign(l_body.velocity.x) != l_walk) (l_log, l_walk) = (l_log + (l_body.velocity.x < 0 ? "<" : ">"), Math.Sign(l_body.velocity.x));
		}
		// Three jumps, three shots left, a walk left and a turn; then the same mirrored to the
		// right.
		Assert.Equal("JJJLLL<TJJJRRR>T", l_log);

		DiesOnHit(9, l_boss.TakeDamage, l_boss);
	}

	[Fact]
	public void Boss7CannonTakesHitsOnlyWhileOpenAndFiresOncePerOpening()
	{
		(_, boss7cannon[] l_cannons) = Boss7Scene();
		boss7cannon l_cannon = l_cannons[0];
		Animator l_animator = l_cannon.GetComponent<Animator>();
		void HitAfterStatus(int status, int hits, int frames)
		{
			Assert.True(RunUntil(() => l_animator.GetInteger("status") == status, frames));
			for (int i = 0; i < hits; i++) l_cannon.TakeDamage();
		}
		Engine.Frame();
		l_cannon.Initialise();
		// Twenty hits in each of statuses 0, 2 and 3 must not count. The eight hits in status 1
		// leave the cannon standing, and one more at the end destroys it.
		HitAfterStatus(0, 20, 1);
		HitAfterStatus(2, 20, 120);
		HitAfterStatus(1, 8, 20);
		// One shot appears after the first opening, and two after the second.
		Engine.Run(60);
		Assert.Single(Object.FindObjectsOfType<ProjectileEnemy>());
		HitAfterStatus(3, 20, 80);
		HitAfterStatus(1, 0, 150);
		Engine.Run(60);
		Assert.Equal(2, Object.FindObjectsOfType<ProjectileEnemy>().Length);
		DiesOnHit(1, l_cannon.TakeDamage, l_cannon);
	}

	[Fact]
	public void Boss7SideCannonTogglesFiresAndTakesHitsOnlyWhileOnScreen()
	{
		Stage(15, 15);
		// At x 30 the cannon lies outside the camera's 12-wide view around x 15. For 200 frames it
		// must neither fire nor fall to the twenty hits.
		GameObject l_side = Animated(Scenes.Sprite(Scenes.Obj("SideCannon", 30, 4)));
		boss7_1 l_cannon = l_side.AddComponent<boss7_1>();
		l_cannon.m_shootPoint = l_side.transform;
		l_cannon.m_projectile = Scenes.ShotPrefab<ProjectileEnemy>("SideShot", 0);
		Engine.Run(200);
		for (int i = 0; i < 20; i++) l_cannon.TakeDamage();
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemy>());

		// Moving it to x 18 brings it on screen. It must open within 95 frames and be closed again
		// 300 frames later, having fired twice.
		l_side.transform.position = new Vector3(18, 4, 0);
		Engine.Frame();
		Assert.True(RunUntil(() => l_side.GetComponent<Animator>().GetBool("open"), 95));
		Engine.Run(300);
		Assert.False(l_side.GetComponent<Animator>().GetBool("open"));
		Assert.Equal(2, Object.FindObjectsOfType<ProjectileEnemy>().Length);
		// Thirteen hits while on screen destroy it.
		DiesOnHit(13, l_cannon.TakeDamage, l_cannon);
	}
}
