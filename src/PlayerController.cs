using UnityEngine;
using CnControls;

/// <summary>
/// This is the player for the side view. It reads input, moves with ray-based collision, shoots
/// in eight directions, and handles death, respawn and the invulnerable period after respawn.
/// Under external management the External methods drive it instead of the input.
/// </summary>
public class PlayerController : MonoBehaviour
{
	//Control
	private bool KeyLeft;
	private bool KeyRight;
	private bool KeyDown;
	private bool KeyJump;
	private bool KeyUp;
	private bool KeyAction;
	private bool KeyJumpOff;
	private bool m_externalManagement;

	private Quaternion m_rot;

	//CURRENTPROJECTILE
	GameObject currentProjectile;

	//PROJECTILE
	public GameObject basicProjectile;

	//PROJECTILE R
	public GameObject m_ProjectileR;

	//PROJECTILE M
	public GameObject m_ProjectileM;

	//PROJECTILE F
	public GameObject m_ProjectileF;

	//PROJECTILE S
	public GameObject m_ProjectileS;

	//PROJECTILE L
	public GameObject m_ProjectileL;

	//SHOOTPOINT
	private Transform m_currentShootPoint;

	//SHOOT
	private float m_shootDelayCounter;
	public float m_shootDelay;

	//DIE
	public GameObject m_deathEffect;

	//MOVEMENT
	private float hsp;
	private float vsp;
	public float m_moveSpeed;
	// Upward speed per frame at a jump.
	public float jumpHeight;
	public float m_gravity;
	private bool m_jumped;
	private bool m_moving;
	private bool m_duck;

	//PIXELCORRECTION
	private Vector2 botLeft;
	private Vector2 botRight;
	private Vector2 topLeft;
	private Vector2 topRight;

	//COLLISION
	private bool onPlatform;
	private bool onGround;
	public float pixelSize;
	public LayerMask solid;
	public LayerMask oneway;

	//ANIMATION
	private Animator[] m_animators;

	//SHOOTPOINTS: 0 forward (standing), 1 straight up, 2 up-forward, 3 down-forward,
	//4 forward while ducking, 5 straight down (in the air)
	public Transform[] shootPoints;

	//DYING
	private bool m_start;
	private bool m_death;
	private float m_delayDeath;
	private float m_delayDeathCount;
	private saveDataObject m_saveDataObject;

	private bool m_immortal;
	private float m_immortalDelay;
	private float m_immortalCount;

	void Start()
	{
		m_saveDataObject = FindObjectOfType<saveDataObject>();
		m_start = true;
		m_delayDeath = 2.5f;
		m_immortalDelay = 1.8f;
		currentProjectile = basicProjectile;
		m_animators = GetComponentsInChildren<Animator>();
	}

	/* 
	weaponType 0 = R
	weaponType 1 = M
	weaponType 2 = F
	weaponType 3 = S
	weaponType 4 = L
	weaponType 10 = Basic
	*/
	public void ChangeWeapon(int type)
	{
		// save weapon to other scenes
		if (!m_start)
		{
			saveDataObject l_saveDataObject = FindObjectOfType<saveDataObject>();
			if (l_saveDataObject != null)
			{
				l_saveDataObject.m_currentWeaponType = type;
			}
		}

		switch (type)
		{
			case 0:
				currentProjectile = m_ProjectileR;
				break;
			case 1:
				currentProjectile = m_ProjectileM;
				break;
			case 2:
				currentProjectile = m_ProjectileF;
				break;
			case 3:
				currentProjectile = m_ProjectileS;
				break;
			case 4:
				currentProjectile = m_ProjectileL;
				break;
			case 10:
				currentProjectile = basicProjectile;
				break;
		}
	}

	//EXTERNAL MANAGEMENT
	public void ExternalManagementOn()
	{
		// The first call drops the keys still held from the input.
		if (!m_externalManagement)
		{
			m_externalManagement = true;
			KeyLeft = false;
			KeyRight = false;
			KeyUp = false;
			KeyDown = false;
			KeyJump = false;
			KeyAction = false;
			KeyJumpOff = false;
		}
	}
	public void ExternalMoveLeft()
	{
		KeyLeft = true;
		KeyRight = false;
	}
	public void ExternalMoveRight()
	{
		KeyLeft = false;
		KeyRight = true;
	}
	public void ExternalMoveStop()
	{
		KeyLeft = false;
		KeyRight = false;
	}
	// The jump stays requested until it is made on ground.
	public void ExternalMoveJump()
	{
		KeyJump = true;
	}

