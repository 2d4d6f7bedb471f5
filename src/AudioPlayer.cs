using UnityEngine;

/// <summary>
/// Starts the assigned source once when the object starts.
/// </summary>
public class AudioPlayer : MonoBehaviour
{

    public AudioSource clip;

    // Use this for initialization
    void Start()
    {
        clip.Play();
    }
}
