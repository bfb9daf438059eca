using UnityEngine;

public class particle_selfdestruct : MonoBehaviour {

	public float duration;

	// Use this for initialization
	void Start () {
	
	}

    void Awake ()
    {
        // Destruction is scheduled in Awake, so duration must already be set on the prefab before
        // it is instantiated.
        Destroy(gameObject, duration);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
