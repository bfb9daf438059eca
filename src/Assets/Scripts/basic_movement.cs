/*
 * Controls the player. Each frame outside a cutscene it reads keys and the mouse, sets velocity,
 * jumps, throws a rock, scrolls the parallax layers and places the camera, and it publishes
 * position, vertical direction and jump state to the shared global_variables component. Collisions
 * with platforms re-enable jumping, while hits from enemies or projectiles cost health with
 * knockback and a red flash. Touching a cutscene trigger freezes input by having cutscene_manager
 * set InCutscene. Awake caches every lookup, and Start sets health to 6, the health bar's highest
 * sprite.
 */
using UnityEngine;

public class basic_movement : MonoBehaviour {

	public KeyCode moveLeft;
	public KeyCode moveRight;
	public KeyCode jump;
	/// <summary>
	/// Prefab spawned on right-click; its rock_logic reads the shared projection vector when it
	/// starts.
	/// </summary>
	public Rigidbody2D RockFab;

	/// <summary>
	/// Horizontal speed in units per second; it also sets the parallax step, player_speed / 100 =
	/// 0.03 units per frame.
	/// </summary>
	float player_speed = 3f;

	private global_variables variable_script;
    private cutscene_manager manager_script;
	private GameObject gameManager;
    private GameObject Camera;

    private GameObject[] background;
    private GameObject[] midground;
    private GameObject[] foreground;

	float currentvelocity_y;
	float mousePosX;
	float mousePosY;

	float relativeProjectileX;
	float relativeProjectileY;

    BoxCollider2D own_collider;

    Vector3 screenPosition;
    float cameraX;
    float cameraY;
    float rock_position_x;

    Animator animator;

    float projectileAngle;

	/// <summary>
	/// Looks up the manager, camera, collider, animator and tagged parallax layers once; layers
	/// tagged after this runs are not in the arrays.
	/// </summary>
	void Awake () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();
        manager_script = gameManager.GetComponent<cutscene_manager>();

		Camera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;

        own_collider = GetComponent<BoxCollider2D>();

        animator = GetComponent<Animator>();

