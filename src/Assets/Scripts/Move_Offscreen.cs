/*
 * While the shared InCutscene flag is set, pins this UI element's anchored position to (0, 100)
 * every frame; outside a cutscene it leaves the element where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class Move_Offscreen : MonoBehaviour {

	private global_variables variable_script;
	private GameObject gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController").gameObject;
		variable_script = gameManager.GetComponent<global_variables>();
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (variable_script.InCutscene)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);
        }
	}
}
