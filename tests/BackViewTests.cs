/*
 * Drives the back-view level through the engine loop and checks the player's moves, the shell
 * collider that changes with standing, ducking and jumping, dying and respawning, and the shots
 * and enemies around the player. Most tests start from LoadBackView, which loads the "contra2"
 * scene and adds a save object before one frame runs. They then feed keys with Hold, advance time
 * with Engine.Run or Engine.Frame, and assert on the scene. ShotAngle turns a shot's velocity into
 * degrees from straight up, and Shoot and BackEnemyPrefab build shots and enemies in code. Several
 * tests end by checking that Engine.exceptions is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BackViewTests : GameTest
{
	[Fact]
	public void BackViewPlayerMovesJumpsDucksFiresAtItsAngleAndWalksIntoTheNextDoorOnceTheDoorIsGone()
	{
		PlayerControllerBack l_player = LoadBackView();
		GameObject l_shell = l_player.m_shell;
		Assert.Equal(1.314f, Object.FindObjectOfType<Camera>().aspect, 3);
		Hold(20, KeyCode.UpArrow);
		Assert.Equal(0.05f, l_player.transform.position.y, 2);

		// Firing for 240 frames from the starting place removes the scene's door.
		Hold(240, KeyCode.X);
		Assert.Null(Object.FindObjectOfType<DoorScript>());

		Hold(30, KeyCode.LeftArrow);
		Assert.Equal((-2f, -1f), ((float)Math.Round(l_player.transform.position.x, 1), l_player.transform.localScale.x));
		Hold(1, KeyCode.X);
		Engine.Frame();
		// At x -2 the shot leans -20°. ShotAngle gives atan2(-vx, vy), so a negative angle means
		// vx > 0: the shot tilts right, back toward the middle.
		Assert.Equal(-20, ShotAngle(Assert.Single(Object.FindObjectsOfType<ProjecttileBack>())));
		Hold(10, KeyCode.Z);
		Assert.True(l_player.transform.position.y > 1);
		// The shell has three states. In the air it is tagged shelllevel3 with height 0.792. While
		// ducking it is shelllevel1 at 1.178. Standing, a frame after the down key is let go, it
		// is shelllevel2 at 1.6.
		Assert.Equal(("shelllevel3", 0.792f), (l_shell.tag, l_shell.GetComponent<BoxCollider2D>().size.y));
		Engine.Run(60);
		Hold(5, KeyCode.DownArrow);
		Assert.Equal(("shelllevel1", 1.178f), (l_shell.tag, l_shell.GetComponent<BoxCollider2D>().size.y));
		Engine.Frame();
		Assert.Equal(("shelllevel2", 1.6f), (l_shell.tag, l_shell.GetComponent<BoxCollider2D>().size.y));

		Hold(150, KeyCode.UpArrow);
		// After 150 frames of walking up, the first background element sorts at 10, a new door
		// named Door1(Clone) stands in the scene, and the player is back on the ground.
		BackgroundSwitch l_switch = Object.FindObjectOfType<BackgroundSwitch>();
		Assert.Equal(10, l_switch.levelBackgroundElements[0].GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("Door1(Clone)", Object.FindObjectOfType<DoorScript>().name);
		Assert.InRange(l_player.transform.position.y, 0.05f, 0.15f);

		// With pixels finer than a frame's step, a wall on the left stops it under two pixels short (its left edge is 0.4 left of x).
		Scenes.Block("Wall", -5, -3, 3, 3, Scenes.Solid);
		l_player.pixelSize = 0.02f;
		Hold(60, KeyCode.LeftArrow);
		// -2.6 is the x at which the player's left edge, 0.4 left of it, meets the wall's right
		// edge at -3. -2.56 is two 0.02 pixels to the right of that.
		Assert.InRange(l_player.transform.position.x, -2.6f, -2.56f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BackViewPlayerDiesOnlyStandingRespawnsUntouchableAndEndsTheGameWithItsLastLife()
	{
		// With two lives, one death leaves 1 and a second ends the game.
		PlayerControllerBack l_player = LoadBackView(2);
		saveDataObject l_save = Object.FindObjectOfType<saveDataObject>();
		// The enemy is parked out of reach at y 20 and moved onto the player whenever a touch is
		// wanted.
		GameObject l_enemy = Scenes.Box(Scenes.Obj("Enemy", 0, 20), 1, 1, true).gameObject;
		l_enemy.tag = "Enemy";
		Hold(5, KeyCode.DownArrow);
		// A touch while the player ducks costs no life: the count is still 2 two frames later.
		l_enemy.transform.position = l_player.transform.position;
		Hold(2, KeyCode.DownArrow);
		Assert.Equal(2, l_save.m_currentLiveCount);
		l_enemy.transform.position = new Vector3(0, 20, 0);

		// The life is lost within these 140 frames of walking right with the enemy away, after
		// which a death effect exists and the player's sprite is hidden.
		Hold(140, KeyCode.RightArrow);
		Assert.Equal(1, l_save.m_currentLiveCount);
		Assert.NotNull(Object.FindObjectOfType<playerDeathEffectBack>());
		Assert.False(l_player.GetComponent<SpriteRenderer>().enabled);
		Engine.Run(200);
		// After 200 more frames the player is back at x 0.
		Assert.Equal(0, l_player.transform.position.x, 2);
		bool l_shown = l_player.GetComponent<SpriteRenderer>().enabled;
		// While untouchable, the sprite's shown state flips from one frame to the next, and a
		// touch takes no life.
		l_enemy.transform.position = l_player.transform.position;
		Engine.Frame();
		Assert.NotEqual(l_shown, l_player.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(1, l_save.m_currentLiveCount);

		l_enemy.transform.position = new Vector3(0, 20, 0);
		// 110 frames later the sprite stays shown, and the next touch takes the last life, which
		// loads textareaContinue.
		Engine.Run(110);
		Assert.True(l_player.GetComponent<SpriteRenderer>().enabled);
		l_enemy.transform.position = l_player.transform.position;
		Engine.Frame();
		Assert.Equal(0, l_save.m_currentLiveCount);
		Assert.Equal("textareaContinue", Engine.sceneName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ShotsLeaveAtTheAngleOfThePlayersPlaceOnTheGround()
	{
		PlayerControllerBack l_player = LoadBackView();
		// The angles mirror about x 0: 5.7 gives 52 and -5.7 gives -52. By ShotAngle's sign, a
		// shot always leans toward the middle.
		foreach ((float x, int angle) in new[] { (5.7f, 52), (3.3f, 30), (0f, 0), (-3.3f, -30), (-5.7f, -52) })
		{
			l_player.transform.position = new Vector3(x, 0.05f, 0);
			Hold(1, KeyCode.X);
			Engine.Frame();
			ProjecttileBack l_shot = Object.FindObjectOfType<ProjecttileBack>();
			Assert.Equal(angle, ShotAngle(l_shot));
			Object.Destroy(l_shot.gameObject);
			Engine.Run(12);
		}
	}

	[Fact]
	public void EachWeaponFiresInTheBackViewAndTheSpreadFansOutEvenWhileDucking()
	{
		PlayerControllerBack l_player = LoadBackView();
		// Weapon types 0, 1, 2 and 4 each fire a single shot from their own prefab, told apart by
		// the clone's name, 12 frames after each change.
		foreach ((int type, string shot) in new[] { (0, "ShotR(Clone)"), (1, "ShotM(Clone)"), (2, "ShotF(Clone)"), (4, "ShotL(Clone)") })
		{
			l_player.ChangeWeapon(type);
			Engine.Run(12);
			Hold(1, KeyCode.X);
			Engine.Frame();
			ProjecttileBack l_shot = Assert.Single(Object.FindObjectsOfType<ProjecttileBack>());
			Assert.Equal(shot, l_shot.name);
			Object.Destroy(l_shot.gameObject);
		}
		// Type 3 fans five shots 15° apart, from -30 to 30, with down held before, during and
		// after the fire key.
		l_player.ChangeWeapon(3);
		Hold(12, KeyCode.DownArrow);
		Hold(1, KeyCode.DownArrow, KeyCode.X);
		Hold(1, KeyCode.DownArrow);
		Assert.Equal(new[] { -30, -15, 0, 15, 30 }, Object.FindObjectsOfType<ProjecttileBack>().Select(ShotAngle).OrderBy(a => a));
	}

	[Fact]
	public void ShotsStopOnlyAtTheShellOfTheirLevelAndEnemyShotsOnlyAtTheStandingShell()
	{
		GameObject l_playerShot = Scenes.ShotPrefab<ProjecttileBack>("Shot", 8);
		GameObject l_enemyShot = Scenes.ShotPrefab<ProjectileEnemyBack>("EnemyShot", 8, "Enemy");
		// Level 0 is an enemy shot; levels 1 to 3 are the player's, each facing shells of levels 1 to 3.
		GameObject[,] l_shots = new GameObject[4, 4];
		for (int level = 0; level < 4; level++)
		{
			for (int shell = 1; shell < 4; shell++)
			{
				// The column x = level * 4 + shell gives each of the twelve pairs its own x from 1
				// to 15, one unit apart, so 0.5-wide shells of different pairs never share an x.
				Vector3 l_place = new Vector3(level * 4 + shell, 2, 0);
				Scenes.Box(Scenes.Obj("Shell", l_place.x, 3), 0.5f, 0.5f, true).tag = "shelllevel" + shell;
				l_shots[level, shell] = Object.Instantiate(level == 0 ? l_enemyShot : l_playerShot, l_place, Quaternion.identity);
				l_shots[level, shell].GetComponent<ProjecttileBack>()?.SetLevel(level);
			}
		}
		Engine.Run(20);
		for (int level = 0; level < 4; level++)
		{
			// A shot survives 20 frames unless its shell stops it. A player shot of level L stops
			// only at shelllevel L, and the enemy shot (level 0) stops only at shelllevel2. For
			// example, level 1 at shell 2 survives, but level 0 at shell 2 does not.
			for (int shell = 1; shell < 4; shell++) Assert.Equal(level != shell && (level > 0 || shell != 2), l_shots[level, shell] != null);
		}
	}

	[Fact]
	public void SphereAndCannonTakeHitsOnlyWhenOpenTheCannonFiresAtThePlayerAndTheSphereOpensTheDoor()
	{
		PlayerControllerBack l_player = LoadBackView();
		EnemySphere l_sphere = Object.FindObjectOfType<EnemySphere>();
		// The cannon at (-3, 5) shares the sphere's tag and fires its own enemy shot prefab.
		GameObject l_cannonObject = Scenes.Sprite(Scenes.Obj("Cannon", -3, 5));
		l_cannonObject.tag = "EnemySphere";
		Scenes.Box(l_cannonObject, 1, 1, true);
		l_cannonObject.AddComponent<Animator>();
		EnemySphereCannon l_cannon = l_cannonObject.AddComponent<EnemySphereCannon>();
		l_cannon.m_basicProjectile = Scenes.ShotPrefab<ProjectileEnemyBack>("CannonShot", 4, "Enemy");
		// Eight level-2 shots are placed on each target in the first frame.
		Shoot(l_player, 8, l_sphere, l_cannon);
		Engine.Run(40);
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemyBack>());
		Engine.Run(20);
		Vector2 l_aim = Assert.Single(Object.FindObjectsOfType<ProjectileEnemyBack>()).GetComponent<Rigidbody2D>().velocity;
		// The x/y ratio is -3/4.95. From the cannon at (-3, 5) to the player near (0, 0.05) is 3
		// right and 4.95 down, and y < 0 rules out the opposite direction.
		Assert.Equal(-3 / 4.95f, l_aim.x / l_aim.y, 2);
		Assert.True(l_aim.y < 0);

		Shoot(l_player, 7, l_sphere, l_cannon);
		Engine.Run(2);
		Assert.False(l_sphere.GetComponent<Animator>().GetBool("dead") || l_cannonObject.GetComponent<Animator>().GetBool("dead"));
		// Seven hits leave both targets alive and an eighth kills both, so the first eight, placed
		// 60 frames earlier, counted for nothing.
		Shoot(l_player, 1, l_sphere, l_cannon);
		Engine.Run(2);
		Assert.True(l_sphere.GetComponent<Animator>().GetBool("dead") && l_cannonObject.GetComponent<Animator>().GetBool("dead"));
		Engine.Run(20);
		// The death effect appears between 20 and 25 frames after the kill, and the door is gone
		// 26 frames after that.
		Assert.Null(Object.FindObjectOfType<EnemyBackDeathEffect>());
		Engine.Run(5);
		Assert.NotNull(Object.FindObjectOfType<EnemyBackDeathEffect>());
		Assert.NotNull(Object.FindObjectOfType<DoorScript>());
		Engine.Run(26);
		Assert.Null(Object.FindObjectOfType<DoorScript>());
		Engine.Run(120);
		Assert.Empty(Object.FindObjectsOfType<ProjectileEnemyBack>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SpawnAreaKeepsOneHoppingRunnerAndJumperThatDieToAShotShootThePlayerAndGoWithTheArea()
	{
		PlayerControllerBack l_player = LoadBackView();
		// A solid ledge from x -2 to 2, under the spawn area at y 3.5.
		Scenes.Block("Ledge", -2, 2, 3, 0.5f, Scenes.Solid);
		RespawnAreaScript l_area = Scenes.Obj("SpawnArea", 0, 3.5f).AddComponent<RespawnAreaScript>();
		l_area.m_greenRunnerObject = BackEnemyPrefab<EnemyBack>("Runner");
		l_area.m_jumperObject = BackEnemyPrefab<EnemyJumper>("Jumper");
		l_area.m_greenRunnerCount = l_area.m_jumperCount = 1;
		l_area.m_delayGreenRunner = l_area.m_delayJumper = 1;
		float l_top = 0;
		// Engine.Frame runs after each pass, so the first check sees the scene before any frame.
		// Each frame, l_top takes the lower of the two enemies' heights, with 0 when one is
		// missing. Passing 3.52 therefore means both stood above it in the same frame.
		for (int i = 0; i < 70; i++, Engine.Frame())
		{
			l_top = Math.Max(l_top, Math.Min(Object.FindObjectOfType<EnemyJumper>()?.transform.position.y ?? 0, Object.FindObjectOfType<EnemyBack>()?.transform.position.y ?? 0));
		}
		Assert.True(l_top > 3.52f);
		Assert.Single(Object.FindObjectsOfType<EnemyJumper>());
		Assert.Single(Object.FindObjectsOfType<EnemyBack>());

		// Thirty frames of fire kill both enemies and leave two death effects. Forty frames later
		// the area holds one of each again.
		Hold(30, KeyCode.X);
		Assert.Empty(Object.FindObjectsOfType<EnemyJumper>());
		Assert.Empty(Object.FindObjectsOfType<EnemyBack>());
		Assert.Equal(2, Object.FindObjectsOfType<EnemyBackDeathEffect>().Length);
		Engine.Run(40);
		Assert.Single(Object.FindObjectsOfType<EnemyJumper>());
		Assert.Single(Object.FindObjectsOfType<EnemyBack>());
		// Waits up to 200 frames for the first enemy shot, then one more frame, by which both
		// enemies have fired straight down at (0, -4).
		for (int i = 0; i < 200 && Object.FindObjectsOfType<ProjectileEnemyBack>().Length == 0; i++) Engine.Frame();
		Engine.Frame();
		ProjectileEnemyBack[] l_shots = Object.FindObjectsOfType<ProjectileEnemyBack>();
		Assert.Equal(2, l_shots.Length);
		Assert.All(l_shots, l_shot => Assert.Equal(new Vector2(0, -4), l_shot.GetComponent<Rigidbody2D>().velocity));
		Engine.Run(40);
		Assert.False(l_player.GetComponent<SpriteRenderer>().enabled);

		// Destroying the area removes the enemies it spawned within two frames.
		Object.Destroy(l_area.gameObject);
		Engine.Run(2);
		Assert.Empty(Object.FindObjectsOfType<EnemyJumper>());
		Assert.Empty(Object.FindObjectsOfType<EnemyBack>());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>The "contra2" scene with a save object as the main menu leaves it, after its first frame.</summary>
	static PlayerControllerBack LoadBackView(int lives = 4)
	{
		Engine.LoadScene("contra2");
		saveDataObject l_save = Scenes.Obj("SaveData", 0, 0).AddComponent<saveDataObject>();
		(l_save.m_currentLiveCount, l_save.m_currentWeaponType) = (lives, 10);
		Engine.Frame();
		return Object.FindObjectOfType<PlayerControllerBack>();
	}

	static int ShotAngle(ProjecttileBack shot)
	{
		Vector2 l_velocity = shot.GetComponent<Rigidbody2D>().velocity;
		// This is degrees from straight up, counter-clockwise positive, rounded to whole degrees.
		// Velocity (0, 1) gives 0, (-1, 1) gives atan2(1, 1) = 45, and (1, 1) gives -45.
		return (int)Math.Round(Math.Atan2(-l_velocity.x, l_velocity.y) * 180 / Math.PI);
	}

	/// <summary>Player shots of level 2 placed on the targets, as many as asked on each.</summary>
	static void Shoot(PlayerControllerBack player, int count, params Component[] targets)
	{
		foreach (Component l_target in targets)
		{
			// Each shot is the player's own basic projectile, created on the target's position and
			// set to level 2, the standing shell's level.
			for (int i = 0; i < count; i++) Object.Instantiate(player.basicProjectile, l_target.transform.position, Quaternion.identity).GetComponent<ProjecttileBack>().SetLevel(2);
		}
	}

	/// <summary>A runner or jumper prefab: a body on the solid layer with its ground and front sensors, shot and death effect.</summary>
	static GameObject BackEnemyPrefab<T>(string name) where T : MonoBehaviour
	{
		GameObject l_enemy = Scenes.Sprite(new GameObject(name), 0.8f, 1);
		l_enemy.tag = "Enemy";
		Scenes.Box(l_enemy, 0.8f, 1);
		l_enemy.AddComponent<Rigidbody2D>();
		l_enemy.AddComponent<Animator>();
		// dynamic lets EnemyBack and EnemyJumper take the same field names without a shared type.
		// A name either type lacks fails only at run time, with a binder exception.
		dynamic l_script = l_enemy.AddComponent<T>();
		l_script.ground = (LayerMask)(1 << Scenes.Solid);
		// The ground sensor sits 0.55 below the centre, just under the 1-high box's bottom at
		// -0.5. The front sensor sits 0.5 to the right, past the 0.8-wide box's edge at 0.4.
		l_script.m_groundSensore = Scenes.Obj("GroundSensor", 0, -0.55f, l_enemy.transform).transform;
		l_script.m_leftSensore = Scenes.Obj("FrontSensor", 0.5f, 0, l_enemy.transform).transform;
		l_script.jumpHeight = 1f;
		l_script.m_basicProjectile = Scenes.ShotPrefab<ProjectileEnemyBack>(name + "Shot", 4, "Enemy");
		l_script.deathEffect = Scenes.EffectPrefab<EnemyBackDeathEffect>(name + "Death");
		return Engine.Prefab(l_enemy);
	}
}