	//DEAD METHODS
	bool dead()
	{
		bool l_dead = false;
		levelStartScript l_levelStartScript = FindObjectOfType<levelStartScript>();
		if (l_levelStartScript != null)
		{
			if (l_levelStartScript.gameObject.GetComponent<BoxCollider2D>().bounds.min.y >= transform.position.y)
			{
				l_dead = true;
			}
		}
		return l_dead;
	}
	void die()
	{
		AudioSource l_audio = GetComponent<AudioSource>();
		if (l_audio != null)
		{
			l_audio.Play();
		}

		//DESTROY GAME LIVES
		if (m_saveDataObject == null)
		{
			m_saveDataObject = FindObjectOfType<saveDataObject>();
		}
		if (m_saveDataObject != null)
		{
			m_saveDataObject.m_currentLiveCount--;

			if (m_saveDataObject.m_currentLiveCount < 1)
			{
				EnemyManager[] l_enemies = FindObjectsOfType<EnemyManager>();
				for (int i = 0; i < l_enemies.Length; i++)
				{
					Destroy(l_enemies[i].gameObject);
				}
				Application.LoadLevel("textareaContinue");
			}
		}

		// With m_death set, Update runs Respawn instead of movement.
		m_death = true;
		SetSpritesEnabled(false);

		// Dying resets the weapon to basic, also in the save object.
		currentProjectile = basicProjectile;
		if (m_saveDataObject != null)
		{
			m_saveDataObject.m_currentWeaponType = 10;
		}

		if (m_deathEffect != null)
		{
			Instantiate(m_deathEffect, transform.position, transform.rotation);
		}
	}
	void Update()
	{
		// The saved weapon is restored on the first frame in which a save object is found.
		if (m_start)
		{
			saveDataObject l_saveDataObject = FindObjectOfType<saveDataObject>();
			if (l_saveDataObject != null)
			{
				ChangeWeapon(l_saveDataObject.m_currentWeaponType);
				m_start = false;
			}
		}
		// if alive
		if (!m_death)
		{
			if (dead())
			{
				die();
			}

			// immortal: the sprites blink until the delay has passed
			if (m_immortal)
			{
				if (m_immortalCount > m_immortalDelay)
				{
					m_immortalCount = 0;
					m_immortal = false;
					SetSpritesEnabled(true);
				}
				else
				{
					m_immortalCount += Time.deltaTime;
					SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
					for (int i = 0; i < l_renderer.Length; i++)
					{
						l_renderer[i].enabled = !l_renderer[i].enabled;
					}
				}
			}

			// MOVEMENT
			CalculateBounds();

			// On ground when either bottom corner has solid ground or a one-way platform within one
			// pixel below it.
			onPlatform = CheckCollision(botLeft, Vector2.down, pixelSize, oneway) || CheckCollision(botRight, Vector2.down, pixelSize, oneway);

			onGround = onPlatform || CheckCollision(botLeft, Vector2.down, pixelSize, solid) || CheckCollision(botRight, Vector2.down, pixelSize, solid);

			GetInput();
			Move();
			CalculateShootPoint();
			Shoot();
			Animate();
		}
		else
		{
			Respawn();
		}
	}
	/// <summary>
	/// Returns the visible respawn point with the smallest x. If no point is visible, point 0 is
	/// returned, and with no points the current position.
	/// </summary>
	Vector3 getRespawnPointPosition()
	{
		respawnPlayer[] l_respawnPoints = FindObjectsOfType<respawnPlayer>();

		int l_respawnPoint = -1;
		for (int i = 0; i < l_respawnPoints.Length; i++)
		{
			if (l_respawnPoints[i].isVisible())
			{
				if (l_respawnPoint < 0 || l_respawnPoints[i].transform.position.x < l_respawnPoints[l_respawnPoint].transform.position.x)
				{
					l_respawnPoint = i;
				}
			}
		}
		if (l_respawnPoint < 0)
		{
			l_respawnPoint = 0;
		}
		if (l_respawnPoints.Length > 0)
		{
			return l_respawnPoints[l_respawnPoint].transform.position;
		}
		return transform.position;
	}
	//RESPAWN
	void Respawn()
	{
		// wait until delay death has past
		if (m_delayDeath < m_delayDeathCount)
		{
			transform.position = getRespawnPointPosition();

			m_delayDeathCount = 0;
			m_death = false;
			// Respawning starts the invulnerable period that Update counts down.
			m_immortal = true;
			SetSpritesEnabled(true);

			// falling down
			m_jumped = true;
			vsp = 0.1f;
		}
		else
		{
			m_delayDeathCount += Time.deltaTime;
		}
	}
	void SetSpritesEnabled(bool show)
	{
		SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < l_renderer.Length; i++)
		{
			l_renderer[i].enabled = show;
		}
	}
	/// <summary>
	/// Picks the shoot point and the rotation of the shot. The angles are for facing right and are
	/// mirrored by localScale.x when facing left.
	/// </summary>
	void CalculateShootPoint()
	{
		int l_shootPoint = 0;
		float l_angle = -90f;

		if (m_duck)
		{
			l_shootPoint = 4;
		}
		else if (KeyDown && !onGround)
		{
			l_shootPoint = 5;
			l_angle = 180f;
		}
		else if (KeyDown)
		{
			l_shootPoint = 3;
			l_angle = -135f;
		}
		else if (KeyUp && m_moving)
		{
			l_shootPoint = 2;
			l_angle = -45f;
		}
		else if (KeyUp)
		{
			l_shootPoint = 1;
			l_angle = 0f;
		}

		m_currentShootPoint = shootPoints[l_shootPoint];
		m_rot = Quaternion.Euler(0f, 0f, l_angle * transform.localScale.x);
	}
	void GetInput()
	{
		// Under external management the External methods set the keys.
		if (!m_externalManagement)
		{
			KeyLeft = Input.GetKey(KeyCode.LeftArrow);
			KeyRight = Input.GetKey(KeyCode.RightArrow);
			KeyUp = Input.GetKey(KeyCode.UpArrow);
			KeyDown = Input.GetKey(KeyCode.DownArrow);
			KeyJump = Input.GetKey(KeyCode.Z);
			KeyAction = Input.GetKey(KeyCode.X);

			// Jumping off a platform needs Down to be held while Z goes down on this frame.
			KeyJumpOff = KeyDown && Input.GetKeyDown(KeyCode.Z);

			// TOUCH CONTROLLS //

			// Right
			if (CnInputManager.GetAxis("Horizontal") > 0.3)
			{
				KeyRight = true;
			}
			// Left
			else if (CnInputManager.GetAxis("Horizontal") < -0.3)
			{
				KeyLeft = true;
			}

			// Up
			if (CnInputManager.GetAxis("Vertical") > 0.3)
			{
				KeyUp = true;
			}
			// Down
			else if (CnInputManager.GetAxis("Vertical") < -0.3)
			{
				KeyDown = true;
			}

			// JUMP
			if (CnInputManager.GetButtonDown("Jump"))
			{
				if (KeyDown)
				{
					KeyJumpOff = true;
				}
				KeyJump = true;
			}

			// SHOOT
			if (CnInputManager.GetButton("Submit"))
			{
				KeyAction = true;
			}
		}
	}
	bool CheckCollision(Vector2 raycastOrigin, Vector2 direction, float distance, LayerMask layer)
	{
		return Physics2D.Raycast(raycastOrigin, direction, distance, layer);
	}
	/// <summary>The nearer of the clear distances from two corners.</summary>
	float ShortestDistance(Vector2 firstOrigin, Vector2 secondOrigin, Vector2 direction, float distance, LayerMask layer)
	{
		return Mathf.Min(CheckCollisionDistance(firstOrigin, direction, distance, layer), CheckCollisionDistance(secondOrigin, direction, distance, layer));
	}
	/// <summary>
	/// Finds how far the ray can go without a hit by shortening it one pixelSize at a time. The
	/// length never drops below pixelSize; if that still hits, it returns 0 after 100 tries.
	/// </summary>
	float CheckCollisionDistance(Vector2 raycastOrigin, Vector2 direction, float distance, LayerMask layer)
	{
		int l_maxIterations = 0;

		while (Physics2D.Raycast(raycastOrigin, direction, distance, layer))
		{
			l_maxIterations++;
			if (distance > pixelSize)
			{
				distance -= pixelSize;
			}
			else
			{
				distance = pixelSize;
			}
			if (l_maxIterations > 100)
			{
				return 0;
			}
		}

		return distance;
	}
	void Move()
	{
		// move horizontal
		if (KeyLeft)
		{
			transform.localScale = new Vector3(-1, 1, 1);
			hsp = -m_moveSpeed * Time.deltaTime;
		}
		// When both directions are held, the player faces right and does not move.
		if (KeyRight)
		{
			transform.localScale = new Vector3(1, 1, 1);
			hsp = m_moveSpeed * Time.deltaTime;
		}
		m_moving = KeyLeft != KeyRight;
		if (!m_moving)
		{
			hsp = 0;
		}

		// Ducking is Down while standing on ground; Down while walking aims down-forward.
		m_duck = KeyDown && onGround && !m_moving;

		//JUMP OFF PLATTFORM
		if (onPlatform && KeyJumpOff)
		{
			transform.position = new Vector2(transform.position.x, transform.position.y - pixelSize);
			onGround = false;
		}

		// jump up
		if (KeyJump && onGround)
		{
			m_jumped = true;
			vsp = jumpHeight;
			onGround = false;
			// An external jump is made once.
			KeyJump = false;
		}

		// gravity
		if (!onGround)
		{
			vsp -= m_gravity * Time.deltaTime;
		}

		// vertical collision: the feet snap to the nearer clear distance, half a pixel above it
		if (vsp < 0)
		{
			if (CheckCollision(botLeft, Vector2.down, Mathf.Abs(vsp), solid)
				|| CheckCollision(botRight, Vector2.down, Mathf.Abs(vsp), solid))
			{
				vsp = -ShortestDistance(botLeft, botRight, Vector2.down, Mathf.Abs(vsp), solid);
				transform.position = new Vector2(transform.position.x, transform.position.y + vsp + (pixelSize / 2));
				vsp = 0;
			}
		}

		// One-way platforms are only tested while still falling, so solid ground takes precedence.
		if (vsp < 0)
		{
			if (CheckCollision(botLeft, Vector2.down, Mathf.Abs(vsp), oneway)
				|| CheckCollision(botRight, Vector2.down, Mathf.Abs(vsp), oneway))
			{
				vsp = -ShortestDistance(botLeft, botRight, Vector2.down, Mathf.Abs(vsp), oneway);
				transform.position = new Vector2(transform.position.x, transform.position.y + vsp + (pixelSize / 2));
				vsp = 0;
			}
		}
		if (vsp > 0)
		{
			if (CheckCollision(topLeft, Vector2.up, vsp, solid)
				|| CheckCollision(topRight, Vector2.up, vsp, solid))
			{
				vsp = ShortestDistance(topLeft, topRight, Vector2.up, vsp, solid);
				transform.position = new Vector2(transform.position.x, transform.position.y + vsp - (pixelSize / 2));
				vsp = 0;
			}
		}

		// horizontal collision: the player ends half a pixel short of the wall
		if (hsp > 0)
		{
			if (CheckCollision(topRight, Vector2.right, hsp, solid) || CheckCollision(botRight, Vector2.right, hsp, solid))
			{
				hsp = ShortestDistance(topRight, botRight, Vector2.right, hsp, solid);
				transform.position = new Vector2(transform.position.x + hsp - (pixelSize / 2), transform.position.y);
				hsp = 0;
			}
		}
		if (hsp < 0)
		{
			if (CheckCollision(topLeft, Vector2.left, Mathf.Abs(hsp), solid)
				|| CheckCollision(botLeft, Vector2.left, Mathf.Abs(hsp), solid))
			{
				hsp = -ShortestDistance(topLeft, botLeft, Vector2.left, Mathf.Abs(hsp), solid);
				transform.position = new Vector2(transform.position.x + hsp + (pixelSize / 2), transform.position.y);
				hsp = 0;
			}
		}

		// m_jumped is cleared only on a frame that ends with no vertical movement.
		if (vsp == 0)
		{
			m_jumped = false;
		}

		// set position
		transform.position = new Vector2(transform.position.x + hsp, transform.position.y + vsp);
	}
	void Shoot()
	{
		// A shot is fired whenever the counter is at or below 0.
		if (KeyAction && m_shootDelayCounter <= 0)
		{
			// basic and F fire while fewer than 4 shots exist, S while fewer than 10, the others always
			int l_projectileCount = FindObjectsOfType<Projecttile>().Length;
			bool l_fire = true;
			if (currentProjectile == basicProjectile || currentProjectile == m_ProjectileF)
			{
				l_fire = l_projectileCount < 4;
			}
			else if (currentProjectile == m_ProjectileS)
			{
				l_fire = l_projectileCount < 10;
			}

			if (l_fire && currentProjectile != null)
			{
				Instantiate(currentProjectile, m_currentShootPoint.position, m_rot);
				m_shootDelayCounter = m_shootDelay;
			}
		}

		m_shootDelayCounter -= Time.deltaTime;
	}
	void Animate()
	{
		for (int i = 0; i < m_animators.Length; i++)
		{
			m_animators[i].SetBool("Moving", m_moving);
			m_animators[i].SetBool("Shooting", KeyAction);
			m_animators[i].SetBool("Duck", m_duck);
			m_animators[i].SetBool("Jumped", m_jumped);
		}
	}
	//bounds correction
	void CalculateBounds()
	{
		Bounds bounds = GetComponent<BoxCollider2D>().bounds;
		topLeft = new Vector2(bounds.min.x, bounds.max.y);
		botLeft = new Vector2(bounds.min.x, bounds.min.y);
		topRight = new Vector2(bounds.max.x, bounds.max.y);
		botRight = new Vector2(bounds.max.x, bounds.min.y);
	}

	//COLLITION
	void OnTriggerEnter2D(Collider2D other)
	{
		// an enemy kills unless dead already or invulnerable
		if (other.tag == "Enemy" && !m_death && !m_immortal)
		{
			die();
		}
	}
}
