/*
 * Plays the four boss fights and a wing robot through the engine loop. Each boss is built in code
 * from sprites, boxes, animators and shot and death-effect prefabs; the tests then steer the
 * player with Hold or just advance frames, and assert on positions, animator bools, shot
 * directions and the scene name. Boss one uses the "contra1" scene with a seeded random sequence.
 * Bosses two and four start from BackViewLevel, whose side-view player prefab, exit and lift are
 * handed to the boss script, while boss three builds a bare level. Lamp, Cannon and Arm make the
 * shared parts, and HeadsFor checks that a shot is aimed at a target. Waiting loops are capped by
 * a count or Time.frameCount < 2000, so a test ends even if the event never comes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests1to4 : GameTest
{
	[Fact]
	public void BossOneFiresItsGunsInTurnAndTheLampsDeathKillsThemAndWalksAndJumpsThePlayerOut()
	{
		// Seeding Unity's random sequence makes each run draw the same values.
		Random.InitState(1);
		Engine.LoadScene("contra1");
		EnemyRunner l_runner = Engine.Prefab(new GameObject("Runner")).AddComponent<EnemyRunner>();
		// The runner prefab floats with gravity 0 and uses its own transform for all three
		// sensors.
		l_runner.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		l_runner.gameObject.AddComponent<Animator>();
		l_runner.groundSensor = l_runner.cliffSensor = l_runner.wallSensore = l_runner.transform;
		RespawnEnemyRunner l_spawner = Scenes.Sprite(Scenes.Obj("RunnerSpawner", 56, 1)).AddComponent<RespawnEnemyRunner>();
		l_spawner.m_RunnerObject = l_runner.gameObject;
		l_spawner.m_delayRunner = 0.5f;
		l_spawner.m_countOnCycle = 1000;
		// The camera stays inside the spawner's zone for the fight.
		l_spawner.m_StartPointsActive = new[] { Scenes.Obj("RunnerStart", 30, 0).transform };
		l_spawner.m_StopPointsActive = new[] { Scenes.Obj("RunnerStop", 90, 0).transform };
		Engine.Frame();
		Transform l_player = Object.FindObjectOfType<PlayerController>().transform;
		CameraController l_camera = Object.FindObjectOfType<CameraController>();

		// Fires past the soldier, jumps the gap, then walks on to the boss without firing.
		while (l_player.position.x < 55)
		{
			float l_x = l_player.position.x;
			// Jumps only while x is between 18.5 and 19.5, fires until x 40, and after that holds
			// nothing but right.
			Hold(1, KeyCode.RightArrow, l_x > 18.5f && l_x < 19.5f ? KeyCode.Z : l_x < 40 ? KeyCode.X : KeyCode.None);
		}
		Assert.NotEmpty(Object.FindObjectsOfType<EnemyRunner>());
		Engine.Run(50);
		// After 50 frames the camera rests at its largest x, and no boss shot exists yet.
		Assert.Equal(l_camera.getMaxPositionX(), l_camera.transform.position.x, 1);
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>());

		// Each new shot: its height and the guns showing the "shot" animation.
		List<string> l_shots = new List<string>();
		HashSet<ProjectileEnemyWhaterShooter> l_seen = new HashSet<ProjectileEnemyWhaterShooter>();
		for (int i = 0; i < 200; i++)
		{
			Engine.Frame();
			foreach (ProjectileEnemyWhaterShooter l_shot in Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>().Where(l_seen.Add))
			{
				// l_seen.Add returns false for a shot already seen, so each shot is recorded once.
				// The record is its y plus the guns whose animator has "shot" set.
				l_shots.Add(l_shot.transform.position.y + string.Concat(new[] { "Gun0", "Gun1" }.Where(n => GameObject.Find(n).GetComponent<Animator>().GetBool("shot")).Select(n => " " + n)));
			}
		}
		// The guns take turns, Gun0 firing at height 4 and Gun1 at 2.5, with three shots in 200
		// frames. By then the spawner's runners are gone.
		Assert.Equal(new[] { "4 Gun0", "2.5 Gun1", "4 Gun0" }, l_shots);
		Assert.Empty(Object.FindObjectsOfType<EnemyRunner>());

		GameObject l_lamp = GameObject.Find("Lamp");
		// The loop ends early once the lamp compares equal to null, which Unity's Object equality
		// gives after destruction.
		for (int i = 0; i < 60 && l_lamp != null; i++) Hold(1, KeyCode.X);
		Engine.Frame();
		Assert.Null(GameObject.Find("Gun0"));
		Assert.Null(GameObject.Find("Gun1"));
		// Killing the lamp also removes both guns and leaves two BossExplosion effects.
		Assert.Equal(new[] { new Vector3(60, 4, 0), new Vector3(60, 1, 0) }, Object.FindObjectsOfType<EnemyDeathEffect>().Where(e => e.name == "BossExplosion(Clone)").Select(e => e.transform.position));

		// Walked to the jump point, jumps there, walks on to the exit.
		float l_jumpX = 0, l_maxY = 0;
		while (Engine.sceneName == "contra1" && Time.frameCount < 2000)
		{
			Engine.Frame();
			// l_jumpX keeps the x of the first frame in which the player is above 0.2, where the
			// jump starts.
			if (l_jumpX == 0 && l_player.position.y > 0.2f) l_jumpX = l_player.position.x;
			l_maxY = System.Math.Max(l_maxY, l_player.position.y);
		}
		Assert.InRange(l_jumpX, 57, 57.5f);
		Assert.True(l_maxY > 2);
		Assert.True(l_player.position.x >= 61);
		Assert.Equal("textarea", Engine.sceneName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BossTwoSwapsInTheArmedSidePlayerWhoShootsTheLampsThenTheWokenEyeAndIsLiftedOut()
	{
		(GameObject l_sidePlayer, Transform l_exit, GameObject l_tube) = BackViewLevel();
		Boss2Script l_boss = Scenes.Obj("Boss2", 0, 0).AddComponent<Boss2Script>();
		(l_boss.m_player, l_boss.m_playerExternalDist, l_boss.m_elevationTube) = (l_sidePlayer, l_exit, l_tube);
		GameObject l_eyeObject = Scenes.Sprite(Scenes.Obj("Eye", 0, 6));
		l_eyeObject.tag = "Enemy";
		Scenes.Box(l_eyeObject, 4, 1, true);
		l_eyeObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		l_eyeObject.AddComponent<Animator>();
		boss2eye l_eye = l_eyeObject.AddComponent<boss2eye>();
		l_eye.m_arrayLamp = new[] { Lamp(3), Lamp(4) };
		l_eye.m_arrayCanon = new[] { Cannon(-5).gameObject };
		l_eye.m_Projectile = Scenes.ShotPrefab<ProjectileEnemy>("EyeShot", 3);
		l_eye.deathEffect = Scenes.EffectPrefab<EnemyDeathEffect>("EyeDeath");
		l_boss.m_eye = l_eyeObject;
		// Boxes tagged Finish at x -3 and 3, on the eye's height of 6.
		foreach (int l_side in new[] { -3, 3 }) Scenes.Box(Scenes.Obj("Turn", l_side, 6), 0.2f, 1, true).tag = "Finish";
		Engine.Run(2);
		// Two frames in, the back-view player is gone and a side-view player stands at (0, 0.05),
		// with the level's clip switched to one named boss.
		Assert.Null(Object.FindObjectOfType<PlayerControllerBack>());
		Transform l_player = Object.FindObjectOfType<PlayerController>().transform;
		Assert.Equal(new Vector3(0, 0.05f, 0), l_player.position);
		Assert.Equal("boss", Object.FindObjectOfType<levelStartScript>().GetComponent<AudioSource>().clip.name);

		Hold(5, KeyCode.X);
		// The side player fires the ShotS prefab while the save object holds weapon type 3.
		Assert.Equal("ShotS(Clone)", Object.FindObjectOfType<Projecttile>().name);
		// Firing until the eye turns active kills both lamps first. The eye's first shot then
		// heads for the player, and the eye has moved right of 0.
		for (int i = 0; i < 600 && !l_eye.m_active; i++) Hold(1, KeyCode.X);
		Assert.All(l_eye.m_arrayLamp, l => Assert.True(l.GetComponent<boss2elementLamp>().isDead()));
		Engine.Run(2);
		Assert.True(HeadsFor(Object.FindObjectOfType<ProjectileEnemy>(), l_player));
		Assert.True(l_eyeObject.transform.position.x > 0);

		// Aiming up while firing until the eye is destroyed also kills the cannon and leaves the
		// EyeDeath effect.
		for (int i = 0; i < 600 && l_eyeObject != null; i++) Hold(1, KeyCode.UpArrow, KeyCode.X);
		Assert.All(l_eye.m_arrayCanon, c => Assert.True(c.GetComponent<boss2CannonElement>().isDead()));
		Assert.NotNull(GameObject.Find("EyeDeath(Clone)"));

		// Walked left onto the lift, then lifted with it to the eye's starting height.
		while (Engine.sceneName == "contra2" && Time.frameCount < 2000) Engine.Frame();
		Assert.Equal("textarea", Engine.sceneName);
		Assert.InRange(l_player.position.x, -3.1f, -3);
		Assert.InRange(l_player.position.y, 6, 6.02f);
		// The player ends on the lift: x within 0.1 of the exit's -3, y about 6, and the tube's y
		// 0.55 below the player's.
		Assert.Equal(l_player.position.y - 0.55f, l_tube.transform.position.y, 2);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BossTwoCannonFiresOneFanAnOpeningAndTakesHitsOnlyOpenPastItsFirstQuarterSecond()
	{
		boss2CannonElement l_cannon = Cannon(0);
		Animator l_animator = l_cannon.GetComponent<Animator>();
		// The cannon is open 92 frames in.
		Engine.Run(92);
		Assert.True(l_animator.GetBool("open"));
		// These eight hits come right after opening and, as the later count shows, do not count.
		// Twenty frames later the cannon's one fan of three shots leaves at 140, 180 and 220
		// degrees about z, 40° apart.
		for (int i = 0; i < 8; i++) l_cannon.TakeDamage();
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>());
		Engine.Run(20);
		Assert.Equal(new[] { 140f, 180f, 220f }, Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>().Select(s => (float)System.Math.Round(s.transform.eulerAngles.z)));
		// Seven hits that count follow. Seventy-five frames later the cannon has closed without
		// firing again, and a hit while it is closed leaves it alive.
		for (int i = 0; i < 7; i++) l_cannon.TakeDamage();
		Engine.Run(75);
		Assert.False(l_animator.GetBool("open"));
		Assert.Equal(3, Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>().Length);
		l_cannon.TakeDamage();
		Assert.False(l_cannon.isDead());
		// After 110 frames it is open again, and one hit, the eighth that counts, kills it. Its
		// collider is gone a frame later.
		Engine.Run(110);
		l_cannon.TakeDamage();
		Assert.True(l_cannon.isDead() && l_animator.GetBool("dead"));
		Engine.Frame();
		Assert.Null(l_cannon.GetComponent<BoxCollider2D>());
	}

	[Fact]
	public void BossThreeAppearsAfterThePanAndItsJawsShootAndDieOnlyWhileOpenThenThePlayerIsWalkedOut()
	{
		Scenes.Level();
		GameObject l_camera = Scenes.SideCamera(0, -6, 30).gameObject;
		Scenes.Block("Ground", -6, 30, 0, 2, Scenes.Solid);
		Transform l_player = Scenes.SidePlayer(0, 0.05f).transform;
		Boss3Create l_create = Scenes.Obj("Boss3Create", 3, 1).AddComponent<Boss3Create>();
		// Boss3Create sits at (3, 1). The boss clone later appears at that same place, and the
		// creator is gone.
		Scenes.Box(l_create.gameObject, 1, 4, true);
		l_create.m_camera = l_camera;
		l_create.m_visiblePoint = Scenes.Sprite(Scenes.Obj("VisionPoint", 0, -2.5f)).AddComponent<maxCameraVisionLevel3>();

		GameObject l_boss = Scenes.Obj("Boss3", 0, 0);
		boss3Script l_bossScript = l_boss.AddComponent<boss3Script>();
		l_bossScript.m_deathEffect = Scenes.EffectPrefab<EnemyDeathEffect>("BossDeath");
		l_bossScript.m_deathEffectPosition = new[] { Scenes.Obj("BossDeathPoint", 0, 3, l_boss.transform).transform };
		Boss3Dead l_dead = Scenes.Sprite(Engine.Prefab(new GameObject("Boss3Dead"))).AddComponent<Boss3Dead>();
		// The Exit child lies 3 to the left of Boss3Dead.
		l_dead.m_playerExternalDist = Scenes.Obj("Exit", -3, 0, l_dead.transform).transform;
		l_bossScript.m_deathBoss = l_dead.gameObject;
		GameObject l_jawsObject = Scenes.Obj("Jaws", 0, 4, l_boss.transform);
		l_jawsObject.tag = "Enemy";
		Scenes.Box(l_jawsObject, 3, 1, true);
		l_jawsObject.AddComponent<Animator>();
		Boss3Jaws l_jaws = l_jawsObject.AddComponent<Boss3Jaws>();
		l_jaws.m_Projectile = Scenes.ShotPrefab<ProjectileEnemy>("JawsShot", 3);
		l_jaws.m_deathEffect = Scenes.EffectPrefab<EnemyDeathEffect>("JawsDeath");
		l_jaws.m_leftArm = Arm(l_boss.transform, -3);
		l_jaws.m_rightArm = Arm(l_boss.transform, 3);
		l_create.m_boss3 = Engine.Prefab(l_boss);

		while (GameObject.Find("Boss3(Clone)") == null && Time.frameCount < 200) Hold(1, KeyCode.RightArrow);
		Assert.InRange(l_camera.transform.position.y, 3, 3.1f);
		Assert.Null(GameObject.Find("Boss3Create"));
		Assert.Equal(new Vector3(3, 1, 0), GameObject.Find("Boss3(Clone)").transform.position);
		Engine.Frame();
		l_jawsObject = GameObject.Find("Jaws");
		Animator l_jawsAnimator = l_jawsObject.GetComponent<Animator>();
		// These 25 TakeDamage messages arrive before the jaws open and do not kill them; the jaws
		// still stand for the shooting below.
		for (int i = 0; i < 25; i++) l_jawsObject.SendMessage("TakeDamage");
		Engine.Run(150);
		Assert.True(l_jawsAnimator.GetBool("open"));
		// After 150 frames the jaws are open, and each arm has fired one shot aimed at the player.
		Assert.Equal(new[] { "ArmShot(Clone)", "ArmShot(Clone)" }, Object.FindObjectsOfType<ProjectileEnemy>().Select(s => s.name));
		Assert.All(Object.FindObjectsOfType<ProjectileEnemy>(), s => Assert.True(HeadsFor(s, l_player)));
		// After 40 more frames the jaws have fired three shots, 50° apart.
		Engine.Run(40);
		// A flat spread about z.
		Assert.Equal(new[] { "0 0 130", "0 0 180", "0 0 230" }, Object.FindObjectsOfType<ProjectileEnemy>().Where(s => s.name == "JawsShot(Clone)").Select(s => s.transform.eulerAngles).Select(e => $"{e.x:0} {e.y:0} {e.z:0}"));

		for (int i = 0; i < 1200 && l_jawsObject != null; i++) Hold(1, KeyCode.UpArrow, KeyCode.X);
		Assert.True(l_jawsAnimator.GetBool("open"));
		EnemyDeathEffect[] l_effects = Object.FindObjectsOfType<EnemyDeathEffect>();
		// Ten arm deaths come from two arms of five parts each. There is one boss death for its
		// single death point and one death for the jaws.
		Assert.Equal(new[] { 10, 1, 1 }, new[] { "ArmDeath(Clone)", "BossDeath(Clone)", "JawsDeath(Clone)" }.Select(n => l_effects.Count(e => e.name == n)));
		Assert.Null(GameObject.Find("Boss3(Clone)"));

		// Still for 1.2 s, then walked to the exit, one jump, "textarea".
		float l_x = l_player.position.x, l_maxY = 0;
		Engine.Run(70);
		Assert.Equal(l_x, l_player.position.x);
		// The bare level's scene name stays empty until textarea loads.
		while (Engine.sceneName == "" && Time.frameCount < 2000)
		{
			Engine.Frame();
			l_maxY = System.Math.Max(l_maxY, l_player.position.y);
		}
		Assert.Equal("textarea", Engine.sceneName);
		// The player stops near x 0, consistent with the Exit lying 3 left of a Boss3Dead at the
		// boss's x of 3.
		Assert.InRange(l_player.position.x, -0.1f, 0);
		Assert.True(l_maxY > 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BossFourWakesItsHeadsWhenTheLampsDieMirrorsThemSendsWingRobotsAndLiftsThePlayerOut()
	{
		(GameObject l_sidePlayer, Transform l_exit, GameObject l_tube) = BackViewLevel();
		Boss4Script l_boss = Scenes.Obj("Boss4", 0, 0).AddComponent<Boss4Script>();
		(l_boss.m_player, l_boss.m_playerExternalDist, l_boss.m_elevationTube) = (l_sidePlayer, l_exit, l_tube);
		GameObject l_headsObject = Scenes.Obj("Heads", 0, 5);
		l_headsObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		Scenes.Box(l_headsObject, 0.2f, 0.2f, true, 2);
		foreach (int l_side in new[] { -2, 4 }) Scenes.Box(Scenes.Obj("Turn", l_side, 7), 0.2f, 1, true).tag = "Finish";
		boss4Head l_heads = l_headsObject.AddComponent<boss4Head>();
		l_heads.m_arrayLamp = new[] { Lamp(3), Lamp(4) };
		l_heads.m_arrayCanon = new[] { Cannon(-5).gameObject };
		l_heads.m_Projectile = Scenes.ShotPrefab<boss4bulletScript>("HeadShot", 0);
		l_heads.m_headPrefab = Engine.Prefab(Scenes.Enemy("HeadCopy", 0, 0, 1).gameObject);
		l_heads.m_head1 = Scenes.Enemy("Head1", 0.5f, 5, 1).gameObject;
		l_heads.m_head2 = Scenes.Enemy("Head2", 1.5f, 5, 1).gameObject;
		// Both heads hang under the heads object and start inactive.
		foreach (GameObject l_head in new[] { l_heads.m_head1, l_heads.m_head2 })
		{
			l_head.transform.parent = l_headsObject.transform;
			l_head.SetActive(false);
		}
		RespawnAreaScript l_area = Scenes.Obj("WingArea", 6, 1).AddComponent<RespawnAreaScript>();
		l_area.transform.localScale = new Vector3(-1, 1, 1);
		l_area.m_wingJumperCount = 1;
		l_area.m_delayWingJumper = 1;
		GameObject l_wingPrefab = Scenes.Sprite(Engine.Prefab(new GameObject("Wing")));
		l_wingPrefab.AddComponent<Rigidbody2D>();
		Scenes.Box(l_wingPrefab, 1, 1);
		l_wingPrefab.AddComponent<Animator>();
		l_wingPrefab.AddComponent<boss4enemywing>();
		l_area.m_wingJumperObject = l_wingPrefab;
		l_heads.m_respawn1 = l_area.gameObject;
		l_boss.m_head = l_headsObject;
		Object.FindObjectOfType<saveDataObject>().m_currentWeaponType = 10;
		Engine.Run(2);
		Transform l_player = Object.FindObjectOfType<PlayerController>().transform;
		Assert.Null(Object.FindObjectOfType<PlayerControllerBack>());
		Assert.Equal(0.11f, l_player.GetComponent<PlayerController>().jumpHeight);

		// A robot walks in from the right, stops short of the player and jumps through the ground.
		boss4enemywing l_wing = null;
		// The loop stops when the robot's box turns trigger, as it jumps through the ground. At
		// that point it is 1.9 to 2 right of the player and moving at (-1.1, 5).
		for (int i = 0; i < 200 && (l_wing == null || !l_wing.GetComponent<BoxCollider2D>().isTrigger); i++)
		{
			Engine.Frame();
			l_wing = Object.FindObjectOfType<boss4enemywing>();
		}
		Assert.InRange(l_wing.transform.position.x - l_player.position.x, 1.9f, 2);
		Assert.Equal(new Vector2(-1.1f, 5), l_wing.GetComponent<Rigidbody2D>().velocity);

		// The heads stay asleep until both lamps die; two frames after Die, both are active.
		Assert.False(l_heads.m_head1.activeSelf);
		foreach (GameObject l_lamp in l_heads.m_arrayLamp) l_lamp.GetComponent<boss2elementLamp>().Die();
		Engine.Run(2);
		Assert.True(l_heads.m_head1.activeSelf && l_heads.m_head2.activeSelf);
		// After 180 frames no copy exists. Six frames more bring one copy per head, at that head's
		// position with x negated.
		Engine.Run(180);
		Assert.Null(GameObject.Find("HeadCopy(Clone)"));
		Engine.Run(6);
		Assert.Equal(new[] { l_heads.m_head1, l_heads.m_head2 }.Select(h => Vector3.Scale(h.transform.position, new Vector3(-1, 1, 1))), Object.FindObjectsOfType<EnemyManager>().Where(e => e.name == "HeadCopy(Clone)").Select(e => e.transform.position));

		// The heads patrol over the player, who shoots up: a copy goes with its head; the last head's death clears the fight.
		for (int i = 0; i < 600 && l_heads.m_head1 != null; i++) Hold(1, KeyCode.UpArrow, KeyCode.X);
		Engine.Run(2);
		Assert.Equal(new[] { "Head2", "HeadCopy(Clone)" }, Object.FindObjectsOfType<EnemyManager>().Select(e => e.name));
		for (int i = 0; i < 600 && l_heads.m_head2 != null; i++) Hold(1, KeyCode.UpArrow, KeyCode.X);
		Engine.Run(2);
		// Once the second head dies, no EnemyManager is left, the wing area is gone, and the
		// cannon is dead.
		Assert.Empty(Object.FindObjectsOfType<EnemyManager>());
		Assert.Null(GameObject.Find("WingArea"));
		Assert.True(l_heads.m_arrayCanon[0].GetComponent<boss2CannonElement>().isDead());

		while (Engine.sceneName == "contra2" && Time.frameCount < 2000) Engine.Frame();
		Assert.Equal("textarea", Engine.sceneName);
		Assert.InRange(l_player.position.x, -3.1f, -3);
		// Here the player is lifted to about y 5, against 6 for boss two.
		Assert.InRange(l_player.position.y, 5, 5.02f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AWingRobotWalksOnWhileThereIsNoPlayer()
	{
		// The scene holds only a camera and the robot, with no player or ground and gravity off.
		Scenes.Obj("Main Camera", 0, 2).AddComponent<Camera>();
		GameObject l_wing = Scenes.Sprite(Scenes.Obj("Wing", 4, 0.5f));
		l_wing.transform.localScale = new Vector3(-1, 1, 1);
		l_wing.AddComponent<Rigidbody2D>().gravityScale = 0;
		l_wing.AddComponent<Animator>();
		l_wing.AddComponent<boss4enemywing>();

		Engine.Run(30);
		// Thirty frames move the robot left from x 4 to about 2, with no script throwing.
		Assert.InRange(l_wing.transform.position.x, 2, 2.1f);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>The back-view level and a save object with the spread gun, after a frame; a side-view player prefab, exit, lift.</summary>
	static (GameObject sidePlayer, Transform exit, GameObject tube) BackViewLevel()
	{
		Engine.LoadScene("contra2");
		Scenes.Obj("SaveData", 0, 0).AddComponent<saveDataObject>().m_currentWeaponType = 3;
		Engine.Frame();
		// The tube is a solid block with a sprite, spanning x -3.5 to -2.5. The side player is
		// returned as a prefab.
		return (Engine.Prefab(Scenes.SidePlayer(0, 0).gameObject), Scenes.Obj("Exit", -3, 0).transform, Scenes.Sprite(Scenes.Block("Tube", -3.5f, -2.5f, 0, 1, Scenes.Solid)));
	}

	static GameObject Lamp(float x)
	{
		GameObject l_lamp = Scenes.Obj("Lamp", x, 1.2f);
		l_lamp.tag = "Enemy";
		Scenes.Box(l_lamp, 1, 1, true);
		l_lamp.AddComponent<Animator>();
		l_lamp.AddComponent<boss2elementLamp>();
		return l_lamp;
	}

	/// <summary>A cannon high up with its three shoot points.</summary>
	static boss2CannonElement Cannon(float x)
	{
		GameObject l_cannon = Scenes.Obj("Cannon", x, 7);
		Scenes.Box(l_cannon, 1, 1, true);
		l_cannon.AddComponent<Animator>();
		boss2CannonElement l_script = l_cannon.AddComponent<boss2CannonElement>();
		// Three shoot points at x - 0.3, x and x + 0.3, at y 6.5.
		l_script.m_shootPoints = new[] { -0.3f, 0, 0.3f }.Select(l_offset => Scenes.Obj("CannonPoint", x + l_offset, 6.5f, l_cannon.transform).transform).ToArray();
		l_script.basicProjectile = Scenes.ShotPrefab<ProjectileEnemyWhaterShooter>("CannonShot", 3);
		return l_script;
	}

	/// <summary>An arm of boss 3 with its five parts, the last one its gun.</summary>
	static GameObject Arm(Transform boss, float x)
	{
		boss3ArmScript l_arm = Scenes.Obj("Arm", x, 3, boss).AddComponent<boss3ArmScript>();
		// The parts step 0.4 down from y 3 to 1.4.
		l_arm.m_partArm = Enumerable.Range(0, 5).Select(i => Scenes.Obj("ArmPart", x, 3 - i * 0.4f, l_arm.transform)).ToArray();
		l_arm.m_Projectile = Scenes.ShotPrefab<ProjectileEnemy>("ArmShot", 3);
		l_arm.deathEffect = Scenes.EffectPrefab<EnemyDeathEffect>("ArmDeath");
		return l_arm.gameObject;
	}

	/// <summary>
	/// A shot passes when the angle between its velocity and the line to the target is under about
	/// 8.1°, since cos 8.1° ≈ 0.99. Only x and y count.
	/// </summary>
	static bool HeadsFor(Component shot, Transform target) => Vector2.Dot(shot.GetComponent<Rigidbody2D>().velocity.normalized, ((Vector2)(target.position - shot.transform.position)).normalized) > 0.99f;
}
