/*
 * Plays the hero's part in the cutscene: when the shared dialogue counter reaches 3, it resets its
 * facing, then three seconds later turns itself upside down and moves to a fixed spot.
 */
using UnityEngine;

public class Hero_Logic : MonoBehaviour {

	private global_variables variable_script;
	private GameObject gameManager;
	private bool Invoking;


	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (variable_script.dialoguePosition == 3 && !Invoking)
        {
            // The flag makes this block run once, so the delayed call is not scheduled again on
            // later frames while the counter stays at 3.
            Invoking = true;
            transform.localScale = new Vector3(1, 1, 1);
            Invoke("dead", 3f);
        }
	}

    private void dead()
    {
        transform.Rotate(0f,0f,180f);
        transform.position = new Vector3(94.5f, -2.47f, 0);
    }
}
