/*
 * Thrown rock: Start applies the player's shared projection vector as a single impulse. Any
 * collision spawns the dust effect 0.1 below it; half a second later the rock is destroyed and
 * rockFire is cleared so the player can throw again.
 */
using UnityEngine;

public class rock_logic : MonoBehaviour {

	private global_variables variable_script;
	private GameObject gameManager;

    public GameObject dust_system;

	// Use this for initialization
	void Start () {

        gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
        variable_script = gameManager.GetComponent<global_variables>();

        rigidbody2D.AddForce(variable_script.projection, ForceMode2D.Impulse);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        //dust effect here

        Instantiate(dust_system, new Vector3(transform.position.x, transform.position.y - 0.1f, 0f), Quaternion.identity);

        // Clearing rockFire here, rather than at throw time, keeps only one rock in play.
        Invoke("ResetRockValue", .5f);
        Destroy(gameObject, .5f);

    }

    void ResetRockValue()
    {
        variable_script.rockFire = false;
    }
}
