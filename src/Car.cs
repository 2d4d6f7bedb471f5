/*
 * Moves the object left by speed units per second each physics step and destroys it once x passes
 * -25.
 */
using UnityEngine;

public class Car : MonoBehaviour {

    public float speed;

	void FixedUpdate () {
        float nx = transform.localPosition.x;
        nx -= speed * Time.fixedDeltaTime;

        if (nx < -25)
            Destroy(this.gameObject);

        transform.localPosition = new Vector3(nx, transform.localPosition.y, transform.localPosition.z);
	}
}
