/*
 * Plays the boss's part in the cutscene: once the shared dialogue counter reaches 3, it waits 2
 * seconds, starts its eat animation and moves to x 94.5, then clears the animation flag 0.8
 * seconds later.
 */
using UnityEngine;

public class boss_logic : MonoBehaviour {

    private global_variables variable_script;
    private GameObject gameManager;
    Animator animator;
    private bool Invoking;

	// Use this for initialization
	void Start () {
        gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
        variable_script = gameManager.GetComponent<global_variables>();
        animator = GetComponent<Animator>();
    
	}
	
	// Update is called once per frame
	void Update () {


        if (variable_script.dialoguePosition == 3 && !Invoking)
        {
            // The flag keeps both delayed calls from being scheduled again each frame while the
            // counter stays at 3.
            Invoking = true;
            Invoke("move", 2f);
            Invoke("stop_anim", 2.8f);
        }

	}

    void stop_anim ()
    {
        animator.SetBool("eat_trigger", false);
    }
    
    void move ()
    {
        animator.SetBool("eat_trigger", true);
        transform.position = new Vector3(94.5f, transform.position.y, 0f);
    }
    
}
