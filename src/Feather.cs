/*
 * Shows a random sprite and drifts the object along a random outward direction whose push decays
 * each physics step, while it also scrolls left and falls, until lifetime runs out.
 */
using UnityEngine;

public class Feather : MonoBehaviour
{
    public Sprite[] feathers;
    public float lifetime;
    public float scrollSpeed;
    public float spreadSpeed;
    public float spreadDecay;
    public float fallSpeed;

    Vector3 spreadVec;
    float spreadFactor;

	// Use this for initialization
	void Start ()
    {
        GetComponent<SpriteRenderer>().sprite = feathers[Random.Range(0, feathers.Length)];

        spreadVec = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0);
        spreadFactor = 1;
	}
	
	void FixedUpdate () {
        lifetime -= Time.fixedDeltaTime;

        if (lifetime <= 0)
            Destroy(this.gameObject);
        else
        {
            // Fall uses (1 - spreadFactor), so it starts near zero; with spreadDecay 0.9, after
            // ten steps the factor is about 0.35 and fall runs at 65% of fallSpeed.
            Vector3 displacement = spreadVec * spreadFactor * spreadSpeed * Time.fixedDeltaTime + new Vector3(-scrollSpeed * Time.fixedDeltaTime, -fallSpeed * Time.fixedDeltaTime * (1 - spreadFactor), 0);
            transform.localPosition += displacement;

            spreadFactor *= spreadDecay;
        }

    }
}