        background = GameObject.FindGameObjectsWithTag("background");
        midground = GameObject.FindGameObjectsWithTag("midground");
        foreground = GameObject.FindGameObjectsWithTag("foreground");
	
	}

	void Start ()
    {
        variable_script.playerHealth = 6;
    }

    /// <summary>
    /// Background layers shift the same way the player moves and foreground layers the opposite
    /// way, each by 0.03 per frame while a move key is held; the step is per frame, not scaled by
    /// elapsed time.
    /// </summary>
    private void background_parallaxright()
    {
        foreach (GameObject layer in background)
        {
            layer.transform.position += new Vector3(player_speed / 100f, 0f, 0f);
        }
    }

    private void background_parallaxleft()
    {
        foreach (GameObject layer in background)
        {
            layer.transform.position -= new Vector3(player_speed / 100f, 0f, 0f);
        }
    }

    private void foreground_parallaxright()
    {
        foreach (GameObject layer in foreground)
        {
            layer.transform.position -= new Vector3(player_speed / 100f, 0f, 0f);
        }
    }

    private void foreground_parallaxleft()
    {
        foreach (GameObject layer in foreground)
        {
            layer.transform.position += new Vector3(player_speed / 100f, 0f, 0f);
        }
    }

	void Update ()
    {
        // All of this, including camera placement, is skipped during a cutscene, so the player
        // stops responding to input once the trigger fires.
        if (!variable_script.InCutscene)
        {
            // The current vertical velocity is carried into each horizontal velocity set below, so
            // jumps and falls continue.
            currentvelocity_y = rigidbody2D.velocity.y;
            variable_script.playerX = transform.position.x;
            variable_script.playerY = transform.position.y;

            // platform_logic reads movingUp to let the player pass up through transcendable
            // platforms; a vertical speed of zero counts as not moving up, so a resting player
            // still collides.
            if (currentvelocity_y > 0)
            {
                variable_script.movingUp = true;
            }
            else
            {
                variable_script.movingUp = false;
            }

            // Right wins when both keys are held. Moving right sets x scale -1 and moving left
            // sets 1; with neither key, horizontal velocity and the Movement animator value drop
            // to 0.
            if (Input.GetKey(moveRight))
            {
                transform.localScale = new Vector3(-1, 1, 1);
                rigidbody2D.velocity = new Vector2(player_speed, currentvelocity_y);
                animator.SetFloat("Movement", player_speed);
                background_parallaxright();
                foreground_parallaxright();
            }
            else if (Input.GetKey(moveLeft))
            {
                transform.localScale = new Vector3(1, 1, 1);
                rigidbody2D.velocity = new Vector2(-player_speed, currentvelocity_y);
                animator.SetFloat("Movement", player_speed);
                background_parallaxleft();
                foreground_parallaxleft();
            }
            else
            {
                rigidbody2D.velocity = new Vector2(0, currentvelocity_y);
                animator.SetFloat("Movement", 0);
            }

            // canJump is cleared here and set again only on touching a platform, so holding the
            // key gives one jump per landing.
            if (Input.GetKey(jump) && variable_script.canJump)
            {
                rigidbody2D.AddForce(Vector2.up * 5, ForceMode2D.Impulse);
                animator.SetBool("Jumping", true);
                variable_script.canJump = false;
            }



            // Only one rock can be thrown at a time: rockFire stays true until rock_logic clears
            // it half a second after the rock hits something.
            if (Input.GetMouseButtonDown(1) && !variable_script.rockFire)
            {       //fire mouse position as projection on mouse click

                mousePosX = Input.mousePosition.x;
                mousePosY = Input.mousePosition.y;

                screenPosition = Camera.camera.WorldToScreenPoint(gameObject.transform.position);  //get screen position of player
                cameraX = screenPosition.x;                                                       //set player X screen position to a variable
                cameraY = screenPosition.y;                                                     //set player Y screen position to a variable

                // Pixel offset from the player's screen position to the mouse, divided by 50. For
                // example, a mouse 200 px right of and 100 px above the player gives a projection
                // of (4, 2), which the rock receives as an impulse.
                relativeProjectileX = (mousePosX - cameraX) / 50f;
                relativeProjectileY = (mousePosY - cameraY) / 50f;

                variable_script.projection.Set(relativeProjectileX, relativeProjectileY);

                // The player turns toward the throw, and the rock spawns 0.2 units beyond the
                // collider's edge on that side, a quarter of the collider width above the player's
                // centre.
                if (variable_script.projection.x > 0)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                    rock_position_x = transform.position.x + own_collider.size.x / 2 + 0.2f;

                }
                else if (variable_script.projection.x <= 0)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    rock_position_x = transform.position.x - own_collider.size.x / 2 - 0.2f;
                }

                Instantiate(RockFab, new Vector3(rock_position_x, transform.position.y + own_collider.size.x / 4, 0f), Quaternion.identity);
                variable_script.rockFire = true;


            }

            // Below y -2.07, or when health is gone, the camera takes a fixed local position.
            // Otherwise its local y is -0.11 minus the player's y; for example, a player at y 1
            // gives -1.11.
            if (transform.position.y < -2.07 || variable_script.playerHealth < 1)
            {
                Camera.transform.localPosition = new Vector3(0f, 2f, -10f);
            }
            else
            {
                Camera.transform.localPosition = new Vector3(0f, (float)(-0.11 - transform.position.y), -10f);
            }
        }
	}

    void ChangeColor()
    {
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }

    /// <summary>
    /// Platform contact ends the jump animation and re-arms jumping. Each enemy or projectile
    /// collision costs one health and pushes the player away from the other object's x with an
    /// impulse of 5 sideways and 1 up, then flashes red until ChangeColor runs 0.1 seconds later.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "platform")
        {
            animator.SetBool("Jumping", false);
            variable_script.canJump = true;
        }

        else if (collision.gameObject.tag == "enemy" || collision.gameObject.tag == "projectile")
        {
            variable_script.playerHealth--;
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                rigidbody2D.AddForce(new Vector2(5, 1), ForceMode2D.Impulse);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(-5, 1), ForceMode2D.Impulse);
            }

            gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            Invoke("ChangeColor", .1f);
        }


    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "cutscene_trigger")
        {
            animator.SetBool("Jumping", false);
            animator.SetFloat("Movement", 0f);
            // Animator values are zeroed so the frozen player stands idle. The camera's local x
            // becomes the player's x minus 93.37; for example, x 90 gives -3.37.
            Camera.transform.localPosition = new Vector3(-(float)(93.37 - transform.position.x), 2f, -10f);
            manager_script.BeginCutscene();
        }
    }





}
