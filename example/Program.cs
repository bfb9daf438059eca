// Plays the host's part: builds the level in code, as the scene would, registers it as level 0 with the
// stand-in engine, and runs typed commands one a line, printing the state after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Load runs the registered action and then calls Awake on every object it made. The loop ends
    /// when ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        // The action runs inside Engine.Load after the object list has been cleared, so everything
        // Build makes belongs to the fresh level. A later Application.LoadLevel(0) runs it again.
        Engine.levels[0] = () =>
        {
            Console.WriteLine("level 0 loaded");
            Level.Build();
        };
        Engine.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Run returns null only after the frames have run, so the state is printed for a valid
            // command and the error text otherwise.
            Console.WriteLine(Level.Run(line) ?? Level.State());
        }
    }
}

public static class Level
{
    /// <summary>
    /// Build hands these same keys to basic_movement, so the keys Run presses are the ones the
    /// player reads.
    /// </summary>
    public const KeyCode left = KeyCode.A;
    public const KeyCode right = KeyCode.D;
    public const KeyCode jump = KeyCode.Space;
    /// <summary>
    /// Kept so that State and the tests can read the health bar sprite and the dialogue text
    /// without a search. Each Build sets them again.
    /// </summary>
    public static Image healthBar;
    public static Text dialogue;

    public static void Build()
    {
        // Tagged GameController so that State and the tests can find global_variables by tag.
        GameObject manager = Make("game manager", "GameController", 0f, 0f);
        manager.AddComponent<global_variables>();
        manager.AddComponent<cutscene_manager>();

        // Prefab takes dust, rock and arrow out of the live object list. They then get no Start,
        // Update or physics and no tag search finds them; they only serve as sources that
        // Instantiate copies, components included.
        GameObject dust = Engine.Prefab(Make("dust", "Untagged", 0f, 0f));
        dust.AddComponent<particle_selfdestruct>().duration = 0.5f;
        GameObject rock = Engine.Prefab(Body("rock", "projectile", 0f, 0f, 0.2f, 0.2f));
        // The player and the archer get their sources through the Rigidbody2D. Instantiate accepts
        // that and returns the copy's Rigidbody2D.
        rock.AddComponent<rock_logic>().dust_system = dust;
        GameObject arrow = Engine.Prefab(Body("arrow", "projectile", 0f, 0f, 0.5f, 0.1f));
        arrow.AddComponent<arrow_logic>();

        // At y −1.9 with height 0.8, the player's bottom is at −2.3, exactly the ground's top
        // (−2.8 + 1 / 2), so it starts at rest on the ground.
        GameObject player = Body("player", "Player", 0f, -1.9f, 0.5f, 0.8f);
        basic_movement movement = player.AddComponent<basic_movement>();
        movement.moveLeft = left;
        movement.moveRight = right;
        movement.jump = jump;
        movement.RockFab = rock.GetComponent<Rigidbody2D>();
        GameObject camera = Make("main camera", "MainCamera", 0f, 0f);
        camera.AddComponent<Camera>();
        // Setting parent keeps the local position, which is (0, 0) from Make. The camera's world
        // position is therefore the player's, unless its local position is changed.
        camera.transform.parent = player.transform;

        // 105 wide around x 47.5, so the ground runs from −5 to 100; past −5 there is nothing
        // under the player.
        Make("ground", "platform", 47.5f, -2.8f, 105f, 1f).AddComponent<platform_logic>();
        // Spans x 4 to 6 with its top at −1.1. The TranscendablePlatform test shows that a jump
        // from below passes through it and lands on top.
        Make("raised platform", "platform", 5f, -1.2f, 2f, 0.2f).AddComponent<platform_logic>().transcendable = true;
        // These three get no width and so no collider; the tests read only their x positions.
        Make("background", "background", 0f, 0f);
        Make("midground", "midground", 0f, 0f);
        Make("foreground", "foreground", 0f, 0f);

        Body("slime", "enemy", 30f, -2f, 0.8f, 0.6f).AddComponent<foe_ai>();
        Body("archer", "enemy", 45f, -1.9f, 0.5f, 0.8f).AddComponent<ranged_foe_ai>().ArrowFab = arrow.GetComponent<Rigidbody2D>();

        // The trigger spans x 92.5 to 93.0 and the hero spans 93.0 to 93.8, so their edges meet.
        Make("cutscene trigger", "cutscene_trigger", 92.75f, -1.3f, 0.5f, 2f).GetComponent<BoxCollider2D>().isTrigger = true;
        // the hero stands solid just past the trigger, so the player stops there in the cutscene
        GameObject hero = Make("hero", "Untagged", 93.4f, -1.8f, 0.8f, 1f);
        hero.AddComponent<Hero_Logic>();
        hero.transform.localScale = new Vector3(-1, 1, 1);
        // No collider and no Rigidbody2D, so physics never moves the boss.
        GameObject boss = Make("Slime King", "Untagged", 96.5f, -1.3f);
        boss.AddComponent<Animator>();
        boss.AddComponent<boss_logic>();

        // A null parent leaves the canvas at the root; the HUD and the dialogue box hang under it.
        GameObject canvas = Panel("canvas", null, 0f);
        GameObject hud = Panel("HUD", canvas, 0f);
        hud.AddComponent<Move_Offscreen>();
        healthBar = Panel("health bar", hud, 0f).AddComponent<Image>();
        healthBar.gameObject.AddComponent<HealthBar_Logic>();
        GameObject dialogueBox = Panel("dialogue box", canvas, -100f);
        dialogueBox.AddComponent<text_box_logic>();
        dialogue = Panel("dialogue", dialogueBox, 0f).AddComponent<Text>();
        dialogue.gameObject.AddComponent<text_logic>();
    }

