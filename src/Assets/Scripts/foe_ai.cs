/*
 * Melee enemy that chases the player. It stays idle until it first appears with non-negative
 * screen coordinates; from then on, each frame it turns and runs toward the player's x at speed 2
 * and jumps when the player stands higher. Platform contact re-arms its jump, rock hits subtract
 * the shared rock_damage with knockback and a red flash, and at zero health it is destroyed after
 * half a second.
 */
using UnityEngine;

public class foe_ai : MonoBehaviour {

    enum v_state {up, down};
    enum h_state {left, right};

	float foe_speed = 2f;

    bool ai_can_jump = true;

	private global_variables variable_script;
	private GameObject gameManager;

    private GameObject player;
    private BoxCollider2D own_collider;

    private GameObject Camera;


    Animator animator;

    float currentvelocity_y;

    v_state vert_move;
    h_state horz_move;

    /// <summary>
    /// Latches: once set it is never cleared, so the foe keeps chasing even after it leaves the
    /// view.
    /// </summary>
    bool ai_enabled;
    Vector3 screenPosition;
    float screenX;
    float screenY;

    /// <summary>
    /// With rock_damage set to 1 in global_variables.Start, three rock hits bring this to 0.
    /// </summary>
    int ai_health = 3;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();

        player = GameObject.FindGameObjectWithTag("Player").gameObject;
        own_collider = GetComponent<BoxCollider2D>();

        Camera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
        animator = GetComponent<Animator>();
	
	}
	
	// Update is called once per frame
	void Update () {

        currentvelocity_y = rigidbody2D.velocity.y;

        screenPosition = Camera.camera.WorldToScreenPoint(gameObject.transform.position);  //get screen position of enemy
        screenX = screenPosition.x;
        screenY = screenPosition.y;
        
        // The foe keeps moving and chasing during the half-second delay before it is removed.
        if (ai_health <= 0)
        {
            Destroy(gameObject, .5f);
        }

        // Only the lower and left bounds are tested, so a foe beyond the right or top edge of the
        // view also counts as seen.
        if (screenX >= 0 && screenY >= 0)
        {
            ai_enabled = true;
        }

        if (ai_enabled)
        {
            if (transform.position.x < player.transform.position.x)
            {
                horz_move = h_state.right;
            }
            else
            {
                horz_move = h_state.left;
            }

            // Jumps only when its y is below the player's y by more than half its own collider
            // height; for example, a collider height of 1 means more than 0.5 below.
            if (transform.position.y < player.transform.position.y - own_collider.size.y / 2)
            {
                vert_move = v_state.up;
            }
            else
            {
                vert_move = v_state.down;
            }

            // Moving right sets x scale 1 here, the reverse of the player's convention.
            if (horz_move == h_state.right)
            {
                transform.localScale = new Vector3(1, 1, 1);
                rigidbody2D.velocity = new Vector2(foe_speed, currentvelocity_y);
                animator.SetFloat("Movement", foe_speed);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                rigidbody2D.velocity = new Vector2(-foe_speed, currentvelocity_y);
                animator.SetFloat("Movement", foe_speed);
            }

            // ai_can_jump goes false on each jump and true on the next platform collision, giving
            // one jump per landing.
            if (vert_move == v_state.up && ai_can_jump)
            {
                rigidbody2D.AddForce(Vector2.up * 5, ForceMode2D.Impulse);
                ai_can_jump = false;
                animator.SetBool("Jumping", true);
            }
        }
        
	}

    void ChangeColor()
    {
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "platform")
        {
            ai_can_jump = true;
            animator.SetBool("Jumping", false);
        }

        else if (collision.gameObject.tag == "projectile")
        {
            // Knockback pushes it away from the projectile's x with an impulse of 5 sideways and 3
            // up.
            ai_health = ai_health - variable_script.rock_damage;
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                rigidbody2D.AddForce(new Vector2(5, 3), ForceMode2D.Impulse);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(-5, 3), ForceMode2D.Impulse);
            }

            gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            Invoke("ChangeColor", .1f);
        }

    }
}
