/*
 * Runs the cutscene dialogue: Start loads six lines and zeroes the shared dialogue counter. Once
 * InCutscene is set, updateText shows the line at the counter and advances it every three seconds.
 */
using UnityEngine;

public class text_logic : MonoBehaviour {

    string[] Dialogue;

     private global_variables variable_script;
    private GameObject gameManager;
    private bool Invoking;

	// Use this for initialization
	void Start () {


        Dialogue = new string[6];
        Dialogue[0] = "Chosen One: Foul beast! I shall vanquish you with my mighty power!";
        Dialogue[1] = "Sidekick: I'm here! I can help now! I'm not too late, am I?";
        Dialogue[2] = "Chosen One: Kind of in the middle of something here.";
        Dialogue[3] = "Sidekick: Oh dear...";
        Dialogue[4] = "Slime King: Scrub.";
        Dialogue[5] = "Sidekick: Well, what the hell do I do now?...";

        gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
        variable_script = gameManager.GetComponent<global_variables>();

        variable_script.dialoguePosition = 0;
    
	}
	
	// Update is called once per frame
	void Update () {
        if (variable_script.InCutscene && !Invoking)
        {
            Invoking = true;
            InvokeRepeating("updateText", 0f, 3f);
        }
        
	}

    void updateText ()
    {
        // The counter indexes the array directly, so it shows Dialogue[0] on the first call and
        // then moves on.
        GetComponent<UnityEngine.UI.Text>().text = Dialogue[variable_script.dialoguePosition];
        variable_script.dialoguePosition++;
    }
}
