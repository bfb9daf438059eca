/*
 * Drives a spawned arrow: Start flips it according to which side of it the player stands on and
 * pushes it once with the shared arrowProjection vector that the shooter sets just before spawning
 * it, and any collision destroys it.
 */
using UnityEngine;

public class arrow_logic : MonoBehaviour {

	private global_variables variable_script;
	private GameObject gameManager;

    private GameObject player;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();
        
        player = GameObject.FindGameObjectWithTag("Player").gameObject;

        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        if (player.transform.position.x >= transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        // The push uses the default ForceMode2D.Force, applied only once, which is why the
        // shooter's values are large, e.g. (300, 200).
        rigidbody2D.AddForce(variable_script.arrowProjection);
	
	}
	
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject, 0f);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
