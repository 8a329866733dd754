/*
 * A Unity player component that reads keyboard and CnControls touch input each frame and moves the
 * character by raycasting from its collider corners against solid and one-way layers. It also
 * picks a shoot point and an aim angle from where the player stands over a ground collider, spawns
 * projectiles, and resizes a shell collider to match standing, ducking or jumping. Update drives
 * it all: while alive it checks for a fall-out death, blinks during immortality, refreshes bounds
 * and ground flags, then runs aim, shoot point, input, animation, movement, shooting and shell
 * level in that order. While dead it only runs Respawn. The weapon type and the life count live in
 * a saveDataObject found in the scene, so the weapon carries into later scenes and each death
 * costs a life. Enemy trigger contact kills only at shell level 2, and only when the player is
 * neither dead nor immortal.
 */
using UnityEngine;
using CnControls;

public class PlayerControllerBack : MonoBehaviour
{
	//Control
	private bool KeyLeft;
	private bool KeyRight;
	private bool KeyDown;
	private bool KeyJump;
	private bool KeyUp;
	private bool KeyAction;
	/// <summary>
	/// Set when down is held and jump is pressed. Move uses it to drop the player one pixelSize
	/// through a one-way platform.
	/// </summary>
	private bool KeyJumpOff;

    /// <summary>
    /// Aim rotation written by CalculateShootAngles each frame and used as the spawn rotation of
    /// every projectile.
    /// </summary>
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
	/// <summary>
	/// Seconds between shots. Shoot resets m_shootDelayCounter to this after firing and lowers the
	/// counter every frame, so a shot is allowed once the counter is at or below zero.
	/// </summary>
	public float m_shootDelay;

	//DIE
	public GameObject m_deathEffect;

	//MOVEMENT
	private float hsp;
	/// <summary>
	/// hsp and vsp are the per-frame displacements that Move adds to the position. hsp is rebuilt
	/// from m_moveSpeed times Time.deltaTime every frame. vsp carries over between frames and loses
	/// m_gravity times Time.deltaTime on each frame off the ground.
	/// </summary>
	private float vsp;
	public float m_moveSpeed;
	public float m_jumpHeight;
	public float m_gravity;
	/// <summary>
	/// True from a jump, or a respawn, until a frame ends with vsp at exactly zero. It selects
	/// shell level 3 and the airborne shoot point, and it blocks ducking.
	/// </summary>
	private bool m_jumped;
	private bool m_moving;
	private bool m_duck;
	/// <summary>
	/// True while the scripted climb toward the next background runs. It freezes input reading, and
	/// Update ends it once the ground below is more than 1.5 units away.
	/// </summary>
	private bool m_upMove;

	//PIXELCORRECTION
	private Vector2 botLeft;
	/// <summary>
	/// Corners of the player's BoxCollider2D world bounds. CalculateBounds refreshes them before
	/// the ground checks each frame, and they serve as the origins of every collision ray.
	/// </summary>
	private Vector2 botRight;
	private Vector2 topLeft;
	private Vector2 topRight;

	//COLLISION
	private bool onPlatform;
	private bool canMoveRight;
	private bool canMoveLeft;
	/// <summary>
	/// True when a ray one pixelSize long, cast downward from either bottom corner, hits the solid
	/// or the one-way layer.
	/// </summary>
	private bool onGround;
	/// <summary>
	/// Length of the short probe rays and the step CheckCollisionDistance shrinks by. It is also
	/// the drop used to fall through a platform and, halved, the gap left at contact.
	/// </summary>
	public float pixelSize;
	/// <summary>
	/// Solid blocks movement in every direction. The oneway layer is only tested below the player,
	/// so it can be stood on, jumped up through and dropped through.
	/// </summary>
	public LayerMask solid;
	public LayerMask oneway;

    //GROUNDFORCALCULATINGOFSHOOTINGANGLES
    public Transform m_ground;

    //ANIMATION
    private Animator[] m_animators;

	//UPMOVE
    private float m_yLastpositionBeforeUpMove;

    /// <summary>
    /// GameObject of the scene's BackgroundSwitch, found in Start. Move asks it whether an up move
    /// may run, and Update tells it to advance once an up move ends.
    /// </summary>
    private GameObject m_BackgroundSwitch;

    //SHOOTPOINTS
    public Transform[] shootPoints;

    /// <summary>
    /// Its BoxCollider2D is resized by setShellLevel, and its tag becomes shelllevel1, shelllevel2
    /// or shelllevel3.
    /// </summary>
    public GameObject m_shell;

    /// <summary>
    /// Stored collider shapes for the three shell levels. Level 2 keeps the shell's authored size
    /// and offset. Levels 1 and 3 keep its width and x offset but use fixed heights and y offsets.
    /// </summary>
    private Vector2 m_shell1ColliderSize;
    private Vector2 m_shell1ColliderOffset;

    private Vector2 m_shell2ColliderSize;
    private Vector2 m_shell2ColliderOffset;

    private Vector2 m_shell3ColliderSize;
    private Vector2 m_shell3ColliderOffset;