    /// <summary>
    /// height is used only when width is positive; a zero width gives an object with no collider.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float width = 0f, float height = 0f)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0f);
        if (width > 0)
        {
            made.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
        return made;
    }

    /// <summary>
    /// The Rigidbody2D makes Physics2D apply gravity and contacts every frame. The Animator and
    /// SpriteRenderer are the parts the tests and State read.
    /// </summary>
    static GameObject Body(string name, string tag, float x, float y, float width, float height)
    {
        GameObject body = Make(name, tag, x, y, width, height);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        return body;
    }

    /// <summary>
    /// Adding a RectTransform replaces the default Transform, because GameObject.Add swaps out the
    /// old one. The parent is set afterwards so that it lands on the new transform.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, float y)
    {
        GameObject panel = Make(name, "Untagged", 0f, 0f);
        panel.AddComponent<RectTransform>().anchoredPosition = new Vector2(0f, y);
        panel.transform.parent = parent?.transform;
        return panel;
    }

    // runs one typed command; says what is wrong with it, or null when it ran
    public static string Run(string line)
    {
        // A blank line gives no words and FirstOrDefault gives null, which the switch sends to the
        // default case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // jump and throw keep this single frame; only the three timed commands parse their own
        // count.
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "right":
            case "left":
            case "wait":
                // "right 60" holds D for 60 frames. A missing, non-numeric or negative count is
                // refused, while 0 is accepted and runs no frame.
                if (words.Length != 2 || !int.TryParse(words[1], out frames) || frames < 0)
                {
                    return words[0] + " needs a number of frames";
                }
                if (words[0] != "wait")
                {
                    Input.keys.Add(words[0] == "right" ? right : left);
                }
                break;
            case "jump":
                Input.keys.Add(jump);
                break;
            case "throw":
                int x = 0, y = 0;
                if (words.Length != 3 || !int.TryParse(words[1], out x) || !int.TryParse(words[2], out y))
                {
                    return "throw needs a screen pixel X Y";
                }
                Input.mousePosition = new Vector3(x, y, 0f);
                // Button 1 is Unity's right mouse button. Frames clears it after the first step,
                // so the click is seen in one frame only.
                Input.mouseButtonDown = 1;
                break;
            default:
                return "unknown command: " + line;
        }
        Frames(frames);
        return null;
    }

    /// <summary>
    /// Keys stay held for all count frames and are released only at the end.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
            Input.mouseButtonDown = -1;
        }
        Input.keys.Clear();
    }

    public static string State()
    {
        // Looked up again on every call, because a level reload replaces every object.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        global_variables variables = GameObject.FindGameObjectWithTag("GameController").GetComponent<global_variables>();
        Animator animator = player.GetComponent<Animator>();
        string state = string.Format("time {0:F2}  player {1} health {2} canJump {3} Movement {4} Jumping {5}\n",
            Engine.time, player.transform.position, variables.playerHealth, variables.canJump, animator.GetFloat("Movement"), animator.GetBool("Jumping"));
        state += string.Format("health bar {0}  InCutscene {1} dialoguePosition {2} \"{3}\"\n",
            healthBar.sprite?.name, variables.InCutscene, variables.dialoguePosition, dialogue.text);
        state += "camera " + GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        // Enemies first, then projectiles. The sources kept out by Prefab never show, because they
        // are not in the object list.
        foreach (GameObject thing in GameObject.FindGameObjectsWithTag("enemy").Concat(GameObject.FindGameObjectsWithTag("projectile")))
        {
            state += "\n" + thing.tag + " " + thing.name + " " + thing.transform.position;
        }
        return state;
    }
}
