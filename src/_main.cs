/*
 * Runs the level: each physics step it counts down to spawn a random car at x 20 with random
 * height and speed, and once the pigeon has no hitpoints it shows deadText and loads the menu
 * scene five seconds later. SpawnLevelSection, called by each LevelSection as it leaves, places a
 * new random section at levelSpawnX and hands it this instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class _main : MonoBehaviour
{
    public float scrollSpeed;
    public float levelTime;
    public float levelSpawnX;
    public float levelDestroyX;

    public GameObject[] levelSections;
    public GameObject[] cars;

    public GameObject pigeon;

    public GameObject deadText;

    private float carTimer;
    private float menuTimer;

    // Use this for initialization
    void Start()
    {
        carTimer = 5;
        menuTimer = 5;
    }

    void FixedUpdate()
    {
        carTimer -= Time.fixedDeltaTime;
        if (carTimer <= 0)
        {
            // After the first five-second wait, cars come every 0.3 to 0.6 seconds.
            carTimer = Random.value * 0.3f + 0.3f;

            // Height ranges from -4.5 to 4.5.
            GameObject newCar = Instantiate(cars[Random.Range(0, cars.Length)],
                                            new Vector3(20, Random.value * 9 - 4.5f, 0),
                                            Quaternion.identity);
            // Speed ranges from 5 to 20 units per second.
            newCar.GetComponent<Car>().speed = Random.value * 15 + 5;
        }

        if(pigeon.GetComponent<Pigeon>().hitpoints <= 0)
        {
            deadText.SetActive(true);
            menuTimer -= Time.fixedDeltaTime;
            if (menuTimer <= 0.0f)
                SceneManager.LoadScene("menu");
        }

    }

    public void SpawnLevelSection()
    {
        GameObject newSection = Instantiate(levelSections[Random.Range(0, levelSections.Length)],
                                            new Vector3(levelSpawnX, 0, 0),
                                            Quaternion.identity);
        newSection.GetComponent<LevelSection>()._m = this;
    }

}
