/*
 * Keys 1 to 4 play a walk, two idle or a death clip on this object's Animation, stopping other
 * clips.
 */
using UnityEngine;

public class Chicken_Script : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown fires only on the press frame, so holding a key won't restart the clip.
		if (Input.GetKeyDown("1"))
            GetComponent<Animation>().Play("Chicken_Walk",PlayMode.StopAll);
		if (Input.GetKeyDown("2"))
            GetComponent<Animation>().Play("Chicken_Idle1",PlayMode.StopAll);
		if (Input.GetKeyDown("3"))
            GetComponent<Animation>().Play("Chicken_Idle2",PlayMode.StopAll);
		if (Input.GetKeyDown("4"))
            GetComponent<Animation>().Play("Chicken_Death",PlayMode.StopAll);
	}
}
