/*
 * Lets a platform marked transcendable be passed from below: its collider is off while the shared
 * movingUp flag is true and on otherwise. The player can jump up through it and land on it when
 * falling, while other platforms always collide.
 */
using UnityEngine;

public class platform_logic : MonoBehaviour {

	private global_variables variable_script;
	private GameObject gameManager;

    public bool transcendable;

	void Awake () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();
	
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (transcendable && variable_script.movingUp)
        {
            collider2D.enabled = false;
        }
        else
        {
            collider2D.enabled = true;
        }
	}
}