    //DYING
    private bool m_start;
    /// <summary>
    /// Set by die() and cleared by Respawn. While it is true, Update skips all gameplay and only
    /// calls Respawn.
    /// </summary>
    private bool m_death;
    /// <summary>
    /// Seconds to stay dead before respawning. m_delayDeathCount collects frame time in Respawn
    /// until it passes this value.
    /// </summary>
    private float m_delayDeath;
    private float m_delayDeathCount;
    /// <summary>
    /// Cached in Start. Both die() and the weapon save depend on a saveDataObject being present in
    /// the scene.
    /// </summary>
    private saveDataObject m_saveDataObject;

    /// <summary>
    /// Set on respawn. For m_immortalDelay seconds the sprites blink and enemy contact cannot kill.
    /// </summary>
    private bool m_immortal;
    private float m_immortalDelay;
    private float m_immortalCount;

    //SHELLLEVEL
    private int m_shellLevel;

    /// <summary>
    /// Caches scene objects and collider shapes and resets all state. The scene must contain a
    /// BackgroundSwitch, and m_shell must carry a BoxCollider2D, because both are read here
    /// directly.
    /// </summary>
    void Start()
    {
        // Level 2 is the standing size and holds until setShellLevel runs in the first live
        // Update.
        m_shellLevel = 2;
        m_saveDataObject = FindObjectOfType<saveDataObject>();
        // While m_start is set, ChangeWeapon does not write to the save data; Update clears it
        // once the saved weapon has been applied.
        m_start = true;
        
        m_delayDeath = 2.5f;

        m_immortalDelay = 1.8f;
        m_immortalCount = 0;
        m_immortal = false;
        m_delayDeathCount = 0;

        m_death = false;
        currentProjectile = basicProjectile;
        m_yLastpositionBeforeUpMove = 0;
        m_moving = false;
        m_rot = new Quaternion(0f, 0f, 0f, 0f);
        m_jumped = false;
        KeyAction = false;
        m_duck = false;
        m_upMove = false;

        // Every child Animator is driven with the same parameters by Animate.
        m_animators = GetComponentsInChildren<Animator>();

        m_BackgroundSwitch = FindObjectOfType<BackgroundSwitch>().gameObject;

        m_shootDelayCounter = 0;

        // shells
        //big
        m_shell2ColliderSize = new Vector2(m_shell.GetComponent<BoxCollider2D>().size.x,m_shell.GetComponent<BoxCollider2D>().size.y);
        // Level 2 copies the collider as authored. It must be read here, before setShellLevel
        // first overwrites the collider.
        m_shell2ColliderOffset = new Vector2(m_shell.GetComponent<BoxCollider2D>().offset.x,m_shell.GetComponent<BoxCollider2D>().offset.y);

        //small
        m_shell1ColliderSize = new Vector2(m_shell.GetComponent<BoxCollider2D>().size.x,1.178f);
        m_shell1ColliderOffset = new Vector2(m_shell.GetComponent<BoxCollider2D>().offset.x,0.767f);

        //flamer
        m_shell3ColliderSize = new Vector2(m_shell.GetComponent<BoxCollider2D>().size.x,0.792f);
        m_shell3ColliderOffset = new Vector2(m_shell.GetComponent<BoxCollider2D>().offset.x,0.62f);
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
            // Writing is skipped while m_start is set, which includes the call from Update that
            // restores the saved type. Later calls store the type so a new scene restores it.
            saveDataObject l_saveDataObject = (saveDataObject)FindObjectOfType(typeof(saveDataObject));
            if (l_saveDataObject != null)
            {
                l_saveDataObject.m_currentWeaponType = type;
            }
        }

