/*
 * Archer enemy. After it first appears on screen, it walks toward the player until within 2.5
 * units horizontally, then stops and shoots, waiting two seconds before it may move or shoot
 * again. FireArrow writes the arrow's force to the shared arrowProjection before spawning
 * ArrowFab, whose arrow_logic reads it in its own Start. The foe jumps when the player stands
 * higher, and rock hits cost it health with knockback and a red flash.
 */
using UnityEngine;

public class ranged_foe_ai : MonoBehaviour
{

    enum v_state { up, down };
    enum h_state { left, right , stationary};

    float foe_speed = 2f;

    bool ai_can_jump = true;

    private global_variables variable_script;
    private GameObject gameManager;

    private GameObject player;
    private BoxCollider2D own_collider;

    private GameObject Camera;

    float arrow_position_x;

    float currentvelocity_y;

    Animator animator;
    /// <summary>
    /// firing holds the foe still during a shot and arrow_fire blocks another shot; ResetFire
    /// clears both together two seconds after firing.
    /// </summary>
    bool firing;

    v_state vert_move;
    h_state horz_move;

    bool ai_enabled;
    Vector3 screenPosition;
    float screenX;
    float screenY;

    int ai_health = 3;

    public Rigidbody2D ArrowFab;
    bool arrow_fire;


    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
        variable_script = gameManager.GetComponent<global_variables>();

        player = GameObject.FindGameObjectWithTag("Player").gameObject;
        own_collider = GetComponent<BoxCollider2D>();

        Camera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
        animator = GetComponent<Animator>();

    }

    void FireArrow()
    {
        // Turns to face the player, with x scale -1 toward the right, and puts the spawn point 0.5
        // beyond the collider's edge on that side. When both x values are equal, neither branch
        // runs and the previous spawn x is reused.
        if (player.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            arrow_position_x = transform.position.x + own_collider.size.x / 2 + 0.5f;

        }
        else if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
            arrow_position_x = transform.position.x - own_collider.size.x / 2 - 0.5f;
        }

        float arrow_x;
        float arrow_y;

        // Force grows with distance, doubled vertically: a player 3 units right and 1 above gives
        // (300, 200).
        arrow_x = (player.transform.position.x - transform.position.x) * 100f;
        arrow_y = (player.transform.position.y - transform.position.y) * 200f;

        Debug.Log(arrow_position_x);
        Debug.Log(transform.position.x);

        // This must be set before Instantiate, because the new arrow reads the shared vector when
        // its Start runs.
        variable_script.arrowProjection.Set(arrow_x, arrow_y);

        Instantiate(ArrowFab, new Vector3(arrow_position_x, transform.position.y + own_collider.size.x / 4, 0f), Quaternion.identity);

    }

    // Update is called once per frame
    void Update()
    {
        currentvelocity_y = rigidbody2D.velocity.y;

        screenPosition = Camera.camera.WorldToScreenPoint(gameObject.transform.position);  //get screen position of enemy
        screenX = screenPosition.x;
        screenY = screenPosition.y;

        if (ai_health <= 0)
        {
            Destroy(gameObject, .5f);
        }

        if (screenX >= 0 && screenY >= 0)
        {
            ai_enabled = true;
        }

        if (ai_enabled)
        {
            // While firing is true both move branches are skipped, so the foe stays stationary
            // until ResetFire, even if the player walks away.
            if (transform.position.x < player.transform.position.x - 2.5f && !firing)
            {
                horz_move = h_state.right;
                
            }
            else if (transform.position.x > player.transform.position.x + 2.5f && !firing)
            {
                horz_move = h_state.left;
            }
            else
            {
                horz_move = h_state.stationary;
                // A shot starts only here, inside the 2.5 unit band, and arrow_fire limits it to
                // one per two-second cycle.
                if (!arrow_fire)
                {
                    arrow_fire = true;
                    firing = true;
                    animator.SetBool("enemy_firing", true);
                    FireArrow();
                    Invoke("ResetFire", 2f);
                }

            }

            // Same jump test as foe_ai: its y must be below the player's by more than half its
            // collider height.
            if (transform.position.y < player.transform.position.y - own_collider.size.y / 2)
            {
                vert_move = v_state.up;
            }
            else
            {
                vert_move = v_state.down;
            }



            // Walking right sets x scale 1, the opposite of FireArrow's facing for the same
            // direction.
            if (horz_move == h_state.right)
            {
                transform.localScale = new Vector3(1, 1, 1);
                rigidbody2D.velocity = new Vector2(foe_speed, currentvelocity_y);
            }
            else if (horz_move == h_state.left)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                rigidbody2D.velocity = new Vector2(-foe_speed, currentvelocity_y);
            }
            else
            {
                // A stationary foe keeps its vertical velocity, so gravity still acts on it.
                rigidbody2D.velocity = new Vector2(0f, currentvelocity_y);
            }

            // Unlike foe_ai, this jump does not set the Jumping animator flag.
            if (vert_move == v_state.up && ai_can_jump)
            {
                rigidbody2D.AddForce(Vector2.up * 5, ForceMode2D.Impulse);
                ai_can_jump = false;
            }
        }

    }

    void ResetFire ()
    {
        arrow_fire = false;
        firing = false;
        animator.SetBool("enemy_firing", false);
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
        }

        else if (collision.gameObject.tag == "projectile")
        {
            // Three hits at rock_damage 1 bring health to 0, and Update then destroys the foe half
            // a second later.
            ai_health -= variable_script.rock_damage;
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
