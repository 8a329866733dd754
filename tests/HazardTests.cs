/*
 * Checks level hazards, enemy projectiles and moving platforms in small scenes built by helpers
 * around a camera at (0, 2). Most objects get a sprite through Seen, which gives the camera
 * something to see in the only-while-seen checks. The tests run frames, hold keys and send
 * TakeDamage messages. They then compare animator parameters, positions, velocities and counts of
 * instantiated clones with expected values. Fire instantiates a prefab rotated about z; a rotation
 * of 90 turns a shot flying along its up toward negative x.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HazardTests : GameTest
{
	/// <summary>A camera at (0, 2), ground with its top at y 0 and the player standing at x.</summary>
	static void Stage(float x)
	{
		Camera();
		Scenes.Block("Ground", -20, 40, 0, 2, Scenes.Solid);
		Scenes.SidePlayer(x, 0.05f);
	}

	/// <summary>
	/// The while-seen checks measure against this camera, and tests move it to take objects out of
	/// view.
	/// </summary>
	static Camera Camera() => Scenes.Obj("Main Camera", 0, 2).AddComponent<Camera>();

	/// <summary>
	/// Adds a sprite renderer, which gives the camera something to see; the while-seen tests depend
	/// on it.
	/// </summary>
	static GameObject Seen(string name, float x, float y, Transform parent = null) => Scenes.Sprite(Scenes.Obj(name, x, y, parent));

	/// <summary>
	/// Bare objects at the origin, whose Animator parameters the hazard scripts set.
	/// </summary>
	static GameObject[] Animated(int count) => [.. Enumerable.Range(0, count).Select(i => Scenes.Obj("Animated", 0, 0).AddComponent<Animator>().gameObject)];

	static int[] States(GameObject[] jets) => [.. jets.Select(j => j.GetComponent<Animator>().GetInteger("flameState"))];

	static bool[] Started(GameObject[] tentacles) => [.. tentacles.Select(t => t.GetComponent<Animator>().GetBool("start"))];

	/// <summary>
	/// Counts only instantiated copies, which Unity names with a "(Clone)" suffix, never the prefab
	/// itself.
	/// </summary>
	static int Count(string prefab) => Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");

	/// <summary>
	/// The rotation is about z; 90 turns a local up direction to negative x.
	/// </summary>
	static T Fire<T>(GameObject prefab, float x, float y, float angle) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle)).GetComponent<T>();

	static void Hit(GameObject target, int times)
	{
		for (int i = 0; i < times; i++) target.SendMessage("TakeDamage");
	}

	static GameObject[] ThreeJetCycle(float x)
	{
		GameObject[] l_jets = Animated(3);
		// The cycle sits at y 2. The jets go to high, middle and second middle in that order,
		// which fixes the column order of the step table below.
		FlameCycle l_cycle = Seen("FlameCycle", x, 2).AddComponent<FlameCycle>();
		(l_cycle.m_flameHight, l_cycle.m_flameMidle, l_cycle.m_flameMidle2) = (l_jets[0], l_jets[1], l_jets[2]);
		return l_jets;
	}

	static Animator Tower(float x, bool left)
	{
		GameObject l_tower = Seen("Tower", x, 1);
		l_tower.AddComponent<FlameTowerTrigger>().m_flameL = left;
		return l_tower.AddComponent<Animator>();
	}

	/// <summary>A wall at x 6 that appears once the player passes x 2, exploding at two points.</summary>
	static GameObject AppearingWall()
	{
		GameObject l_wall = Seen("Wall", 6, 1);
		l_wall.tag = "Enemy";
		Scenes.Box(l_wall, 1, 2, true);
		l_wall.AddComponent<Animator>();
		wallDeadScript l_script = l_wall.AddComponent<wallDeadScript>();
		// The sensor at x 2 marks the point the player must pass. The two explosion points give
		// two explosion clones on death.
		l_script.m_playerSensore = Scenes.Obj("Sensor", 2, 0).transform;
		l_script.m_expPoints = [l_wall.transform, l_script.m_playerSensore];
		l_script.m_deathEffect = Engine.Prefab(new GameObject("WallExplosion"));
		return l_wall;
	}

	/// <summary>A water shell flying along its up at 4; a whole one bursts into three parts.</summary>
	static GameObject Shell(bool part)
	{
		GameObject l_shell = Scenes.ShotPrefab<ProjectileEnemyWhaterShooter>("Shell", 4, "Enemy");
		ProjectileEnemyWhaterShooter l_script = l_shell.GetComponent<ProjectileEnemyWhaterShooter>();
		l_script.m_part = part;
		l_script.m_expl = Engine.Prefab(new GameObject("Burst"));
		// A whole shell's part prefab is itself a part shell, so the recursion stops after one
		// level.
		if (!part) l_script.m_partProjectile = Shell(true);
		return l_shell;
	}

	/// <summary>A solid deck two wide with its top at y, under a moving object.</summary>
	static void Deck(Transform parent, float y, float height)
	{
		// The deck is centred half its height below y, so its top lies exactly at y. As a child it
		// moves with its parent.
		GameObject l_deck = Scenes.Obj("Deck", parent.position.x, y - height / 2, parent);
		l_deck.layer = Scenes.Solid;
		Scenes.Box(l_deck, 2, height);
	}

	[Fact]
	public void TowersAndTentaclesActWhileSeenAndTheWallAppearsBehindThePlayerAndFallsToShots()
	{
		Stage(0);
		GameObject[] l_tentacles = Animated(3);
		Animator l_towerLeft = Tower(0, true), l_towerRight = Tower(2.6f, false);
		Seen("Tentacles", -3, 3).AddComponent<tentaclesScript>().m_tentacleObjects = l_tentacles;
		GameObject l_wall = AppearingWall();

		// Two frames let the left tower, with the player at x 0, raise flameL.
		Engine.Run(2);
		Assert.True(l_towerLeft.GetBool("flameL"));
		// After thirty frames walking right, the left tower's flags are down and the right tower's
		// flame is on. The wall, whose sensor the player has now passed, reports status 2.
		Hold(30, KeyCode.RightArrow);
		Assert.Equal((false, false, true), (l_towerLeft.GetBool("flameL"), l_towerLeft.GetBool("flame"), l_towerRight.GetBool("flame")));
		Assert.Equal(2, l_wall.GetComponent<Animator>().GetInteger("status"));
		// Sixty frames of firing start the middle tentacle; after sixty more the first one runs
		// instead, and the wall has fallen with two explosions.
		Hold(60, KeyCode.X);
		Assert.Equal([false, true, false], Started(l_tentacles));
		Hold(60, KeyCode.X);
		Assert.Equal([true, false, false], Started(l_tentacles));
		Assert.Equal((false, 2), ((bool)l_wall, Count("WallExplosion")));

		// Without a player the towers wait for one.
		Object.Destroy(Object.FindObjectOfType<PlayerController>().gameObject);
		Engine.Run(5);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FlameCyclesStepEveryOnePointFourSecondsInTurnOnlyWhileSeen()
	{
		Camera();
		// Jets 0 to 2 belong to the three-jet cycle at x 0, jet 3 to FlameCycle1 and jets 4 and 5
		// to FlameCycle2. The second three-jet cycle sits out of view at x 30.
		GameObject[] l_jets = [.. ThreeJetCycle(0), .. Animated(3)], l_hidden = ThreeJetCycle(30);
		Seen("FlameCycle1", 2, 2).AddComponent<FlameCycle1>().m_flameHeight = l_jets[3];
		FlameCycle2 l_cycle2 = Seen("FlameCycle2", 4, 2).AddComponent<FlameCycle2>();
		(l_cycle2.m_flameMidle, l_cycle2.m_flameMidle2) = (l_jets[4], l_jets[5]);

		Engine.Run(80);
		Assert.Equal(new int[6], States(l_jets));
		// The rows are the states at frames 95, 180, 265 and 350. The three-jet cycle lights one
		// jet per step (the first at 1, the others at 2). FlameCycle1 alternates between 1 and 0,
		// and FlameCycle2 alternates its jets at 2.
		int[][] l_steps = [[1, 0, 0, 1, 2, 0], [0, 2, 0, 0, 0, 2], [0, 0, 2, 1, 2, 0], [1, 0, 0, 0, 0, 2]];
		for (int i = 0; i < l_steps.Length; i++)
		{
			Engine.Run(i == 0 ? 15 : 85);
			Assert.Equal(l_steps[i], States(l_jets));
		}
		// The cycle out of view never steps.
		Assert.Equal(new int[3], States(l_hidden));
	}

	[Fact]
	public void WallsFallOnTheSixthHitAndTheWallIgnoresHitsBeforeItAppears()
	{
		Stage(0);
		deadWallStaticScript l_static = Scenes.Obj("StaticWall", 4, 1).AddComponent<deadWallStaticScript>();
		l_static.m_expPoints = [l_static.transform];
		l_static.m_deathEffect = Engine.Prefab(new GameObject("StaticExplosion"));
		GameObject l_wall = AppearingWall();
		// One frame lets the scripts start before any hits.
		Engine.Run(1);

		Hit(l_static.gameObject, 5);
		// The appearing wall takes six hits before the player passes x 2 and must survive them.
		Hit(l_wall, 6);
		Engine.Run(1);
		Assert.True(l_static);
		Hit(l_static.gameObject, 1);
		Engine.Run(1);
		// The sixth hit destroys the static wall with one explosion, at its single point.
		Assert.Equal((false, 1, true), ((bool)l_static, Count("StaticExplosion"), (bool)l_wall));
		// Walking right past x 2 makes the wall appear. From then on six hits destroy it, leaving
		// two explosions.
		Hold(30, KeyCode.RightArrow);
		Hit(l_wall, 5);
		Engine.Run(1);
		Assert.True(l_wall);
		Hit(l_wall, 1);
		Engine.Run(1);
		Assert.Equal((false, 2), ((bool)l_wall, Count("WallExplosion")));
	}

	[Fact]
	public void EnemyShotsKillThePlayerSplitAtTheirPointAndThePlasmaBallIsShotDown()
	{
		Stage(0);
		GameObject l_plasma = Scenes.ShotPrefab<ProjectileEnemyPlasmaBall>("Plasma", 1, "Enemy");
		l_plasma.GetComponent<ProjectileEnemyPlasmaBall>().deathEffect = Scenes.EffectPrefab<EnemyDeathEffect>("PlasmaExplosion");
		// A trigger tagged ExplosionPoint at (3, 3), where a whole shell splits.
		Scenes.Box(Scenes.Obj("ExplosionPoint", 3, 3), 0.4f, 0.4f, true).tag = "ExplosionPoint";
		Fire<Transform>(l_plasma, 5, 1.25f, 90);
		// The shell starts at (6, 3), level with the point, and flies left at 4.
		Fire<Transform>(Shell(false), 6, 3, 90);

		Hold(90, KeyCode.X);
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemyPlasmaBall>());
		ProjectileEnemyWhaterShooter[] l_fragments = Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>();
		// The split leaves three fragments with x velocities -2.6, 0 and 2.6, and one burst.
		Assert.Equal([-2.6, 0, 2.6], l_fragments.Select(f => Math.Round(f.GetComponent<Rigidbody2D>().velocity.x, 1)).Order());
		Assert.Equal(1, Count("Burst"));

		// A shot at speed 8 from x 6 toward the player at x 0 must kill him within 60 frames.
		// After 120 more frames no ProjectileEnemy is left.
		Fire<Transform>(Scenes.ShotPrefab<ProjectileEnemy>("EnemyShot", 8, "Enemy"), 6, 1, 90);
		Engine.Run(60);
		Assert.Single(Object.FindObjectsOfType<playerDeathEffect>());
		Engine.Run(120);
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemy>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PlasmaBallFallsOnTheThirdHitAndVanishesWithoutEffectOnThePlayer()
	{
		Stage(0);
		GameObject l_prefab = Scenes.ShotPrefab<ProjectileEnemyPlasmaBall>("Plasma", 0);
		l_prefab.GetComponent<ProjectileEnemyPlasmaBall>().deathEffect = Engine.Prefab(new GameObject("PlasmaExplosion"));
		GameObject l_ball = Fire<Transform>(l_prefab, 4, 4, 0).gameObject;
		// A second ball flies left at 2 from x 1.5 into the player.
		Fire<ProjectileEnemyPlasmaBall>(l_prefab, 1.5f, 1, 90).movespeed = 2;
		Engine.Run(1);

		// Two hits leave the ball standing; the third destroys it with one explosion.
		Hit(l_ball, 2);
		Engine.Run(1);
		Assert.True(l_ball);
		Hit(l_ball, 1);
		Engine.Run(1);
		Assert.Equal((false, 1), ((bool)l_ball, Count("PlasmaExplosion")));
		Engine.Run(40);
		// The ball that reached the player is gone, and the explosion count stays at 1, so
		// touching the player spawns no effect.
		Assert.Equal((0, 1), (Object.FindObjectsOfType<ProjectileEnemyPlasmaBall>().Length, Count("PlasmaExplosion")));
	}

	[Fact]
	public void WaterShellPartsPassTheExplosionPointAndAShellWithoutBurstJustVanishes()
	{
		Scenes.Box(Scenes.Obj("ExplosionPoint", 0, 0), 0.4f, 8, true).tag = "ExplosionPoint";
		// A part shell flies left at 4 from x 1 through the point; 30 frames carry it past x -0.5.
		ProjectileEnemyWhaterShooter l_part = Fire<ProjectileEnemyWhaterShooter>(Shell(true), 1, 1, 90);
		// With m_expl null, the whole shell vanishes at the point, leaving no fragments and no
		// burst.
		Fire<ProjectileEnemyWhaterShooter>(Shell(false), 1, -1, 90).m_expl = null;

		Engine.Run(30);
		Assert.True(l_part.transform.position.x < -0.5f);
		Assert.Equal([l_part], Object.FindObjectsOfType<ProjectileEnemyWhaterShooter>());
		Assert.Equal(0, Count("Burst"));
	}

	[Fact]
	public void BossFourBulletIsPulledTowardThePlayerAndGoesOnTouch()
	{
		Stage(0);
		// The bullet starts 4 to the right of and 4 above the player at (0, 0.05). The pull is
		// therefore diagonal, and the x and y velocities stay equal.
		Rigidbody2D l_bullet = Fire<Rigidbody2D>(Scenes.ShotPrefab<boss4bulletScript>("Bullet", 0), 4, 4.05f, 0);
		l_bullet.mass = 0.01f;

		Engine.Run(60);
		Assert.True(l_bullet.velocity.x < -0.6f);
		Assert.Equal(l_bullet.velocity.x, l_bullet.velocity.y, 4);
		// Within 150 more frames it touches the player and is destroyed.
		Engine.Run(150);
		Assert.False(l_bullet);
	}

	[Fact]
	public void BossSixShotsFlySidewaysAndDownAndArePushedUpBySolid()
	{
		GameObject l_prefab = Scenes.ShotPrefab<boss6projectile>("Boss6Shot", 4);
		boss6projectile l_left = Fire<boss6projectile>(l_prefab, 0, 4, 0), l_right = Fire<boss6projectile>(l_prefab, 0, 4, 0);
		// From speed 4, Left and Right set velocities of (-4, -2) and (4, -2).
		l_left.Left();
		l_right.Right();
		(Vector2, Vector2) Velocities() => (l_left.GetComponent<Rigidbody2D>().velocity, l_right.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal((new Vector2(-4, -2), new Vector2(4, -2)), Velocities());
		// The rock tagged solid lies in the left shot's path. After 20 frames that shot's downward
		// speed is 0, while the right shot keeps falling.
		Scenes.Box(Scenes.Obj("Rock", -1, 3.5f), 0.5f, 0.5f, true).tag = "solid";

		Engine.Run(20);
		Assert.Equal((new Vector2(-4, 0), new Vector2(4, -2)), Velocities());
	}

	[Fact]
	public void UfoShotWaitsThenGoesSidewaysDownAndBackAndGoesWithTheBoss()
	{
		GameObject l_boss = Scenes.Obj("Boss5", 0, 8);
		// A boss5 must exist, because the shots are removed once it is gone.
		l_boss.AddComponent<Animator>();
		l_boss.AddComponent<boss5>();
		GameObject l_prefab = Engine.Prefab(new GameObject("Ufo"));
		l_prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
		l_prefab.AddComponent<Animator>();
		l_prefab.AddComponent<ufo5projectile>();
		Transform[] l_shots = [Fire<Transform>(l_prefab, 0, 3, 0), Fire<Transform>(l_prefab, 0, 3, 0)];
		// Each shot gets check points at x 4, 0, 0 and -4. The flag is true only for the first
		// shot, and the second one mirrors its x.
		for (int i = 0; i < 2; i++) l_shots[i].GetComponent<ufo5projectile>().Initilise([.. new[] { 4, 0, 0, -4 }.Select(x => Scenes.Obj("CheckPoint", x, 0).transform)], i == 0);

		// The shots hold still for the first 12 frames. By frame 40 they have moved apart sideways
		// at y 3; by 70 they have reached |x| 4 and are descending; by 110 they are heading back
		// inward near y 0.
		Engine.Run(12);
		Assert.All(l_shots, s => Assert.Equal(new Vector3(0, 3, 0), s.position));
		Engine.Run(28);
		Assert.True(l_shots[0].position.x < -1 && l_shots[0].position.y == 3 && l_shots[1].position.x == -l_shots[0].position.x);
		Engine.Run(30);
		Assert.All(l_shots, s => Assert.True(Math.Abs(s.position.x) is >= 4 and < 4.11f && s.position.y is > 0.1f and < 2.9f));
		Engine.Run(40);
		Assert.All(l_shots, s => Assert.True(Math.Abs(s.position.x) is > 1 and < 3.9f && s.position.y is > -0.11f and <= 0));
		Object.Destroy(l_boss);
		// Destroying the boss removes both shots within two frames.
		Engine.Run(2);
		Assert.All(l_shots, s => Assert.False(s));
	}

	[Fact]
	public void TheMovingPlatformCarriesThePlayerStandingOnItButNotWhileHeJumps()
	{
		Camera();
		Transform l_rock = Scenes.Obj("Platform", 0, 0).transform;
		Scenes.Box(l_rock.gameObject, 2, 0.6f, true, -0.1f);
		Deck(l_rock, 0, 0.5f);
		GameObject l_bridge = Seen("MobileBridge", -1, 0);
		Scenes.Box(l_bridge, 4, 1, true);
		l_bridge.AddComponent<mobileBridge>().m_rockObj = l_rock.gameObject;
		Transform l_player = Scenes.SidePlayer(0, 0.05f).transform;
		l_rock.gameObject.AddComponent<MovingPlatform>().m_player = l_player.gameObject;

		// In 60 frames the platform moves to x -2 and carries the standing player with it.
		Engine.Run(60);
		Assert.Equal(-2, l_rock.position.x, 1);
		Assert.Equal(l_rock.position.x, l_player.position.x, 3);
		// While the player jumps with Z for 20 frames, he stays at -2 and the platform goes on
		// past -2.5.
		Hold(20, KeyCode.Z);
		Assert.Equal(-2, l_player.position.x, 1);
		Assert.True(l_rock.position.x < -2.5f);
		Engine.Run(60);
		// After the landing the offset is recorded. Thirty frames later the platform has moved 1
		// to the right, and the offset is unchanged.
		float l_offset = l_player.position.x - l_rock.position.x, l_x = l_rock.position.x;
		Engine.Run(30);
		Assert.Equal(l_x + 1, l_rock.position.x, 2);
		Assert.Equal(l_offset, l_player.position.x - l_rock.position.x, 3);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A rail car at x 0 (deck top at 1, 2 wide) moving right at 3 between walls at -3 and 3.</summary>
	static Transform RailCar()
	{
		Camera();
		// The walls are on layer 10, the bit the m_wall mask selects, and span -5 to -3 and 3 to
		// 5.
		Scenes.Block("LeftWall", -5, -3, 2, 2, 10);
		Scenes.Block("RightWall", 3, 5, 2, 2, 10);
		Transform l_car = Seen("RailCar", 0, 0.6f).transform;
		Scenes.Box(l_car.gameObject, 2, 1.2f, true);
		// Without gravity, the car moves only by the velocity its script sets.
		l_car.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		l_car.gameObject.AddComponent<Animator>();
		Deck(l_car, 1, 1);
		railcarscript l_script = l_car.gameObject.AddComponent<railcarscript>();
		(l_script.m_movespeed, l_script.m_wall) = (3, 1 << 10);
		(l_script.m_leftSensore, l_script.m_rightSensore) = (Scenes.Obj("Sensor", -1.05f, 0.6f, l_car).transform, Scenes.Obj("Sensor", 1.05f, 0.6f, l_car).transform);
		// The vision sensors are children at the car's ends and carry sprites.
		l_script.m_visionSensoreLeft = Seen("Vision", -1, 1, l_car).AddComponent<visionSensore>();
		l_script.m_visionSensoreRight = Seen("Vision", 1, 1, l_car).AddComponent<visionSensore>();
		return l_car;
	}

	[Fact]
	public void TheRailCarStartsWhenThePlayerLandsOnItAndCarriesHimBetweenTheWalls()
	{
		Transform l_car = RailCar();
		Rigidbody2D l_body = l_car.GetComponent<Rigidbody2D>();
		// The player drops from y 3 onto the deck top at 1.
		Transform l_player = Scenes.SidePlayer(0, 3).transform;

		Engine.Run(10);
		Assert.Equal(0, l_car.position.x);
		// Speed 3 at every check: rightward at frame 40, leftward at frame 90 after reaching the
		// right wall, rightward at frame 150. Each time the player's x matches the car's.
		foreach ((int frames, int direction) in new[] { (30, 1), (50, -1), (60, 1) })
		{
			Engine.Run(frames);
			Assert.Equal(direction * 3, l_body.velocity.x);
			Assert.Equal(l_car.position.x, l_player.position.x, 3);
		}
	}

	[Fact]
	public void TheRailCarLeavesBehindAPlayerStandingBesideIt()
	{
		Transform l_car = RailCar();
		// A ledge left of the car, with its top at 1, holds the player at x -1.3, beside the car's
		// left edge at -1.
		Scenes.Block("Ledge", -3, -1, 1, 1, Scenes.Solid);
		Transform l_player = Scenes.SidePlayer(-1.3f, 1.05f).transform;

		Engine.Run(20);
		// The car has moved right past 0.9 while the player stays where he was.
		Assert.True(l_car.position.x > 0.9f);
		Assert.Equal(-1.3f, l_player.position.x, 3);
	}

	[Fact]
	public void TheBridgeFallsPartByPartEveryHalfSecondOnceThePlayerReachesIt()
	{
		Camera();
		Scenes.Block("Ground", -10, 0, 0, 2, Scenes.Solid);
		Scenes.Block("FarGround", 4, 20, 0, 2, Scenes.Solid);
		AudioSource l_sound = Engine.Prefab(new GameObject("BridgeExplosion")).AddComponent<AudioSource>();
		l_sound.clip = Scenes.Clip("boom", 1);
		bridgeDestroy l_bridge = Scenes.Obj("Bridge", 0, 0).AddComponent<bridgeDestroy>();
		// Two solid parts, from 0 to 2 and from 2 to 4, fill the gap between the grounds.
		l_bridge.m_part = [Scenes.Block("BridgePart", 0, 2, 0, 0.5f, Scenes.Solid), Scenes.Block("BridgePart", 2, 4, 0, 0.5f, Scenes.Solid)];
		foreach (GameObject l_part in l_bridge.m_part)
		{
			// Each part explodes at two points, both its own transform, using the prefab that
			// plays the clip.
			destroyPartBridge l_script = l_part.AddComponent<destroyPartBridge>();
			(l_script.m_deathEffect, l_script.m_expPoints) = (l_sound.gameObject, [l_part.transform, l_part.transform]);
		}
		Transform l_player = Scenes.SidePlayer(-1, 0.05f).transform;
		// Counts the sources now playing the one-second clip.
		int Playing() => Object.FindObjectsOfType<AudioSource>().Count(a => a.clip == l_sound.clip && a.isPlaying);

		Hold(50, KeyCode.RightArrow);
		// After 50 frames walking right, the first part is gone with two explosions, one of them
		// playing. The second part still stands.
		Assert.Equal((false, true, 2, 1), ((bool)l_bridge.m_part[0], (bool)l_bridge.m_part[1], Count("BridgeExplosion"), Playing()));
		Hold(20, KeyCode.RightArrow);
		Engine.Run(15);
		// After 35 more frames, the second part and the bridge are gone too, with four explosions
		// and two playing. The player still stands at y about 0.05.
		Assert.Equal((false, false, 4, 2), ((bool)l_bridge.m_part[1], (bool)l_bridge, Count("BridgeExplosion"), Playing()));
		Assert.Equal(0.05f, l_player.position.y, 1);
	}

	[Fact]
	public void TheFireBridgeMovesItsFiresAgainstEachOtherAndTurnsThemPastItsEdgesOnlyWhileSeen()
	{
		Camera l_camera = Camera();
		GameObject l_bridge = Seen("FireBridge", 0, 3);
		Scenes.Box(l_bridge, 4, 1, true);
		fireBridge l_script = l_bridge.AddComponent<fireBridge>();
		(l_script.m_fire1, l_script.m_fire2) = (Scenes.Obj("Fire", -1.5f, 3).transform, Scenes.Obj("Fire", 1.5f, 3).transform);

		// After 120 frames the fires have swapped sides: the first lies between 1.4 and 1.7, and
		// the second mirrors it.
		Engine.Run(120);
		Assert.InRange(l_script.m_fire1.position.x, 1.4f, 1.7f);
		Assert.Equal(-l_script.m_fire1.position.x, l_script.m_fire2.position.x, 3);
		// Moving the camera to x 50 takes the bridge out of view, and after that the fires stay
		// put.
		l_camera.transform.position = new Vector3(50, 2, 0);
		Engine.Run(1);
		float l_x = l_script.m_fire1.position.x;
		Engine.Run(30);
		Assert.Equal(l_x, l_script.m_fire1.position.x);
	}
}