        // weapontype
        switch (type)
        {
            // weapon R
            case 0:
                currentProjectile = m_ProjectileR;
                break;

            // weapon M
            case 1:
                currentProjectile = m_ProjectileM;
                break;

            // weapon F
            case 2:
                currentProjectile = m_ProjectileF;
                break;

            // weapon S
            case 3:
                currentProjectile = m_ProjectileS;
                break;

            // weapon L
            case 4:
                currentProjectile = m_ProjectileL;
                break;

            // basic weapon
            case 10:
                // A type other than 0 to 4 or 10 matches no case and leaves currentProjectile as
                // it was, even though the save data may already hold that type.
                currentProjectile = basicProjectile;
                break;
        }
    }

    /// <summary>
    /// Returns the level set by setShellLevel on the last live frame: 1 while ducking, 2 while
    /// standing, 3 while jumped. OnTriggerEnter2D relies on it to decide whether enemy contact
    /// kills.
    /// </summary>
    public int GetShellLevel()
    {
        return m_shellLevel;
    }


    /// <summary>
    /// Picks level 3 when jumped, else 1 when ducking, else 2, then applies the matching stored
    /// collider shape and tag to m_shell. Jumping is checked first, although Move already keeps
    /// m_duck false while m_jumped is set.
    /// </summary>
    private void setShellLevel()
    {
        int l_currentShellLevel = 0;

        // set shell-level
        if (m_jumped)
        {
            l_currentShellLevel = 3;
        }
        else if (m_duck)
        {
            l_currentShellLevel = 1;
        }
        else
        {
            l_currentShellLevel = 2;
        }

        // set shell-level
        if (m_shell != null)
        {
            if (l_currentShellLevel == 1)
            {
                m_shell.GetComponent<BoxCollider2D>().offset = m_shell1ColliderOffset;
                m_shell.GetComponent<BoxCollider2D>().size = m_shell1ColliderSize;
            }
            else if (l_currentShellLevel == 2)
            {
                m_shell.GetComponent<BoxCollider2D>().offset = m_shell2ColliderOffset;
                m_shell.GetComponent<BoxCollider2D>().size = m_shell2ColliderSize;
            }
            else if (l_currentShellLevel == 3)
            {
                m_shell.GetComponent<BoxCollider2D>().offset = m_shell3ColliderOffset;
                m_shell.GetComponent<BoxCollider2D>().size = m_shell3ColliderSize;
            }

            // The tag is built from a prefix plus the level number, so tags shelllevel1 to
            // shelllevel3 must be defined in the project or Unity rejects the assignment.
            m_shell.tag = "shelllevel" + l_currentShellLevel;
           
            // m_shellLevel only changes when m_shell exists; without it, GetShellLevel keeps
            // returning the 2 set in Start.
            m_shellLevel = l_currentShellLevel;
        }
    }

    //DEAD METHODS
    bool dead()
    {
        // The player counts as dead when its y position is at or below the bottom edge of the
        // levelStartScript object's BoxCollider2D. With no such object in the scene, this check
        // never reports death.
        bool l_dead = false;
        levelStartScript l_levelStartScript = FindObjectOfType<levelStartScript>();
        if (l_levelStartScript != null)
        {
            if (l_levelStartScript.gameObject.GetComponent<BoxCollider2D>().bounds.min.y >= transform.transform.position.y)
            {
                l_dead = true;
            }
        }
        return l_dead;
    }
    /// <summary>
    /// Handles one death: it plays the attached AudioSource, takes a life, hides every child
    /// sprite, resets the weapon to basic in memory and in the save data, and spawns m_deathEffect.
    /// From the next frame on, Update sends control to Respawn because m_death is set.
    /// </summary>
    void die()
    {
        AudioSource l_audio = GetComponent<AudioSource>();
        if (l_audio != null)
        {
            l_audio.Play();
        }

		//DESTROY GAME LIVES
		if (m_saveDataObject != null) 
		{
			// When the count drops below one, every EnemyManager object is destroyed and the scene
			// textareaContinue is loaded. A count that was already zero also ends up here.
			m_saveDataObject.m_currentLiveCount--;

			if(m_saveDataObject.m_currentLiveCount <1)
			{
				EnemyManager[] l_enemies = (EnemyManager[])FindObjectsOfType(typeof(EnemyManager));
				if(l_enemies != null)
				{
					for(int i = 0;i < l_enemies.Length ; i++)
					{
						if(l_enemies[i] != null)
						{
							Destroy(l_enemies[i].gameObject);
						}
					}
				}
				Application.LoadLevel ("textareaContinue");
			}
		} 
		else 
		{
			// If no save object was cached, this death costs no life. The object is only looked up
			// again so that the next death can use it.
			m_saveDataObject = FindObjectOfType<saveDataObject>();
		}


		BoxCollider2D l_collider = GetComponent<BoxCollider2D> ();
		if (l_collider != null)
		{
		}

		m_death = true;
        
        SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
        if (l_renderer != null)
        {
            for (int i = 0; i < l_renderer.Length; i++)
            {
                if (l_renderer[i] != null)
                {
                    l_renderer[i].enabled = false;
                }
            }
        }

        if (basicProjectile != null)
        {
            // The weapon falls back to basic and type 10 is stored, but only when basicProjectile
            // is assigned.
            currentProjectile = basicProjectile;
            saveDataObject l_saveDataObject = FindObjectOfType<saveDataObject>();
            if (l_saveDataObject != null)
            {
                l_saveDataObject.m_currentWeaponType = 10;
            }
        }

        if (m_deathEffect != null)
        {
            Instantiate(m_deathEffect,transform.position, transform.rotation);
        }
    }
    /// <summary>
    /// Runs once per frame. While alive it applies all gameplay steps in a fixed order. While dead
    /// it only counts toward the respawn.
    /// </summary>
    void Update()
    {
        if (m_start)
        {
            // The saved weapon is applied on the first frame a saveDataObject exists. Until then
            // m_start stays true, and this lookup repeats every frame.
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
            // dead?
            if (dead())
            {
                // die() sets m_death, but the rest of this frame's gameplay below still runs;
                // Respawn only takes over on the next frame.
                die();
            }

            // immortal?
            if (m_immortal)
            {
                // Blinks by toggling every child sprite once per frame until m_immortalCount
                // passes m_immortalDelay, then shows them all and ends immortality. For example,
                // 1.8 seconds at 60 frames per second gives about 108 toggles.
                if (m_immortalCount > m_immortalDelay)
                {
                    m_immortalCount = 0;
                    m_immortal = false;
                    SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
                    if (l_renderer != null)
                    {
                        for (int i = 0; i < l_renderer.Length; i++)
                        {
                            if (l_renderer[i] != null)
                            {
                                l_renderer[i].enabled = true;
                            }
                        }
                    }
                }
                else
                {
                    m_immortalCount += Time.deltaTime;

                    SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
                    if (l_renderer != null)
                    {
                        for (int i = 0; i < l_renderer.Length; i++)
                        {
                            if (l_renderer[i] != null)
                            {
                                l_renderer[i].enabled = !l_renderer[i].enabled;
                            }
                        }
                    }
                }
            }
            // MOVEMENT
            CalculateBounds();

            // The bounds must be fresh before these checks. onGround accepts both layers, while
            // onPlatform accepts only one-way, and every ray is one pixelSize long from the bottom
            // corners.
            onGround = CheckCollision(botLeft, Vector2.down, pixelSize, solid) || CheckCollision(botRight, Vector2.down, pixelSize, solid) ||//
            CheckCollision(botLeft, Vector2.down, pixelSize, oneway) || CheckCollision(botRight, Vector2.down, pixelSize, oneway);

            onPlatform = CheckCollision(botLeft, Vector2.down, pixelSize, oneway) || CheckCollision(botRight, Vector2.down, pixelSize, oneway);

            // A side counts as blocked only when both of its corners hit solid within one
            // pixelSize.
            canMoveRight = !CheckCollision(botRight, Vector2.right, pixelSize, solid) || !CheckCollision(topRight, Vector2.right, pixelSize, solid);

            canMoveLeft = !CheckCollision(botLeft, Vector2.left, pixelSize, solid) || !CheckCollision(topLeft, Vector2.left, pixelSize, solid);

            if (m_upMove)
            {
                float l_cameraDistance = 0;
                // Measures the distance from the bottom-left corner to solid ground within 10
                // units. Once it is over 1.5, the player snaps back to the y stored when up was
                // pressed, lands, and the background advances. A ray that hits nothing reports a
                // distance of 0, so the move continues.
                l_cameraDistance = Physics2D.Raycast(botLeft, Vector2.down, 10f, solid).distance;
                if (l_cameraDistance > 1.5)
                {
                	this.transform.position = new Vector2(this.transform.position.x, m_yLastpositionBeforeUpMove);
                    vsp = 0;
                    onGround = true;
                    m_upMove = false;
                    m_BackgroundSwitch.GetComponent<BackgroundSwitch>().nextBackgroundElement();
                }
            }

            /********NORMAL METHODES*******/
            CalculateShootAngles();
            // Aim and shoot point are computed before GetInput and Move run, so they use the
            // previous frame's input, duck and jump state.
            CalculateShootPoint();

            GetInput();
            Animate();
            Move ();
            Shoot ();

            // The shell level follows the m_jumped and m_duck values that Move has just set.
            setShellLevel();
        }
        //ELSE
        else
        {
            Respawn();
        }
	}
	/// <summary>
	/// Returns the position of the visible respawnPlayer with the smallest x, or the player's own
	/// position when none exist. Zero doubles as the not-yet-set marker, so the first visible point
	/// is always taken. For example, with visible points at x 12 and 5, the result is index 1, and
	/// with points at -3 and 4 it stays at -3. When no point is visible, index 0 is returned.
	/// </summary>
	Vector3 getRespawnPointPosition()
    {
        respawnPlayer[] l_respawnPoints = (respawnPlayer[])FindObjectsOfType(typeof(respawnPlayer));

        int l_respawnPoint = 0;
        if (l_respawnPoints != null)
        {
            float l_respawnPointValueNearestLeft = 0;
            for (int i = 0; i < l_respawnPoints.Length; i++)
            {
                if (l_respawnPoints[i] != null && l_respawnPoints[i].isVisible())
                {
                    if (l_respawnPoints[i].transform.position.x < l_respawnPointValueNearestLeft || l_respawnPointValueNearestLeft == 0)
                    {
                        l_respawnPointValueNearestLeft = l_respawnPoints[i].transform.position.x;
                        l_respawnPoint = i;
                    }
                }
            }
            if (l_respawnPoints.Length > 0 && l_respawnPoints[l_respawnPoint] != null)
            {
                return l_respawnPoints[l_respawnPoint].transform.position;
            }
        }
        else
        {
            Debug.Log("respawn false");
        }

        return transform.position;
    }
	//RESPAWN
	void Respawn()
    {
        // Counts frame time while dead. Once more than m_delayDeath seconds have passed, it moves
        // the player to the chosen respawn point, re-enables the collider and sprites, starts
        // immortality and restarts falling.
        if (m_death && FindObjectsOfType(typeof(respawnPlayer)) != null)
        {
            // wait until delay death has past
            if (m_delayDeath < m_delayDeathCount)
            {
                Vector3 l_respawnPointPosition = getRespawnPointPosition();
                transform.position = new Vector3(l_respawnPointPosition.x,l_respawnPointPosition.y,l_respawnPointPosition.z);
                
                //REENABLE COLLIDER
                BoxCollider2D l_collider = GetComponent<BoxCollider2D>();
                if (l_collider != null)
                {
                    l_collider.enabled = true;
                }

                m_delayDeathCount = 0;
                m_death = false;
                m_immortal = true;
                
                //REENABLE SPRITERENDERER
                SpriteRenderer[] l_renderer = GetComponentsInChildren<SpriteRenderer>();
                if(l_renderer != null)
                {
                    for(int i = 0; i < l_renderer.Length; i++)
                    {
                        if(l_renderer[i] != null)
                        {
                            l_renderer[i].enabled = true;
                        }
                    }
                }


                // falling down
                m_jumped = true;
                // Starting with m_jumped set and vsp at 0.1 means the first Move does not clear
                // m_jumped. When the player is not on ground, gravity soon turns vsp negative and
                // the player falls.
                vsp = 0.1f;
            }
            else
            {
                m_delayDeathCount += Time.deltaTime;
            }
        }
    }
    //SHOOTING ANGE
    void CalculateShootAngles()
    {
        // Splits each half of the m_ground collider into ten equal bands and gives a steeper angle
        // the nearer the player is to that half's outer edge. The angle runs from 5 next to the
        // center up to 52 at the right edge, with the same values negated on the left half.
        // Positions past an edge fall into the outermost band, and only a player exactly at the
        // center gets 0. For example, with ground from -10 to 10, each band is 1 wide, so x 8.5
        // fails "> 9" but passes "> 8" and gets 45.
        int l_angle = 0;


        if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.center.x)
        {
            float l_groundNewDistance = m_ground.GetComponent<BoxCollider2D>().bounds.max.x - m_ground.GetComponent<BoxCollider2D>().bounds.center.x;
            l_groundNewDistance = l_groundNewDistance / 10;
            if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - l_groundNewDistance)
            {
                l_angle = 52;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 2))
            {
                l_angle = 45;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 3))
            {
                l_angle = 40;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 4))
            {
                l_angle = 35;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 5))
            {
                l_angle = 30;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 6))
            {
                l_angle = 25;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 7))
            {
                l_angle = 20;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 8))
            {
                l_angle = 15;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 9))
            {
                l_angle = 10;
            }
            else if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - (l_groundNewDistance * 10))
            {
                l_angle = 5;
            }

        }
        else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.center.x)
        {
            float l_groundNewDistance = m_ground.GetComponent<BoxCollider2D>().bounds.center.x - m_ground.GetComponent<BoxCollider2D>().bounds.min.x;
            l_groundNewDistance = l_groundNewDistance / 10;
            if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 1))
            {
                l_angle = -52;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 2))
            {
                l_angle = -45;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 3))
            {
                l_angle = -40;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 4))
            {
                l_angle = -35;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 5))
            {
                l_angle = -30;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 6))
            {
                l_angle = -25;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 7))
            {
                l_angle = -20;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 8))
            {
                l_angle = -15;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 9))
            {
                l_angle = -10;
            }
            else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.min.x + (l_groundNewDistance * 10))
            {
                l_angle = -5;
            }
        }

        // Only z comes from the band; x and y are kept from the player's current rotation.
        m_rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, l_angle);
    }
    /// <summary>
    /// Uses shootPoints[0] while standing on ground, shootPoints[1] while ducking on ground, and
    /// the player's own transform while jumped, so shootPoints needs at least two entries. When the
    /// player is airborne without m_jumped, such as after walking off a ledge, the previous shoot
    /// point is kept.
    /// </summary>
    void CalculateShootPoint()
    {
        // duck shootpoint
        if (onGround && !m_duck)
        {
            m_currentShootPoint = shootPoints[0];
        }
        else if (onGround && m_duck)
        {
            m_currentShootPoint = shootPoints[1];
        }
        else if (m_jumped)
        {
            m_currentShootPoint = transform;
        }
    }
	/// <summary>
	/// Rebuilds the key flags from the arrow keys, Z and X, then ORs in the CnControls touch axes
	/// and buttons. Touch input can only set flags, never clear a key that is already pressed.
	/// </summary>
	void GetInput()
    {
        if (!m_upMove)
        {
            KeyLeft = Input.GetKey(KeyCode.LeftArrow);
            KeyRight = Input.GetKey(KeyCode.RightArrow);
            KeyUp = Input.GetKey(KeyCode.UpArrow);
            KeyDown = Input.GetKey(KeyCode.DownArrow);
            KeyJump = Input.GetKey(KeyCode.Z);
            KeyAction = Input.GetKey(KeyCode.X);

            // Holding D calls die(). After that, Update stops calling this method until Respawn
            // clears m_death.
            if(Input.GetKey(KeyCode.D))
            {
                die();
            }

            // KeyJumpOff needs Z to be pressed on this exact frame, while KeyJump stays true as
            // long as Z is held, so holding Z jumps again on each landing.
            KeyJumpOff = KeyDown && Input.GetKeyDown(KeyCode.Z);

            // test jumping
            if (Input.GetKey(KeyCode.V))
            {
                // Pressing V sets m_gravity to zero, and nothing in this class sets it back.
                m_gravity = 0;
                vsp = 0;
            }

            // TOUCH CONTROLLS //

            // Right
            if (CnInputManager.GetAxis("Horizontal") > 0.3)
            {
                // Touch axes only count beyond a 0.3 dead zone in either direction.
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
                // A touch jump while down is held, whether down comes from keys or touch, becomes
                // a jump-off as well as a jump.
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

            if (KeyDown)
            {
                // Holding down cancels left and right, so hsp is zero after Move's input step.
                KeyLeft = false;
                KeyRight = false;
            }

            
        }
    }
	/// <summary>
	/// True when a ray of the given length from the origin hits a collider on the given layers.
	/// RaycastHit2D converts to bool by whether it hit.
	/// </summary>
	bool CheckCollision(Vector2 raycastOrigin, Vector2 direction,float distance, LayerMask layer)
    {
        return Physics2D.Raycast(raycastOrigin, direction, distance, layer);
    }
	/// <summary>
	/// Shrinks the ray by pixelSize while it still hits and returns the first length that is clear,
	/// which is how far the player may move before contact. For example, with distance 0.35,
	/// pixelSize 0.1 and a wall at 0.12, the ray hits at 0.35, 0.25 and 0.15, is clear at 0.05, and
	/// the method returns 0.05. A length at or below pixelSize is set to pixelSize; if that length
	/// still hits, the method returns 0 after 100 loops.
	/// </summary>
	float CheckCollisionDistance(Vector2 raycastOrigin, Vector2 direction,float distance, LayerMask layer)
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
	/// <summary>
	/// Turns the input flags into hsp and vsp and resolves vertical, then horizontal, collisions
	/// using the corner rays. It then runs the up move and adds hsp and vsp to the position. Each
	/// collision branch places the player at contact itself and zeroes that speed, so the final add
	/// leaves that axis unchanged.
	/// </summary>
	void Move()
    {
        // move horizontal
        if (KeyLeft)
        {
            // A negative x scale mirrors the player together with its children.
            transform.localScale = new Vector3(-1, 1, 1);
            hsp = -m_moveSpeed * Time.deltaTime;
        }
        if (KeyRight)
        {
            transform.localScale = new Vector3(1, 1, 1);
            hsp = m_moveSpeed * Time.deltaTime;
        }

        //STOP MOVING WHILE MOVEING IN BOTH DIRECTIONS
        if ((!KeyLeft && !KeyRight)||(KeyLeft && KeyRight))
        {
            hsp = 0;
        }

        // EFFECTS
        if (KeyRight || KeyLeft)
        {
            m_moving = true;
        }
        if ((!KeyRight && !KeyLeft) || (KeyRight && KeyLeft))
        {
            m_moving = false;
            hsp = 0;
        }

        //JUMP OFF PLATTFORM
        if (onPlatform && KeyJumpOff)
        {
            // Clearing onGround here blocks the jump check below, so on a one-way platform with
            // down held, a jump press only drops the player, and gravity already applies this
            // frame.
            transform.position = new Vector2(transform.position.x, transform.position.y - pixelSize);
            onGround = false;
        }

        // jump up
        if (KeyJump && onGround)
        {
            m_jumped = true;
            // vsp is set directly and is not scaled by Time.deltaTime, so m_jumpHeight is the
            // upward displacement per frame at takeoff, before gravity reduces it.
            vsp = m_jumpHeight ;
            onGround = false;
        }

        // gravity
        if (!onGround)
        {
            vsp -= m_gravity * Time.deltaTime;
        }

        // vertical collision
        if (vsp < 0)
        {
            // Falling: if either bottom corner would hit solid within this frame's fall, vsp
            // becomes the shorter clear distance, the player is placed half a pixelSize above
            // that, and vsp becomes 0. For example, with vsp -0.35 and clear distances of 0.05 on
            // the left and 0.15 on the right, the player moves down 0.05 and then up pixelSize/2.
            if (CheckCollision(botLeft, Vector2.down, Mathf.Abs(vsp), solid)
                || CheckCollision(botRight, Vector2.down, Mathf.Abs(vsp), solid))
            {
                float shortestDistanceLeft = CheckCollisionDistance(botLeft, Vector2.down, Mathf.Abs(vsp), solid);
                float shortestDistanceRight = CheckCollisionDistance(botRight, Vector2.down, Mathf.Abs(vsp), solid);
                if (shortestDistanceLeft <= shortestDistanceRight)
                {
                    vsp = -shortestDistanceLeft;
                }
                else
                {
                    vsp = -shortestDistanceRight;
                }
                transform.position = new Vector2(transform.position.x, transform.position.y + vsp + (pixelSize / 2));
                vsp = 0;
            }
        }

        // Runs the same landing step against one-way platforms; it only applies if solid ground
        // has not already stopped the fall.
        if (vsp < 0)
        {
            if (CheckCollision(botLeft, Vector2.down, Mathf.Abs(vsp), oneway)
                || CheckCollision(botRight, Vector2.down, Mathf.Abs(vsp), oneway))
            {
                float shortestDistanceLeft = CheckCollisionDistance(botLeft, Vector2.down, Mathf.Abs(vsp), oneway);
                float shortestDistanceRight = CheckCollisionDistance(botRight, Vector2.down, Mathf.Abs(vsp), oneway);

                if (shortestDistanceLeft <= shortestDistanceRight)
                {
                    vsp = -shortestDistanceLeft;
                }
                else
                {
                    vsp = -shortestDistanceRight;
                }
                transform.position = new Vector2(transform.position.x, transform.position.y + vsp + (pixelSize / 2f));
                vsp = 0;
            }
        }
        // Rising: the top corners stop the player half a pixelSize below a solid ceiling. One-way
        // platforms are not checked here, so the player passes up through them.
        if (vsp > 0)
        {
            if (CheckCollision(topLeft, Vector2.up, vsp, solid)
                || CheckCollision(topRight, Vector2.up, vsp, solid))
            {
                float shortestDistanceLeft = CheckCollisionDistance(topLeft, Vector2.up, vsp, solid);
                float shortestDistanceRight = CheckCollisionDistance(topRight, Vector2.up, vsp, solid);

                if (shortestDistanceLeft <= shortestDistanceRight)
                {
                    vsp = shortestDistanceLeft;
                }
                else
                {
                    vsp = shortestDistanceRight;
                }
                transform.position = new Vector2(transform.position.x, transform.position.y + vsp - (pixelSize / 2));
                vsp = 0;
            }

        }

        //horizontal collison
        if (hsp > 0)
        {
            // Moving right uses the right corners and moving left uses the left corners, with the
            // same shorten, place and half-pixel back-off steps as the vertical case.
            if (CheckCollision(topRight, Vector2.right, hsp, solid) || CheckCollision(botRight, Vector2.right, hsp, solid))
            {
                float shortestDistanceLeft = CheckCollisionDistance(topRight, Vector2.right, hsp, solid);
                float shortestDistanceRight = CheckCollisionDistance(botRight, Vector2.right, hsp, solid);

                if (shortestDistanceLeft <= shortestDistanceRight)
                {
                    hsp = shortestDistanceLeft;
                }
                else
                {
                    hsp = shortestDistanceRight;
                }
                transform.position = new Vector2(transform.position.x + hsp - (pixelSize/2f), transform.position.y);
                hsp = 0;
            }
        }
        if (hsp < 0)
        {
            if (CheckCollision(topLeft, Vector2.left, Mathf.Abs(hsp), solid)
                || CheckCollision(botLeft, Vector2.left, Mathf.Abs(hsp), solid))
            {
                float shortestDistanceLeft = CheckCollisionDistance(topLeft, Vector2.left, Mathf.Abs(hsp), solid);
                float shortestDistanceRight = CheckCollisionDistance(botLeft, Vector2.left, Mathf.Abs(hsp), solid);

                if (shortestDistanceLeft <= shortestDistanceRight)
                {
                    hsp = -shortestDistanceLeft;
                }
                else
                {
                    hsp = -shortestDistanceRight;
                }
                transform.position = new Vector2(transform.position.x + hsp + (pixelSize / 2), transform.position.y);
                hsp = 0;
            }
        }

        // Ducking needs down to be held while not jumped. setShellLevel and the next frame's shoot
        // point read this value.
        if (!m_jumped && KeyDown)
        {
            m_duck = true;
        }
        else
        {
            m_duck = false;
        }

        if (KeyUp && onGround)
        {
            // The y at the moment up is pressed on ground is stored, so Update can put the player
            // back at this height when the up move ends.
            m_yLastpositionBeforeUpMove = this.transform.position.y;
        }

        if ((KeyUp && onGround) || m_upMove)
        {
            
            // An up move starts or continues only when no DoorScript exists and
            // BackgroundSwitch.upMovie() returns true. Each frame it drifts the player toward the
            // ground's center, at full speed from the outer half of either side and half speed
            // from the inner half, while rising at m_moveSpeed per second. These values are set
            // after the collision steps above, so they are added with no collision check. For
            // example, with ground from -10 to 10, x 7 moves left at full speed and x 3 moves left
            // at half speed.
            if (!FindObjectOfType<DoorScript>() && m_BackgroundSwitch.GetComponent<BackgroundSwitch>().upMovie())
            {
                if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.center.x)
                {
                    float l_groundNewDistance = m_ground.GetComponent<BoxCollider2D>().bounds.max.x - m_ground.GetComponent<BoxCollider2D>().bounds.center.x;
                    l_groundNewDistance = l_groundNewDistance / 2;
                    if (transform.position.x > m_ground.GetComponent<BoxCollider2D>().bounds.max.x - l_groundNewDistance)
                    {
                        hsp = m_moveSpeed * Time.deltaTime;
                    }
                    else
                    {
                        hsp = m_moveSpeed / 2 * Time.deltaTime;
                    }

                    hsp *= -1;
                }
                else if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.center.x)
                {
                    float l_groundNewDistance = m_ground.GetComponent<BoxCollider2D>().bounds.center.x - m_ground.GetComponent<BoxCollider2D>().bounds.min.x;
                    l_groundNewDistance = l_groundNewDistance / 2;

                    if (transform.position.x < m_ground.GetComponent<BoxCollider2D>().bounds.center.x - l_groundNewDistance)
                    {
                        hsp = m_moveSpeed * Time.deltaTime;
                    }
                    else
                    {
                        hsp = m_moveSpeed / 2 * Time.deltaTime;
                    }
                }
                vsp = m_moveSpeed * Time.deltaTime;
                m_upMove = true;
                this.m_moving = false;
            }
            else
            {
                m_upMove = false;
            }
        }

        // m_jumped ends on any frame whose final vsp is exactly 0. The landing steps, a ceiling
        // hit and standing on ground all produce that value.
        if (vsp == 0 )
        {
            m_jumped = false;
        }

        // set position
        transform.position = new Vector2(transform.position.x + hsp, transform.position.y + vsp);
    }
    /// <summary>
    /// Maps currentProjectile back to the ChangeWeapon type codes by reference and falls back to 10
    /// when it matches none of the five prefab fields. If two fields hold the same object, the
    /// first match in R, M, F, S, L order wins.
    /// </summary>
    public int GetWeaponType()
    {
        int l_weaponType = 10;

        if (currentProjectile == m_ProjectileR)
        {
            l_weaponType = 0;
        }
        else if (currentProjectile == m_ProjectileM)
        {
            l_weaponType = 1;
        }
        else if (currentProjectile == m_ProjectileF)
        {
            l_weaponType = 2;
        }
        else if (currentProjectile == m_ProjectileS)
        {
            l_weaponType = 3;
        }
        else if (currentProjectile == m_ProjectileL)
        {
            l_weaponType = 4;
        }
        Debug.Log("GetWEapon = " +l_weaponType);

        return l_weaponType;
    }
	/// <summary>
	/// The projectile level defaults to 2, becomes 3 while jumped and 1 while ducking, with ducking
	/// checked last. A shot needs m_shootDelayCounter at or below 0. Each branch also caps how many
	/// ProjecttileBack objects may already exist: fewer than 4 for basic and F, fewer than 10 for
	/// S, and no cap for M, R and L. When the cap is reached, nothing fires and the counter is not
	/// reset.
	/// </summary>
	void Shoot()
    {
        int l_projectileLevel = 2;
        if(m_jumped)
        {
            l_projectileLevel = 3;
        }
        if(m_duck)
        {
            l_projectileLevel = 1;
        }
        // normal shoot
        if (KeyAction)
        {
            if (m_shootDelayCounter <= 0)
            {
                // basic
                if (currentProjectile == basicProjectile && FindObjectsOfType(typeof(ProjecttileBack)) != null &&  FindObjectsOfType(typeof(ProjecttileBack)).Length < 4)
                {
                    if (currentProjectile != null)
                    {
                        // The spawned prefab must carry ProjecttileBack, or
                        // ProjectileSpreateShellBack for S, because SetLevel is called on the
                        // component directly.
                        GameObject l_projectileGameObject = Instantiate(currentProjectile, m_currentShootPoint.position, m_rot);
                        ProjecttileBack l_projectileBack = l_projectileGameObject.GetComponent<ProjecttileBack>();
                        l_projectileBack.SetLevel(l_projectileLevel);
                    }
                    m_shootDelayCounter = m_shootDelay;
                }
                //M, R and L
                if (currentProjectile == m_ProjectileM || currentProjectile == m_ProjectileR || currentProjectile == m_ProjectileL)
                {
                    Debug.Log("projectileM");
                    if (currentProjectile != null)
                    {
                        GameObject l_projectileGameObject = Instantiate(currentProjectile, m_currentShootPoint.position, m_rot);
                        ProjecttileBack l_projectileBack = l_projectileGameObject.GetComponent<ProjecttileBack>();
                        l_projectileBack.SetLevel(l_projectileLevel);
                    }
                    m_shootDelayCounter = m_shootDelay;
                }
                //F
                if (currentProjectile == m_ProjectileF && FindObjectsOfType(typeof(ProjecttileBack)).Length < 4)
                {
                    if (currentProjectile != null)
                    {
                        GameObject l_projectileGameObject = Instantiate(currentProjectile, m_currentShootPoint.position, m_rot);
                        ProjecttileBack l_projectileBack = l_projectileGameObject.GetComponent<ProjecttileBack>();
                        l_projectileBack.SetLevel(l_projectileLevel);
                    }
                    m_shootDelayCounter = m_shootDelay;
                }
                //S
                if (currentProjectile == m_ProjectileS && FindObjectsOfType(typeof(ProjecttileBack)).Length < 10)
                {
                    Debug.Log("projectileS");
                    if (currentProjectile != null)
                    {
                        GameObject l_projectileGameObject = Instantiate(currentProjectile, m_currentShootPoint.position, m_rot);
                        ProjectileSpreateShellBack l_projectileBack = l_projectileGameObject.GetComponent<ProjectileSpreateShellBack>();
                        l_projectileBack.SetLevel(l_projectileLevel);
                    }
                    m_shootDelayCounter = m_shootDelay;
                }
            }
        }
        
        // The counter keeps falling every frame even while not firing, so the first shot after a
        // pause fires at once.
        m_shootDelayCounter -= Time.deltaTime;
    }
    /// <summary>
    /// Sends five bools to every child Animator each frame. Shooting follows KeyAction, so it is
    /// true whenever fire is held, even when the delay or a cap blocks the shot.
    /// </summary>
    void Animate()
    {
        for(int i = 0; i<m_animators.Length;i++)
        {
            m_animators[i].SetBool("Moving", m_moving);
            m_animators[i].SetBool("Shooting" , KeyAction);
            m_animators[i].SetBool("Duck", m_duck);
            m_animators[i].SetBool("UpMove", m_upMove);
            m_animators[i].SetBool("Jumped", m_jumped);
        }
    }
	//bounds correction
	void CalculateBounds()
    {
        // Uses the world-space bounds of the player's BoxCollider2D, so the corners follow both
        // position and scale.
        Bounds bounds = GetComponent<BoxCollider2D>().bounds;
        topLeft = new Vector2(bounds.min.x, bounds.max.y);
        botLeft = new Vector2(bounds.min.x, bounds.min.y);
        topRight = new Vector2(bounds.max.x, bounds.max.y);
        botRight = new Vector2(bounds.max.x, bounds.min.y);
    }

	//COLLITION
	void OnTriggerEnter2D(Collider2D other)
    {
		
        // if collides with enemy
        if (other.tag == "Enemy")
        {
            Debug.Log("m_shellLevel = " + m_shellLevel);
            // Contact only kills at shell level 2, so a ducking or jumped player survives it.
            // Because this runs on entry only, an enemy that is already overlapping when
            // immortality ends does not kill until it enters again.
            if (m_shellLevel == 2 && !m_death && !m_immortal)
            {
                die();
            }
        }
    }
}
