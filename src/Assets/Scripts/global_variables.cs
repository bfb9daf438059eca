/*
 * Shared state on the GameController object, which the other scripts fetch by tag: player
 * position, jump and fire flags, health, dialogue counter, cutscene flag and projectile vectors.
 * Its Update reloads the current level once health drops below 1 or the dialogue counter reaches
 * 6.
 */
using UnityEngine;

public class global_variables : MonoBehaviour
{

    public bool canJump;
    public bool movingUp;
    public bool rockFire;
    public bool arrowFire;

    public float playerX;
    public float playerY;

    public int playerHealth;

    public int dialoguePosition;

    public bool InCutscene;

    public Vector2 projection;

    public int rock_damage;

    GameObject player;

    public Vector2 arrowProjection;

    // Use this for initialization
    void Start()
    {
        rock_damage = 1;
        rockFire = false;
        player = GameObject.FindGameObjectWithTag("Player").gameObject;

    }

    // Update is called once per frame
    void Update()
    {

        if (playerHealth < 1)
        {
            // On death the player rotates 2 degrees every 0.1 seconds until the reload one second
            // later.
            InvokeRepeating("DeathFall",0f,0.1f);
            Invoke("ReloadLevel", 1f);
        }

        // The counter reaches 6 after text_logic has shown its sixth and last line.
        if (dialoguePosition == 6)
        {
            Invoke("ReloadLevel", 2f);
        }


    }

    void DeathFall()
    {
        player.transform.Rotate(0f, 0f, 2f);
    }

    void ReloadLevel()
    {
        Application.LoadLevel(Application.loadedLevel);

    }
}
