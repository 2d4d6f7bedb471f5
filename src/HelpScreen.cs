/*
 * Hides its game object four seconds after it starts, counted in physics steps.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour {

    float timer;

	// Use this for initialization
	void Start () {
        timer = 4;
	}
	
	void FixedUpdate () {
        timer -= Time.fixedDeltaTime;

        if (timer <= 0)
            gameObject.SetActive(false);
	}
}
