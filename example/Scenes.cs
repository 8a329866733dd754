/*
 * Builds every scene in code, so the game can run without scene files. Register maps scene names
 * to builder methods through Engine.AddScene, and each builder creates GameObjects, adds
 * colliders, sprites and the game's scripts, and fills their public fields. Small helpers (Obj,
 * Box, Sprite, Block) place and shape single objects; ShotPrefab and EffectPrefab build an object
 * and pass it through Engine.Prefab. Level, SideCamera, SidePlayer and Enemy assemble the larger
 * pieces that Contra1 and Contra2 share.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes this example holds, built in code with the fewest objects their jobs need; shapes
/// are blank placeholders. Layer 8 is solid ground, layer 9 one-way platforms.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer indices: Block puts objects on them, and the player controllers receive them as masks
	/// 1 &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512 for their raycasts.
	/// </summary>
	public const int Solid = 8, OneWay = 9;

	/// <summary>
	/// Must run before Engine.LoadScene. The names must match the strings the game loads, such as
	/// "textareaContinue", which PlayerController loads when the lives run out.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("mainMenu", MainMenu);
		Engine.AddScene("textarea", TextArea);
		Engine.AddScene("contra1", Contra1);
		Engine.AddScene("contra2", Contra2);
		Engine.AddScene("textareaContinue", TextAreaContinue);
	}

	// ---- shapes ----

	public static GameObject Obj(string name, float x, float y, Transform parent = null)
	{
		GameObject l_object = new GameObject(name);
		// The parent is set before the position, and the position is in world space. Callers
		// therefore pass world coordinates for children, as SidePlayer does with x plus an offset.
		if (parent != null) l_object.transform.parent = parent;
		l_object.transform.position = new Vector3(x, y, 0);
		return l_object;
	}

	public static BoxCollider2D Box(GameObject target, float width, float height, bool trigger = false, float offsetY = 0)
	{
		BoxCollider2D l_box = target.AddComponent<BoxCollider2D>();
		l_box.size = new Vector2(width, height);
		// offsetY moves the box up from the pivot. A height of 1.6 with offset 0.8 spans y to y +
		// 1.6, so the position sits at the bottom edge.
		l_box.offset = new Vector2(0, offsetY);
		l_box.isTrigger = trigger;
		return l_box;
	}

	/// <summary>A seen shape: a sprite of that size, so cameras report it.</summary>
	public static GameObject Sprite(GameObject target, float width = 1, float height = 1)
	{
		target.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
		return target;
	}

	/// <summary>A block whose top edge is at y, on the given layer.</summary>
	public static GameObject Block(string name, float minX, float maxX, float top, float height, int layer)
	{
		// The centre is top - height / 2. For example, Ground1 (-2, 20, 0, 2) is centred at (9,
		// -1) and spans y -2..0, so its top is at 0.
		GameObject l_block = Obj(name, (minX + maxX) / 2, top - height / 2);
		l_block.layer = layer;
		Box(l_block, maxX - minX, height);
		return l_block;
	}

	/// <summary>
	/// Mono and not streamed, at 44100 samples a second. Thirty seconds gives 1,323,000 samples.
	/// </summary>
	public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	/// <summary>A flying shot prefab: a body without gravity, a small trigger and a sprite.</summary>
	public static GameObject ShotPrefab<T>(string name, float speed, string tag = "Untagged") where T : MonoBehaviour
	{
		// BossShot passes the tag "Enemy", so the player's trigger treats the shot as a killing
		// hit.
		GameObject l_shot = new GameObject(name) { tag = tag };
		// With gravity 0, the single impulse Projecttile gives at Start keeps the shot on a
		// straight line.
		l_shot.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(l_shot, 0.2f, 0.2f, true);
		Sprite(l_shot, 0.2f, 0.2f);
		l_shot.AddComponent<AudioSource>();
		MonoBehaviour l_script = l_shot.AddComponent<T>();
		// Sets the public field named movespeed by reflection. If T has no such public field,
		// GetField gives null and the speed is not set.
		typeof(T).GetField("movespeed")?.SetValue(l_script, speed);
		return Engine.Prefab(l_shot);
	}

	/// <summary>A death effect prefab with its launch script, gone after a second.</summary>
	public static GameObject EffectPrefab<T>(string name) where T : MonoBehaviour
	{
		GameObject l_effect = new GameObject(name);
		l_effect.AddComponent<Rigidbody2D>();
		Sprite(l_effect);
		l_effect.AddComponent<T>();
		l_effect.AddComponent<DestroyObjectOverTime>().TimeToDie = 1;
		return Engine.Prefab(l_effect);
	}

	public static T Button<T>(string name, Transform parent = null) where T : MonoBehaviour
	{
		// Programs click command finds the button by this name and sends it ButtonPress, so
		// "Start", "Exit", "Continue" and "End" are the words a run types.
		GameObject l_button = Obj(name, 0, 0, parent);
		l_button.AddComponent<Button>();
		return l_button.AddComponent<T>();
	}

	// ---- scenes ----

	public static void MainMenu()
	{
		// The save object holds level, lives, continues and weapon. Program.State prints it, and
		// the player controller reads and changes it.
		Obj("SaveData", 0, 0).AddComponent<saveDataObject>();
		Obj("AdMob", 0, 0).AddComponent<AdMob>();
		Obj("Menu", 0, 0).AddComponent<mainMenuInitialiseSaveData>();
		Button<mainMenuStartButton>("Start");
		Button<mainMenuExitButton>("Exit");
		GameUi();
	}

	public static void TextArea()
	{
		textAreaScript l_script = Obj("TextArea", 0, 0).AddComponent<textAreaScript>();
		l_script.m_textLevelName = Obj("LevelName", 0, 1, l_script.transform).AddComponent<Text>();
		l_script.m_textLevelNumber = Obj("LevelNumber", 0, 0, l_script.transform).AddComponent<Text>();
		l_script.m_textRestCount = Obj("RestCount", 0, -1, l_script.transform).AddComponent<Text>();
	}

	public static void TextAreaContinue()
	{
		continueCanvasScript l_canvas = Obj("Canvas", 0, 0).AddComponent<continueCanvasScript>();
		l_canvas.m_continue = Button<continueButton>("Continue", l_canvas.transform).GetComponent<Button>();
		l_canvas.m_end = Button<endButton>("End", l_canvas.transform).GetComponent<Button>();
	}

	/// <summary>The level's music and its fall line, the bottom of its collider at y -7.</summary>
	public static levelStartScript Level()
	{
		GameObject l_level = Obj("Level", 0, -6);
		// The box is 400 wide and centred at y -6, so it spans y -7..-5. PlayerController.dead
		// kills the player once its feet are at or below y -7.
		Box(l_level, 400, 2, true);
		l_level.AddComponent<AudioSource>();
		levelStartScript l_script = l_level.AddComponent<levelStartScript>();
		l_script.m_jungleLoop = Clip("jungle", 30);
		l_script.m_stageClear = Clip("stageClear", 4);
		l_script.m_bossMusic = Clip("boss", 20);
		return l_script;
	}

	/// <summary>A respawn point seen by the camera, usable once clear of the left border.</summary>
	public static respawnPlayer RespawnPoint(float x, float y, GameObject leftBorder)
	{
		// The sprite is what makes the point visible to a camera. The player respawns at the
		// visible point with the smallest x.
		respawnPlayer l_point = Sprite(Obj("Respawn", x, y)).AddComponent<respawnPlayer>();
		l_point.m_leftBorder = leftBorder;
		return l_point;
	}

	public static void GameUi()
	{
		uiGameScript l_ui = Obj("GameUI", 0, 0).AddComponent<uiGameScript>();
		l_ui.m_medals = new Image[3];
		// The three medal images sit at x 0, 1 and 2 under the UI object.
		for (int i = 0; i < 3; i++) l_ui.m_medals[i] = Obj("Medal" + i, i, 0, l_ui.transform).AddComponent<Image>();
	}

	/// <summary>The player's object, feet at its position: tag, trigger box, sprite, sound and controller.</summary>
	static T PlayerObject<T>(float x, float y) where T : MonoBehaviour
	{
		GameObject l_player = Obj("Player", x, y);
		l_player.tag = "Player";
		// The trigger is 0.8 by 1.6 and starts at the position, so the feet are at the object's y.
		// PlayerController takes its four ray corners from these bounds.
		Box(l_player, 0.8f, 1.6f, true, 0.8f);
		Sprite(l_player, 0.8f, 1.6f);
		l_player.AddComponent<AudioSource>();
		return l_player.AddComponent<T>();
	}

	/// <summary>The side-view player, feet at its position, with its six shoot points and every weapon.</summary>
	public static PlayerController SidePlayer(float x, float y)
	{
		PlayerController l_controller = PlayerObject<PlayerController>(x, y);
		GameObject l_player = l_controller.gameObject;
		l_controller.m_moveSpeed = 5;
		l_controller.jumpHeight = 0.25f;
		l_controller.m_gravity = 0.75f;
		l_controller.m_shootDelay = 0.2f;
		l_controller.pixelSize = 0.1f;
		l_controller.solid = 1 << Solid;
		l_controller.oneway = 1 << OneWay;
		// Offsets from the feet for shoot points 0 to 5, in the order PlayerController indexes
		// them. For example, point 1 (straight up) is at (0, 1.8).
		float[,] l_points = { { 0.6f, 1.2f }, { 0, 1.8f }, { 0.6f, 1.6f }, { 0.6f, 0.6f }, { 0.6f, 0.4f }, { 0, 0 } };
		l_controller.shootPoints = new Transform[6];
		// Each point is a child of the player, so it moves and mirrors with it.
		for (int i = 0; i < 6; i++) l_controller.shootPoints[i] = Obj("ShootPoint" + i, x + l_points[i, 0], y + l_points[i, 1], l_player.transform).transform;
		l_controller.basicProjectile = ShotPrefab<Projecttile>("Shot", 10);
		l_controller.m_ProjectileR = ShotPrefab<Projecttile>("ShotR", 12);
		l_controller.m_ProjectileM = ShotPrefab<Projecttile>("ShotM", 14);
		l_controller.m_ProjectileF = ShotPrefab<Projecttile>("ShotF", 8);
		// The spread weapon is a shell prefab that holds its own shot prefab and a range. The
		// controller receives the shell, not the shot.
		ProjectileSpreatShell l_spread = Engine.Prefab(new GameObject("ShellS")).AddComponent<ProjectileSpreatShell>();
		l_spread.projectile = ShotPrefab<Projecttile>("ShotS", 10);
		l_spread.range = 15;
		l_controller.m_ProjectileS = l_spread.gameObject;
		// The laser shell holds its beam prefab, a count of 3 and a delay of 0.09 between beams.
		ProjectileLaserShell l_laser = Engine.Prefab(new GameObject("ShellL")).AddComponent<ProjectileLaserShell>();
		l_laser.projectile = ShotPrefab<Projecttile>("Beam", 16);
		l_laser.projectilesCount = 3;
		l_laser.delay = 0.09f;
		l_controller.m_ProjectileL = l_laser.gameObject;
		l_controller.m_deathEffect = EffectPrefab<playerDeathEffect>("PlayerDeath");
		return l_controller;
	}

	/// <summary>The side-view camera, its bounds from minX to maxX and its two borders on the solid layer.</summary>
	public static CameraController SideCamera(float x, float minX, float maxX)
	{
		GameObject l_camera = Obj("Main Camera", x, 2);
		l_camera.AddComponent<Camera>();
		CameraController l_controller = l_camera.AddComponent<CameraController>();
		GameObject l_bounds = Obj("CameraBounds", (minX + maxX) / 2, 2);
		// The bounds box is maxX - minX wide and 12 high around y 2, spanning y -4..8.
		l_controller.cameraBounds = Box(l_bounds, maxX - minX, 12, true);
		// Both borders are solid blocks with top 8 and height 12, so they also span y -4..8. For
		// Contra1 they cover x -1..0 and 66..67, so the player's horizontal rays stop at them.
		l_controller.LeftBorder = Block("LeftBorder", minX - 1, minX, 8, 12, Solid);
		l_controller.RightBorder = Block("RightBorder", maxX, maxX + 1, 8, 12, Solid);
		l_controller.isFollowing = true;
		return l_controller;
	}

	public static EnemyManager Enemy(string name, float x, float y, int health)
	{
		GameObject l_enemy = Sprite(Obj(name, x, y));
		// The "Enemy" tag makes Projecttile send TakeDamage here, and it kills the player on
		// contact.
		l_enemy.tag = "Enemy";
		Box(l_enemy, 1, 1, true);
		EnemyManager l_manager = l_enemy.AddComponent<EnemyManager>();
		l_manager.health = health;
		l_manager.deathEffect = EffectPrefab<EnemyDeathEffect>(name + "Death");
		return l_manager;
	}

	/// <summary>
	/// Jungle: ground with a gap at 20..22, a one-way platform, a power-up, one soldier, respawn
	/// points and boss 1 at the end (its lamp at x 57).
	/// </summary>
	public static void Contra1()
	{
		Level();
		CameraController l_camera = SideCamera(6, 0, 66);
		// Ground1 ends at x 20 and Ground2 starts at 22, leaving the gap at 20..22. Both tops are
		// at y 0.
		Block("Ground1", -2, 20, 0, 2, Solid);
		Block("Ground2", 22, 68, 0, 2, Solid);
		// A 0.02-thick one-way block with its top at 2.4, on layer 9. The player can land on it
		// and jump down through it with Down and jump.
		Block("Platform", 7, 11, 2.4f, 0.02f, OneWay);
		GameUi();
		// The feet start at 0.05, just above the ground top at 0, so the first frames settle onto
		// it.
		SidePlayer(2, 0.05f);
		// x runs 3, 7, ..., 63, which makes sixteen points, and the point at 19 is placed at 17
		// instead.
		for (int x = 3; x < 64; x += 4) RespawnPoint(x == 19 ? 17 : x, 1, l_camera.LeftBorder);

		GameObject l_powerUp = Sprite(Obj("PowerUp", 5, 0.6f));
		Box(l_powerUp, 0.6f, 0.6f, true);
		l_powerUp.AddComponent<PowerUp>().type = 3;
		Enemy("Soldier", 15, 0.6f, 2);

		boss1Script l_boss = Sprite(Obj("Boss1", 62, 3), 4, 6).AddComponent<boss1Script>();
		// Each gun is itself an Enemy with health 20, and Animator is added to each.
		l_boss.m_guns = new[] { Enemy("Gun0", 60, 4, 20).gameObject, Enemy("Gun1", 60, 2.5f, 20).gameObject };
		foreach (GameObject l_gun in l_boss.m_guns) l_gun.AddComponent<Animator>();
		// The shot points are children of their guns, so they go with the gun objects.
		l_boss.m_shotPoints = new[] { Obj("GunPoint0", 59.5f, 4, l_boss.m_guns[0].transform).transform, Obj("GunPoint1", 59.5f, 2.5f, l_boss.m_guns[1].transform).transform };
		// Both shot points share one rotation of 90 degrees about z.
		l_boss.m_shotPoints[0].rotation = l_boss.m_shotPoints[1].rotation = Quaternion.Euler(0, 0, 90);
		l_boss.m_projectile = ShotPrefab<ProjectileEnemyWhaterShooter>("BossShot", 4, "Enemy");
		l_boss.m_boss1Lamp = Enemy("Lamp", 57, 1.2f, 3).gameObject;
		l_boss.m_deathEffect = EffectPrefab<EnemyDeathEffect>("BossExplosion");
		l_boss.m_expPoints = new[] { Obj("ExplosionPoint0", 60, 4).transform, Obj("ExplosionPoint1", 60, 1).transform };
		// These two points sit near the lamp and past the boss, at x 57 and 61 on the ground line.
		l_boss.m_playerExternalJumpPoint = Obj("ExitJump", 57, 0).transform;
		l_boss.m_playerExternalDist = Obj("ExitPoint", 61, 0).transform;
	}

	/// <summary>
	/// Base: the back-view player on its ground, four backdrops, the doors the switch spawns and the
	/// sphere behind the first door.
	/// </summary>
	public static void Contra2()
	{
		Level();
		// The back-view camera has no bounds or borders.
		GameObject l_camera = Obj("Main Camera", 0, 3);
		l_camera.AddComponent<Camera>();
		l_camera.AddComponent<CameraControllerBack>();
		GameObject l_ground = Block("Ground", -6, 6, 0, 2, Solid);
		GameUi();
		// A null left border, since this scene has no side camera.
		RespawnPoint(0, 1, null);

		PlayerControllerBack l_controller = PlayerObject<PlayerControllerBack>(0, 0.05f);
		GameObject l_player = l_controller.gameObject;
		l_controller.m_moveSpeed = 4;
		l_controller.m_jumpHeight = 0.25f;
		l_controller.m_gravity = 0.75f;
		l_controller.m_shootDelay = 0.2f;
		l_controller.pixelSize = 0.1f;
		l_controller.solid = 1 << Solid;
		l_controller.oneway = 1 << OneWay;
		// The back-view controller gets the ground's transform as well as the layer masks.
		l_controller.m_ground = l_ground.transform;
		// A child with the same 0.8 by 1.6 box as the player, told apart by the tag "shelllevel2".
		l_controller.m_shell = Obj("Shell", 0, 0.05f, l_player.transform);
		l_controller.m_shell.tag = "shelllevel2";
		Box(l_controller.m_shell, 0.8f, 1.6f, true, 0.8f);
		l_controller.shootPoints = new[] { Obj("ShootPoint0", 0, 2, l_player.transform).transform, Obj("ShootPoint1", 0, 1.5f, l_player.transform).transform };
		l_controller.basicProjectile = ShotPrefab<ProjecttileBack>("Shot", 8);
		l_controller.m_ProjectileR = ShotPrefab<ProjecttileBack>("ShotR", 10);
		l_controller.m_ProjectileM = ShotPrefab<ProjecttileBack>("ShotM", 12);
		l_controller.m_ProjectileF = ShotPrefab<ProjecttileBack>("ShotF", 6);
		ProjectileSpreateShellBack l_spread = Engine.Prefab(new GameObject("ShellS")).AddComponent<ProjectileSpreateShellBack>();
		l_spread.projectile = ShotPrefab<ProjecttileBack>("ShotS", 8);
		l_spread.range = 15;
		l_controller.m_ProjectileS = l_spread.gameObject;
		// Here the laser is a plain shot prefab, not a shell like on the side view.
		l_controller.m_ProjectileL = ShotPrefab<ProjecttileBack>("ShotL", 14);
		l_controller.m_deathEffect = EffectPrefab<playerDeathEffectBack>("PlayerDeath");

		BackgroundSwitch l_switch = Obj("Backgrounds", 0, 4).AddComponent<BackgroundSwitch>();
		l_switch.levelBackgroundElements = new GameObject[4];
		for (int i = 0; i < 4; i++) l_switch.levelBackgroundElements[i] = Obj("Backdrop" + i, 0, 4, l_switch.transform);
		// Each backdrop is a 12 by 8 sprite at (0, 4) under the switch.
		foreach (GameObject l_backdrop in l_switch.levelBackgroundElements) l_backdrop.AddComponent<SpriteRenderer>().size = new Vector2(12, 8);
		l_switch.m_hitPoint = Obj("DoorPoint", 0, 5);
		l_switch.doors = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Each door is a prefab held in doors, not an object in the scene. Each has its own
			// explosion effect, and its explosion point is its own transform.
			DoorScript l_door = Sprite(Engine.Prefab(new GameObject("Door" + i)), 4, 3).AddComponent<DoorScript>();
			l_door.deathEffect = new[] { EffectPrefab<EnemyBackDeathEffect>("DoorExplosion") };
			l_door.explosionPoint = new[] { l_door.transform };
			l_switch.doors[i] = l_door.gameObject;
		}

		GameObject l_sphere = Sprite(Obj("Sphere", 0, 5));
		// The "EnemySphere" tag differs from "Enemy", so Projecttile's tag checks do not match it.
		l_sphere.tag = "EnemySphere";
		Box(l_sphere, 1, 1, true);
		l_sphere.AddComponent<Animator>();
		l_sphere.AddComponent<EnemySphere>();
	}
}
