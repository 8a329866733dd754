/*
 * Builds each side-view scene from parts, using ground blocks, a camera, the player and hand-made
 * enemies, then steps frames to check how enemies shoot, aim, turn and move. Enemy creates a
 * trigger box and an animator before adding the enemy script, and the Turret, GunBox and Runner
 * helpers fill in each script's projectile, shoot points and sensors. Shots gathers every enemy
 * shot seen over a number of frames, so shots fired and destroyed in between are still counted
 * once each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SideEnemyTests : GameTest
{
	/// <summary>Ground from -2 to 14, the side camera held at x 6 (it sees x 0..12, y -3..7) and the player on the ground.</summary>
	static PlayerController Stage(float playerX = 2)
	{
		Scenes.Block("Ground", -2, 14, 0, 2, Scenes.Solid);
		Scenes.SideCamera(6, 0, 12);
		return Scenes.SidePlayer(playerX, 0.05f);
	}

	/// <summary>A seen enemy with a trigger box and an animator.</summary>
	static T Enemy<T>(string name, float x, float y) where T : MonoBehaviour
	{
		// The enemy script is added last, so its collider and animator already exist when the
		// script is attached.
		GameObject l_enemy = Scenes.Sprite(Scenes.Obj(name, x, y));
		Scenes.Box(l_enemy, 1, 1, true);
		l_enemy.AddComponent<Animator>();
		return l_enemy.AddComponent<T>();
	}

	static GameObject Shot(string name) => Scenes.ShotPrefab<ProjectileEnemy>(name, 20);

	static EnemyTurret Turret(float x, float y)
	{
		EnemyTurret l_turret = Enemy<EnemyTurret>("Turret", x, y);
		l_turret.basicProjectile = Shot("AimedTurret");
		// All three shoot points are the turret's own transform, so each shot starts at its
		// centre.
		l_turret.shootPoints = Enumerable.Repeat(l_turret.transform, 3).ToArray();
		return l_turret;
	}

	static EnemyGunBox GunBox(float x, float y)
	{
		EnemyGunBox l_box = Enemy<EnemyGunBox>("GunBox", x, y);
		l_box.basicProjectile = Shot("AimedGunBox");
		// All twelve shoot points are the box's own transform.
		l_box.shootPoints = Enumerable.Repeat(l_box.transform, 12).ToArray();
		return l_box;
	}

	/// <summary>A runner prefab, feet at its position, its sensors at its feet and ahead of them.</summary>
	static EnemyRunner Runner(float speed)
	{
		GameObject l_runner = Scenes.Sprite(new GameObject("Runner"), 0.6f, 1);
		l_runner.AddComponent<Rigidbody2D>();
		// The box collider's last argument raises it so that the runner's feet sit at its
		// position, per the summary above.
		Scenes.Box(l_runner, 0.6f, 1, false, 0.5f);
		l_runner.AddComponent<Animator>();
		EnemyRunner l_script = l_runner.AddComponent<EnemyRunner>();
		l_script.movespeed = speed;
		l_script.jumpHeight = 6;
		// The ground is a layer mask, so the solid layer number becomes one set bit.
		l_script.ground = 1 << Scenes.Solid;
		l_script.groundSensor = Scenes.Obj("GroundSensor", 0, 0, l_runner.transform).transform;
		l_script.cliffSensor = Scenes.Obj("CliffSensor", 0.5f, 0, l_runner.transform).transform;
		l_script.wallSensore = Scenes.Obj("WallSensor", 0.5f, 0.5f, l_runner.transform).transform;
		l_script.m_shootPoint = Scenes.Obj("ShootPoint", 0.5f, 0.7f, l_runner.transform).transform;
		l_script.m_Projectile = Shot("RunnerShot");
		// The runner is turned into a prefab only after every part is set, so each copy has its
		// sensors and shot.
		Engine.Prefab(l_runner);
		return l_script;
	}

	static Rigidbody2D Body(GameObject target, float gravityScale)
	{
		Rigidbody2D l_body = target.AddComponent<Rigidbody2D>();
		l_body.gravityScale = gravityScale;
		return l_body;
	}

	/// <summary>Runs the frames and returns every enemy shot that flew in them.</summary>
	static HashSet<Rigidbody2D> Shots(int frames)
	{
		HashSet<Rigidbody2D> l_shots = new HashSet<Rigidbody2D>();
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			// Collecting every frame catches shots destroyed between frames, and the HashSet keeps
			// each one only once.
			l_shots.UnionWith(Object.FindObjectsOfType<ProjectileEnemy>().Select(p => p.GetComponent<Rigidbody2D>()));
		}
		return l_shots;
	}

	[Fact]
	public void EverySideShooterFiresWhileSeenAndTheAimedOnesAtThePlayer()
	{
		Stage();
		Turret(9, 0.5f);
		GunBox(11, 3);
		EnemyShooter l_shooter = Enemy<EnemyShooter>("Shooter", 10, 1);
		l_shooter.basicProjectile = Shot("AimedShooter");
		l_shooter.shootPoints = Enumerable.Repeat(l_shooter.transform, 3).ToArray();
		EnemyGunShooter l_gun = Enemy<EnemyGunShooter>("GunShooter", 8, 5);
		l_gun.m_projectile = Shot("GunShooter");
		l_gun.m_shootPoint = l_gun.transform;
		EnemyWaterShooter l_water = Enemy<EnemyWaterShooter>("WaterShooter", 7, -1);
		l_water.m_projectile = Shot("WaterShooter");
		l_water.m_shotPoint = l_water.transform;
		Enemy<jawsLevel8>("Jaws", 5, 6).m_projectile = Shot("Jaws");

		// Three open phases of the jaws, one shot each.
		HashSet<Rigidbody2D> l_shots = Shots(560);
		Assert.Equal(3, l_shots.Count(s => s.name == "Jaws(Clone)"));

		string[] l_shooters = { "AimedGunBox", "AimedShooter", "AimedTurret", "GunShooter", "Jaws", "WaterShooter" };
		// The shot names without "(Clone)", sorted, must be exactly these six, so every shooter
		// fired.
		Assert.Equal(l_shooters, l_shots.Select(s => s.name.Replace("(Clone)", "")).Distinct().OrderBy(n => n));
		// The player at x 2 is left of every aimed shooter, so aimed shots fly left faster than 15
		// units per second.
		Assert.All(l_shots.Where(s => s.name.StartsWith("Aimed")), s => Assert.True(s.velocity.x < -15));

		// Without a player they wait for one.
		Object.Destroy(Object.FindObjectOfType<PlayerController>().gameObject);
		// Five frames without a player must raise no exception.
		Engine.Run(5);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TurretTurnsOnlyWithinNineToElevenOClockAndFiresOnlyWhenAimed()
	{
		PlayerController l_player = Stage();
		// The ledge from 6 to 8 at y 4.5 lets the player stand above and to the left of the turret
		// at x 8.
		Scenes.Block("Ledge", 6, 8, 4.5f, 0.5f, Scenes.Solid);
		Animator l_animator = Turret(8, 0.5f).GetComponent<Animator>();
		// The player left of it (9 o'clock), then above it (12) and right of it (3), both out of range.

		HashSet<Rigidbody2D> l_leftShots = Shots(60);
		Assert.Equal(9, l_animator.GetInteger("Dirrection"));
		Assert.Contains(l_leftShots, s => s.velocity.x < -15);

		l_player.transform.position = new Vector3(7.2f, 4.55f, 0);
		// On the ledge the player is beyond the turret's range, so it turns to 11 o'clock but
		// fires no new shot.
		Assert.Empty(Shots(60).Except(l_leftShots));
		Assert.Equal(11, l_animator.GetInteger("Dirrection"));

		l_player.transform.position = new Vector3(11, 0.05f, 0);
		Assert.Empty(Shots(60));
		// With the player to its right, the turret turns back to 9 o'clock and does not fire.
		Assert.Equal(9, l_animator.GetInteger("Dirrection"));
	}

	[Fact]
	public void GunBoxTurnsTheShortWayRoundTheClock()
	{
		// From 9 o'clock, the box below the player aims at 2 o'clock, the one above it at 5.
		Stage(6);
		Animator l_below = GunBox(3, -1).GetComponent<Animator>();
		Animator l_above = GunBox(3, 4).GetComponent<Animator>();
		List<int> l_belowSteps = new List<int>(), l_aboveSteps = new List<int>();

		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			// Both animators are read each frame, and a direction is recorded only when it is
			// nonzero and differs from the last one, so each step of the turn shows once.
			foreach ((Animator l_animator, List<int> l_steps) in new[] { (l_below, l_belowSteps), (l_above, l_aboveSteps) })
			{
				int l_direction = l_animator.GetInteger("Dirrection");
				if (l_direction != 0 && (l_steps.Count == 0 || l_steps[^1] != l_direction)) l_steps.Add(l_direction);
			}
		}

		// The player at x 6 is up and to the right of the box at y -1, so it turns clockwise from
		// 9 through 12 to 2. The box at y 4 has the player down and to the right, so it turns back
		// from 9 to 5.
		Assert.Equal(new[] { 10, 11, 12, 1, 2 }, l_belowSteps);
		Assert.Equal(new[] { 8, 7, 6, 5 }, l_aboveSteps);
	}

	[Fact]
	public void SideMoversRunDropFlyCrawlAndFall()
	{
		// A plain camera sees x -2.9..14.9, y -3..7; the runners come in from the right.
		Scenes.Block("Ground", -2, 18, 0, 2, Scenes.Solid);
		Scenes.Obj("Main Camera", 6, 2).AddComponent<Camera>();
		Scenes.SidePlayer(2, 0.05f);
		RespawnEnemyRunner l_spawner = Scenes.Obj("RunnerSpawner", 15.5f, 0.5f).AddComponent<RespawnEnemyRunner>();
		// The spawner at x 15.5 is just outside the view and turned to face left, so its runners
		// come in from the right.
		l_spawner.transform.localScale = new Vector3(-1, 1, 1);
		l_spawner.m_RunnerObject = Runner(2).gameObject;
		l_spawner.m_delayRunner = 0.2f;
		l_spawner.m_invisibleFlag = true;
		l_spawner.m_countOnCycle = 3;
		l_spawner.m_cycleDelay = 5;
		l_spawner.m_shooterFlag = true;

		GameObject l_alien = Scenes.Sprite(Scenes.Obj("Alien", 1, 0.5f), 0.6f, 1);
		Rigidbody2D l_alienBody = Body(l_alien, 1);
		Scenes.Box(l_alien, 0.6f, 1, false, 0.5f);
		Animator l_alienAnimator = l_alien.AddComponent<Animator>();
		AlienScript l_alienScript = l_alien.AddComponent<AlienScript>();
		l_alienScript.m_ground = 1 << Scenes.Solid;
		l_alienScript.m_groundSensor = Scenes.Obj("AlienFeet", 1, 0.5f, l_alien.transform).transform;

		GameObject l_facehugger = Scenes.Sprite(Scenes.Obj("Facehugger", 10, 5));
		Rigidbody2D l_facehuggerBody = Body(l_facehugger, 0);
		// The tiny mass leaves the facehugger's movement to the velocity its script sets.
		l_facehuggerBody.mass = 0.0002f;
		l_facehugger.AddComponent<Facehugger>();

		GameObject l_larva = Scenes.Sprite(Scenes.Obj("Larva", 8, 3));
		Rigidbody2D l_larvaBody = Body(l_larva, 0);
		l_larva.AddComponent<LarvaScript>();

		// A one-way platform thinner than the stone's two-pixel drop through it.
		Scenes.Block("Platform", 4, 8, 3, 0.005f, Scenes.OneWay);
		GameObject l_stonePrefab = Scenes.Sprite(Engine.Prefab(new GameObject("Stone")), 0.5f, 0.5f);
		// The stone prefab's trigger box starts disabled.
		Scenes.Box(l_stonePrefab, 0.5f, 0.5f, true).enabled = false;
		StoneEnemy l_stonePrefabScript = l_stonePrefab.AddComponent<StoneEnemy>();
		l_stonePrefabScript.oneway = 1 << Scenes.OneWay;
		l_stonePrefabScript.m_gravity = 0.2f;
		Scenes.Sprite(Scenes.Obj("StoneSpawner", 6, 6)).AddComponent<stoneRespawnScrpt>().m_stone = l_stonePrefab;

		Engine.Run(50);
		StoneEnemy l_stone = Assert.Single(Object.FindObjectsOfType<StoneEnemy>());
		Assert.InRange(l_stone.transform.position.x, 5.85f, 6.15f);
		// After 50 frames the single stone is still at the spawner, at x 6 within 0.15 and y 6.
		Assert.Equal(6, l_stone.transform.position.y, 3);
		Assert.True(l_alienBody.transform.position.y > 3);
		// The alien is above y 3 with status 2 and an x velocity of 1, and the larva is moving at
		// (-1.5, -1.5).
		Assert.Equal((2, 1f), (l_alienAnimator.GetInteger("status"), l_alienBody.velocity.x));
		Assert.InRange(l_facehuggerBody.velocity.magnitude, 0.3f, 0.5f);
		Assert.Equal(new Vector2(-1.5f, -1.5f), l_larvaBody.velocity);

		Engine.Run(30);
		// 30 frames later the larva's velocity is (-3, -0.375).
		Assert.Equal(new Vector2(-3, -0.375f), l_larvaBody.velocity);

		HashSet<Rigidbody2D> l_shots = Shots(120);
		EnemyRunner[] l_runners = Object.FindObjectsOfType<EnemyRunner>();
		Assert.Equal(3, l_runners.Length);
		// After 120 more frames there are three runners, one cycle's count, all facing left and
		// past x 12.
		Assert.All(l_runners, r => Assert.True(r.transform.localScale.x == -1 && r.transform.position.x < 12));
		Assert.Contains(l_shots, s => s.name == "RunnerShot(Clone)");
		Assert.Equal((0, 6f), (l_alienAnimator.GetInteger("status"), l_alienBody.velocity.x));
		// The alien is back on the ground at y 0 with status 0, running at x velocity 6.
		Assert.InRange(l_alienBody.transform.position.y, -0.01f, 0.01f);
		Vector2 l_toPlayer = (new Vector2(2, 0.05f) - (Vector2)l_facehugger.transform.position).normalized;
		// The facehugger heads within a dot product of 0.95 of the player's start and moves faster
		// than 3.
		Assert.True(Vector2.Dot(l_facehuggerBody.velocity.normalized, l_toPlayer) > 0.95f && l_facehuggerBody.velocity.magnitude > 3);
		Assert.Equal(new Vector2(-0.75f, -3), l_larvaBody.velocity);
		Assert.Equal(90, l_larva.transform.eulerAngles.z, 3);
		// The larva has turned to 90 degrees, and the stone, now below y 2.8, has dropped through
		// the platform at y 3.
		Assert.True(l_stone.transform.position.y < 2.8f);

		// Without a player the larva waits for one.
		Object.Destroy(Object.FindObjectOfType<PlayerController>().gameObject);
		Engine.Run(5);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RunnerMeetsACliffByJumpingHoppingOrTurningAsRolled()
	{
		// Seed 16 rolls 0, 1, 2; each runner starts 0.1 further from its edge than the one before, so they meet it in that order.
		Random.InitState(16);
		Scenes.SidePlayer(0, 0.05f);
		EnemyRunner l_prefab = Runner(2);
		EnemyRunner[] l_runners = new EnemyRunner[3];
		float[] l_peaks = new float[3];
		for (int i = 0; i < 3; i++)
		{
			// Ledge i runs from -1 + 6i to 3 + 6i and runner i starts at 1.5 + 5.9i, which puts
			// the three runners 1.5, 1.6 and 1.7 from their right edges.
			Scenes.Block("Ledge" + i, -1 + 6 * i, 3 + 6 * i, 0, 2, Scenes.Solid);
			l_runners[i] = Object.Instantiate(l_prefab, new Vector3(1.5f + 5.9f * i, 0, 0), Quaternion.identity);
		}

		for (int l_frame = 0; l_frame < 90; l_frame++)
		{
			Engine.Frame();
			// Only each runner's highest y is kept, which tells a jump, a hop and a turn apart.
			for (int i = 0; i < 3; i++) l_peaks[i] = System.Math.Max(l_peaks[i], l_runners[i].transform.position.y);
		}

		Assert.InRange(l_peaks[0], 1.6f, 2);
		Assert.InRange(l_peaks[1], 0.1f, 0.4f);
		Assert.InRange(l_peaks[2], 0, 0.05f);
		// The third runner turned without leaving the ground, faces left and has moved back from
		// its start at x 13.3.
		Assert.True(l_runners[2].transform.localScale.x == -1 && l_runners[2].transform.position.x < 13.2f);
	}

	[Fact]
	public void RunnerSpawnerKeepsAtMostSixRunnersAliveThatShootFromInViewAndDieToShots()
	{
		Stage();
		RespawnEnemyRunner l_spawner = Scenes.Obj("RunnerSpawner", 6, 0.5f).AddComponent<RespawnEnemyRunner>();
		// Speed 0 keeps spawned runners where they appear, at x 6 inside the view.
		l_spawner.m_RunnerObject = Runner(0).gameObject;
		l_spawner.m_RunnerObject.tag = "Enemy";
		l_spawner.m_RunnerObject.AddComponent<EnemyManager>().health = 2;
		l_spawner.m_delayRunner = 0.05f;
		// A cycle count of 100 would allow far more runners, so the cap of six comes from the
		// spawner itself.
		l_spawner.m_countOnCycle = 100;
		l_spawner.m_invisibleFlag = true;
		l_spawner.m_shooterFlag = true;

		Engine.Run(60);
		EnemyRunner[] l_runners = Object.FindObjectsOfType<EnemyRunner>();
		Assert.Equal(6, l_runners.Length);

		Object.Destroy(l_runners[0].gameObject);
		Object.Destroy(l_runners[1].gameObject);
		Engine.Run(30);
		// After two runners are destroyed, the spawner refills to six within 30 frames.
		Assert.Equal(6, Object.FindObjectsOfType<EnemyRunner>().Length);

		// Spawned inside the view, they are seen: they shoot, and the ducking player's shots kill them.
		Assert.Contains(Shots(120), s => s.name == "RunnerShot(Clone)");
		Hold(120, KeyCode.DownArrow, KeyCode.X);
		// Unity's == on a destroyed object is true against null, so every runner counted after the
		// first 60 frames has died.
		Assert.All(l_runners, r => Assert.True(r == null));
		Assert.Empty(Engine.exceptions);
	}
}
