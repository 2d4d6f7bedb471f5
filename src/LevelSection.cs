/*
 * Scrolls the section left at _m's scroll speed; past levelDestroyX it asks _m for a replacement
 * and destroys itself, so _m must be assigned before the first step.
 */
using UnityEngine;

public class LevelSection : MonoBehaviour
{

    public _main _m;

	void FixedUpdate () {

        float nx = transform.localPosition.x;
        nx -= _m.scrollSpeed * Time.fixedDeltaTime;

        if (nx < _m.levelDestroyX)
        {
            _m.SpawnLevelSection();
            Destroy(this.gameObject);
        }
        else
            transform.localPosition = new Vector3(nx, 
                                                transform.localPosition.y, 
                                                transform.localPosition.z);
	}
}
