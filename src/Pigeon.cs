/*
 * Simulates the pigeon's vertical flight: Update turns the Fly button into up while hitpoints
 * remain, and FixedUpdate applies clamped gravity and lift, keeps the height within limits and
 * checks for overlaps. Each new overlap costs a hitpoint, cuts lift, starts the scramble timer and
 * spawns feathers. At zero hitpoints up stays false and the lower limit stops holding, so the bird
 * falls.
 */
using UnityEngine;

public class Pigeon : MonoBehaviour
{

    public int hitpoints;
    public float scrambleTime;

    public float lowerLimit;
    public float higherLimit;

    public float gravity;
    public float gravityLimit;

    public float flyPower;
    public float flyLimit;

    public float radius;
    public int featherCount;
    public GameObject feather;

    float vel;
    float pos;
    bool up;
    bool col;
    float scrambleTimer;

    void FixedUpdate()
    {

        if (scrambleTimer > 0)
            scrambleTimer -= Time.fixedDeltaTime;

        vel -= gravity * Time.fixedDeltaTime;
        if (vel < -gravityLimit)
            vel = -gravityLimit;

        if (up)
        {
            vel += flyPower * Time.fixedDeltaTime;
            if (vel > flyLimit)
                vel = flyLimit;
        }

        float nY = transform.localPosition.y;
        // vel is added with no further time factor, so it acts as a distance per physics step.
        nY += vel;

        if (nY < lowerLimit && hitpoints > 0)
        {
            nY = lowerLimit;
            vel = 0;
        }

        if (nY > higherLimit)
        {
            nY = higherLimit;
            vel = 0;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, nY, transform.localPosition.z);
        
        // col limits damage to the first step of an overlap rather than every step it lasts.
        if (Physics2D.OverlapCircle(transform.localPosition, radius))
        {
            if (!col)
            {
                hitpoints--;
                up = false;
                scrambleTimer = scrambleTime;
                for (int i = 0; i < featherCount; i++)
                    Instantiate(feather, transform.localPosition, Quaternion.identity);
            }
            col = true;
        }
        else
            col = false;
    }

    void Update()
    {
        if (hitpoints > 0)
        {
            if (Input.GetButton("Fly"))
                up = true;
            else
                up = false;
        }
    }

    public bool IsScrambled()
    {
        return scrambleTimer > 0;
    }

}
