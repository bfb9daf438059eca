/*
 * Checks the example level end to end: each test gets level 0 freshly built by the constructor,
 * drives it with the same commands the console program accepts, and asserts on positions,
 * velocities, colours, animator parameters and the fields of global_variables. Engine and Input
 * are static and shared by every test. Engine.Load clears the objects, timers and contacts, and
 * Level.Frames releases the keys after each command, but nothing resets Engine.time, so durations
 * are measured as differences from a start time. The helpers find objects by tag and name, and
 * Until and RocksKill repeat commands frame by frame until a condition holds or a limit is
 * reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/jobs.md, on the example's level, driven through the stand-in's frame loop and input.
public class JobTests
{
    GameObject player;
    global_variables variables;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test reloads the level. The single frame
    /// runs Start on every behaviour before the first check.
    /// </summary>
    public JobTests()
    {
        Engine.levels[0] = Level.Build;
        Engine.Load(0);
        Level.Run("wait 1");
        Find();
    }

    /// <summary>
    /// Call this again after a level reload, because the reload builds new player and manager
    /// objects.
    /// </summary>
    void Find()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        variables = GameObject.FindGameObjectWithTag("GameController").GetComponent<global_variables>();
    }

    static Vector2 Velocity(GameObject body)
    {
        return body.GetComponent<Rigidbody2D>().velocity;
    }

    static GameObject Enemy(string name)
    {
        // Gives null once the foe has been removed, which RocksKill relies on to count the kills.
        return GameObject.FindGameObjectsWithTag("enemy").FirstOrDefault(o => o.name == name);
    }

    static GameObject[] Tagged(string tag, string name)
    {
        return GameObject.FindGameObjectsWithTag(tag).Where(o => o.name == name).ToArray();
    }

    // a right click level with the player, dx pixels to its right
    static void Throw(int dx)
    {
        // Screen x 960 is the centre column of the 1920-pixel view, so Throw(300) sends "throw
        // 1260 347".
        Level.Run("throw " + (960 + dx) + " 347");
    }

    static void Until(string command, System.Func<bool> done)
    {
        // Runs the command at most 600 times, which is 10 seconds of game time for "wait 1". The
        // final assert fails the test if the condition never held.
        for (int frame = 0; frame < 600 && !done(); frame++)
        {
            Level.Run(command);
        }
        Assert.True(done());
    }

    // three rocks thrown at the foe standing at x: each flashes it and knocks it up, the third removes it
    static void RocksKill(string name, float x)
    {
        GameObject foe = Enemy(name);
        for (int hit = 1; hit <= 3; hit++)
        {
            // The foe is put back at x before every throw, so each rock has the same distance to
            // cover.
            foe.transform.position = new Vector3(x, foe.transform.position.y, 0f);
            Throw(300);
            Until("wait 1", () => foe.GetComponent<SpriteRenderer>().color.Equals(Color.red));
            Assert.True(Velocity(foe).y > 2f);
            Level.Run("wait 6");
            Assert.Equal(Color.white, foe.GetComponent<SpriteRenderer>().color);
            // After the flash, 6 frames bring back white and 30 more let the hit play out. The foe
            // must still exist after the first two hits and be gone after the third.
            Level.Run("wait 30");
            Assert.Equal(hit < 3, Enemy(name) != null);
        }
    }

    [Fact]
    public void Run()
    {
        Level.Run("right 60");
        // Sixty frames at speed 3 would cover 3 units, but physics runs before Update in each
        // step. The key can first change the velocity only after that frame's move, so the player
        // moves on 59 frames: 59 × 3 / 60 = 2.95.
        Assert.Equal(3f, Velocity(player).x);
        Assert.Equal(2.95f, player.transform.position.x, 2);
        // Facing right shows as localScale x −1 and facing left as 1, as the one-frame left step
        // below checks.
        Assert.Equal(-1f, player.transform.localScale.x);
        Assert.Equal(3f, player.GetComponent<Animator>().GetFloat("Movement"));
        Assert.Equal(1.8f, GameObject.FindGameObjectWithTag("background").transform.position.x, 3);
        Assert.Equal(-1.8f, GameObject.FindGameObjectWithTag("foreground").transform.position.x, 3);
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("midground").transform.position.x);
        Assert.Equal(player.transform.position.x, variables.playerX);
        Assert.Equal(player.transform.position.y, variables.playerY);
        Assert.Equal(-0.11f, GameObject.FindGameObjectWithTag("MainCamera").transform.position.y, 3);

        Level.Run("left 1");
        Assert.Equal(-3f, Velocity(player).x);
        Assert.Equal(1f, player.transform.localScale.x);
    }

    [Fact]
    public void Jump()
    {
        Level.Run("jump");
        Assert.False(variables.canJump);
        Assert.True(player.GetComponent<Animator>().GetBool("Jumping"));
        Assert.Equal(5f, Velocity(player).y, 1);
        // After 20 frames the player is still rising. A jump pressed in the air must not add
        // speed, so the upward velocity keeps dropping under gravity.
        Level.Run("wait 20");
        float rising = Velocity(player).y;
        Level.Run("jump");
        Assert.True(Velocity(player).y < rising);
        Level.Run("wait 60");
        Assert.True(variables.canJump);
        Assert.False(player.GetComponent<Animator>().GetBool("Jumping"));
        // Back on the ground, the ground top at −2.3 plus half the 0.8 height gives −1.9.
        Assert.Equal(-1.9f, player.transform.position.y, 2);
    }

    [Fact]
    public void ThrowRock()
    {
        // Pixel 600 is left of the centre column, so the player turns left (scale 1) and the rock
        // appears 0.45 units to its left.
        Level.Run("throw 600 400");
        GameObject rock = Tagged("projectile", "rock").Single();
        Assert.Equal(1f, player.transform.localScale.x);
        Assert.Equal(player.transform.position.x - 0.45f, rock.transform.position.x, 3);
        // A second throw while a rock exists makes no new rock. The speed still comes from the
        // first click: 600 − 960 = −360 pixels, divided by 50, gives −7.2.
        Level.Run("throw 1260 347");
        Assert.Single(Tagged("projectile", "rock"));
        Assert.Equal(-360f / 50, Velocity(rock).x, 3);
        Assert.Equal(-360f / 50, variables.projection.x, 3);

        // Once dust appears, the rock stays 29 more frames and is gone on the 30th together with
        // the dust; 30 frames are 0.5 s at 60 frames a second.
        Until("wait 1", () => Tagged("Untagged", "dust").Length > 0);
        Level.Run("wait 29");
        Assert.True(variables.rockFire);
        Assert.Single(Tagged("projectile", "rock"));
        Level.Run("wait 1");
        Assert.Empty(Tagged("projectile", "rock"));
        Assert.Empty(Tagged("Untagged", "dust"));
        Assert.False(variables.rockFire);
        // With the rock gone, throwing works again.
        Throw(300);
        Assert.Single(Tagged("projectile", "rock"));
    }

    [Fact]
    public void MeleeSlime()
    {
        GameObject slime = Enemy("slime");
        // Thirty frames at −2 units a second move the slime one unit, from 30 to 29.
        Level.Run("wait 30");
        Assert.Equal(-2f, Velocity(slime).x);
        Assert.Equal(29f, slime.transform.position.x, 1);
        RocksKill("slime", 2.5f);
    }

    [Fact]
    public void Archer()
    {
        GameObject archer = Enemy("archer");
        // The archer is moved to x 4, four units from the player at 0, and watched for 300 frames,
        // which is 5 seconds.
        archer.transform.position = new Vector3(4f, -1.9f, 0f);
        var arrows = new List<GameObject>();
        float stand = 0f;
        for (int frame = 0; frame < 300; frame++)
        {
            Level.Run("wait 1");
            GameObject arrow = Tagged("projectile", "arrow").FirstOrDefault();
            // Each arrow is counted once, on the frame it first appears. Its speed is checked one
            // frame later, as the archer's arrowProjection.x divided by 60.
            if (arrow != null && !arrows.Contains(arrow))
            {
                arrows.Add(arrow);
                stand = archer.transform.position.x;
                Assert.Equal(1f, arrow.transform.localScale.x);
                Level.Run("wait 1");
                Assert.Equal(variables.arrowProjection.x / 60, Velocity(arrow).x, 3);
            }
        }
        // Three arrows in five seconds, all shot from about x 2.5, where the archer stays
        // standing.
        Assert.Equal(3, arrows.Count);
        Assert.Equal(2.5f, stand, 1);
        Assert.Equal(stand, archer.transform.position.x);
        // One more second clears every arrow.
        Level.Run("wait 60");
        Assert.Empty(Tagged("projectile", "arrow"));

        // out of range again, it walks once its shot is over
        archer.transform.position = new Vector3(6f, -1.9f, 0f);
        Until("wait 1", () => Velocity(archer).x == -2f);
        Assert.False(archer.GetComponent<Animator>().GetBool("enemy_firing"));
    }

    [Fact]
    public void RocksKillTheArcher()
    {
        RocksKill("archer", 3.2f);
    }

    [Fact]
    public void GettingHurt()
    {
        // The slime is put 1.5 units from the player. Its touch costs one health point, from 6 to
        // 5, turns the player red and knocks it upward.
        Enemy("slime").transform.position = new Vector3(1.5f, -2f, 0f);
        Until("wait 1", () => variables.playerHealth < 6);
        Assert.Equal(5, variables.playerHealth);
        Assert.Equal(Color.red, player.GetComponent<SpriteRenderer>().color);
        Assert.True(Velocity(player).y > 0.5f);
        // Six frames later the colour is white again.
        Level.Run("wait 6");
        Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void HealthBar()
    {
        // Indexed by health: 6 shows "health", 1 to 5 show "health1" to "health5", and 0 shows
        // "healthblank". Resources.Load gives null for a missing .png, so these images must sit
        // under Assets/Resources/images/UI beside the test build.
        string[] sprites = { "healthblank", "health1", "health2", "health3", "health4", "health5", "health" };
        for (int health = 6; health >= 0; health--)
        {
            variables.playerHealth = health;
            Level.Run("wait 1");
            Assert.Equal("images/UI/" + sprites[health], Level.healthBar.sprite.name);
        }
    }

    [Fact]
    public void DeathAndRestart()
    {
        // 150 frames at speed 3 take the player about 7.4 units left, past the ground's end at −5,
        // so it falls. The camera then sits 2 units above it.
        Level.Run("left 150");
        Assert.True(player.transform.position.y < -2.07f);
        Assert.Equal(player.transform.position.y + 2f, GameObject.FindGameObjectWithTag("MainCamera").transform.position.y, 3);

        // With health 0, the player is rotated within 30 frames. By 61 frames the level has been
        // reloaded, so Find returns a new player at x 0 and the slime is back at 30.
        variables.playerHealth = 0;
        Level.Run("wait 30");
        Assert.True(player.transform.eulerAngles.z > 0f);
        GameObject fallen = player;
        Level.Run("wait 31");
        Find();
        Assert.NotSame(fallen, player);
        Assert.Equal(0f, player.transform.position.x);
        Assert.Equal(30f, Enemy("slime").transform.position.x);
        Level.Run("wait 1");
        Assert.Equal(6, variables.playerHealth);
    }

    [Fact]
    public void EndingCutscene()
    {
        GameObject hero = GameObject.FindGameObjectsWithTag("Untagged").Single(o => o.name == "hero");
        GameObject boss = GameObject.FindGameObjectsWithTag("Untagged").Single(o => o.name == "Slime King");
        // Two units before the trigger's left edge at 92.5. The player walks right one frame at a
        // time, for at most 600 frames, until the cutscene starts.
        player.transform.position = new Vector3(91f, -1.9f, 0f);
        Until("right 1", () => variables.InCutscene);
        Assert.Equal(93.37f, GameObject.FindGameObjectWithTag("MainCamera").transform.position.x, 2);
        Assert.Equal(100f, ((RectTransform)GameObject.FindGameObjectsWithTag("Untagged").Single(o => o.name == "HUD").transform).anchoredPosition.y);
        Assert.Equal(25f, ((RectTransform)Level.dialogue.transform.parent).anchoredPosition.y);

        var lines = new List<string>();
        // Engine.time is not reset by a load, so every time below is measured from start.
        float start = Engine.time, moved = 0f, fell = 0f;
        // Runs at most 1200 frames (20 s). The loop ends when the Player tag finds a different
        // object, which happens once the level has been reloaded.
        for (int frame = 0; frame < 1200 && GameObject.FindGameObjectWithTag("Player") == player; frame++)
        {
            // Each change of dialogue text adds one entry.
            if (lines.LastOrDefault() != Level.dialogue.text)
            {
                lines.Add(Level.dialogue.text);
            }
            // Until the third dialogue step, the hero and the boss keep the positions and facing
            // that Build gave them.
            if (variables.dialoguePosition < 3)
            {
                Assert.Equal(-1f, hero.transform.localScale.x);
                Assert.Equal(93.4f, hero.transform.position.x);
                Assert.Equal(96.5f, boss.transform.position.x);
            }
            // Records when the boss first reaches x 94.5, about 8 s in, with eat_trigger set. It
            // also records when the hero first reaches y −2.47 at x 94.5, about 9 s in, with
            // eat_trigger cleared.
            if (moved == 0f && boss.transform.position.x == 94.5f)
            {
                moved = Engine.time - start;
                Assert.True(boss.GetComponent<Animator>().GetBool("eat_trigger"));
            }
            if (fell == 0f && hero.transform.position.y == -2.47f)
            {
                fell = Engine.time - start;
                Assert.Equal(94.5f, hero.transform.position.x);
                Assert.False(boss.GetComponent<Animator>().GetBool("eat_trigger"));
            }
            Level.Run("wait 1");
        }
        // Six distinct texts, the last one the sidekick's line. The whole scene takes about 17 s,
        // and the reloaded level is out of the cutscene.
        Assert.Equal(6, lines.Count);
        Assert.Equal("Sidekick: Well, what the hell do I do now?...", lines[5]);
        Assert.Equal(8f, moved, 1);
        Assert.Equal(9f, fell, 1);
        Assert.Equal(180f, hero.transform.eulerAngles.z);
        Assert.Equal(17f, Engine.time - start, 1);
        Find();
        Assert.False(variables.InCutscene);
    }

    [Fact]
    public void TranscendablePlatform()
    {
        // x 5 is under the middle of the raised platform, which spans 4 to 6 with its top at −1.1.
        // Landing on it leaves the player at −1.1 + 0.4 = −0.7.
        player.transform.position = new Vector3(5f, -1.9f, 0f);
        Level.Run("jump");
        Level.Run("wait 90");
        Assert.Equal(-0.7f, player.transform.position.y, 2);
        Assert.True(variables.canJump);

        // With transcendable cleared, the same jump is stopped under the platform and the player
        // ends back on the ground at −1.9.
        GameObject.FindGameObjectsWithTag("platform").Single(o => o.name == "raised platform").GetComponent<platform_logic>().transcendable = false;
        player.transform.position = new Vector3(5f, -1.9f, 0f);
        Level.Run("wait 5");
        Level.Run("jump");
        Level.Run("wait 90");
        Assert.Equal(-1.9f, player.transform.position.y, 2);
    }
}
