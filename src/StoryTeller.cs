/*
 * Plays a story sentence by sentence, one word clip at a time. While no sentence is playing,
 * Update counts down startDelay and then sentenceDelay, each time calling ContinueStory to advance
 * to the next sentence; during a sentence, each time the audio source stops, it plays the next
 * word. Every word is drawn from the scrambled list whenever the pigeon is scrambled, so that list
 * needs an entry at each sentence index used.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryTeller : MonoBehaviour
{

    public Pigeon pigeon;
    public float startDelay;
    public float sentenceDelay;

    public AudioSource auSrc;
    public List<Sentence> normalSentences;
    public List<Sentence> scrambledSentences;

    float sentenceTimer;
    bool tellingStory;
    int sentenceIndex;
    int wordIndex;

    // Use this for initialization
    void Start()
    {
        sentenceTimer = startDelay;
        tellingStory = false;
        // Starting at -1 makes the first ContinueStory call reach sentence 0.
        sentenceIndex = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if(!tellingStory)
        {
            sentenceTimer -= Time.deltaTime;
            if(sentenceTimer <= 0.0f)
            {
                sentenceTimer = sentenceDelay;
                ContinueStory();
            }
        }
        else
        {
            if (!auSrc.clip || !auSrc.isPlaying)
            {
                wordIndex++;
                var sentence = !pigeon.IsScrambled() ? normalSentences[sentenceIndex] : scrambledSentences[sentenceIndex];
                if (wordIndex >= 0 && wordIndex < sentence.words.Count)
                {
                    auSrc.clip = sentence.words[wordIndex];
                    auSrc.Play();
                }
                else
                    tellingStory = false;
            }
        }
    }

    public void ContinueStory()
    {
        sentenceIndex++;
        // The first increment in Update turns this into word 0.
        wordIndex = -1;
        // Past the last sentence tellingStory stays false, so the timer keeps resetting but
        // nothing more plays.
        if (sentenceIndex >= 0 && sentenceIndex < normalSentences.Count)
        {
            tellingStory = true;
        }
    }
}

[System.Serializable]
public struct Sentence
{
    public List<AudioClip> words;
}
