/*
 * Exercises the game through the host: each test builds a scene with Engine.Load, advances fixed
 * 0.02-second frames and checks positions, hitpoints, spawned objects, spoken words and scene
 * changes. Engine state is static and shared by all tests, so the constructor re-registers the
 * scenes and releases held buttons before each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests
{
    public GameTests()
    {
        RegisterScenes();
        Engine.held.Clear();
    }

    static void Run(float seconds)
    {
        // Rounds to whole frames: 1.5 seconds is 75 Steps, 0.5 seconds is 25.
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
            Engine.Step();
    }

    static Pigeon LoadMain()
    {
        Engine.Load("main");
        return Find<Pigeon>();
    }

    static float Y(Component c) => c.transform.localPosition.y;

    /// <summary>Puts a standing car on the pigeon.</summary>
    static GameObject Hit(Pigeon p) => UnityEngine.Object.Instantiate(Find<_main>().cars[0], p.transform.localPosition, Quaternion.identity);

    static List<(float time, string word)> Listen(AudioSource source, float seconds)
    {
        var heard = new List<(float, string)>();
        AudioClip last = null;
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
        {
            Engine.Step();
            // Logs a word only when the source switches to a different clip, stamped with the time
            // of the frame that noticed it.
            if (source.clip != last)
                heard.Add((Time.time, (last = source.clip).name));
        }
        return heard;
    }

    [Fact]
    public void MenuPlayLoadsMain()
    {
        Engine.Load("menu");
        Find<MenuButton>().PlayGame();
        Engine.Step();
        Assert.Equal("main", Engine.scene);
    }

    [Fact]
    public void MenuQuitEndsHost()
    {
        Engine.Load("menu");
        Find<MenuButton>().QuitGame();
        Assert.True(Engine.quit);
        // The quit flag is static, so it is reset for later tests.
        Engine.quit = false;
    }

    [Fact]
    public void FlyLiftsToTopAndReleaseFallsToFloor()
    {
        var p = LoadMain();
        Engine.held.Add("Fly");
        Run(1.5f);
        Assert.Equal(p.higherLimit, Y(p));
        Engine.held.Clear();
        Run(2);
        Assert.Equal(p.lowerLimit, Y(p));
    }

    [Fact]
    public void HitCostsOneHitpointPerOverlap()
    {
        var p = LoadMain();
        Run(1.5f);
        // The car stays on the pigeon for the next 25 frames, yet only one hitpoint is lost.
        var car = Hit(p);
        Run(0.5f);
        Assert.Equal(2, p.hitpoints);
        // Checked 1.9 seconds after the hit it is still scrambled; 0.2 seconds later, at 2.1, it
        // has cleared with scrambleTime 2.
        Run(p.scrambleTime - 0.6f);
        Assert.True(p.IsScrambled());
        Run(0.2f);
        Assert.False(p.IsScrambled());

        // Removing the car and stepping once ends the overlap, so the next car counts as a fresh
        // hit.
        UnityEngine.Object.Destroy(car);
        Engine.Step();
        Hit(p);
        Engine.Step();
        Assert.Equal(1, p.hitpoints);
    }

    [Fact]
    public void DeathDropsPigeonShowsTextAndReturnsToMenu()
    {
        var p = LoadMain();
        p.hitpoints = 1;
        Engine.held.Add("Fly");
        Run(0.5f);
        Hit(p);
        Engine.Step();
        // At 4.8 seconds after the hit the scene is still main, but it turns to menu within 0.3
        // seconds more.
        Run(4.8f);
        Assert.True(Y(p) < p.lowerLimit);
        Assert.True(Find<_main>().deadText.activeSelf);
        Assert.Equal("main", Engine.scene);
        Run(0.3f);
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void CarsComeAfterFiveSecondsAndLeavePastMinus25()
    {
        LoadMain();
        Run(4.9f);
        Assert.Empty(All<Car>());
        // Up to 20 more frames, 0.4 seconds, are allowed for the first car to appear.
        for (int i = 0; i < 20 && All<Car>().Count == 0; i++)
            Engine.Step();
        var car = All<Car>().Single();
        Assert.Equal(20, car.transform.localPosition.x);
        Assert.InRange(Y(car), -4.5f, 4.5f);
        Assert.InRange(car.speed, 5, 20);

        // Just inside -25, so a single Step is enough for the car to be destroyed.
        car.transform.localPosition = new Vector3(-24.99f, 0, 0);
        Engine.Step();
        Assert.False(car.gameObject);
    }

    [Fact]
    public void SectionPastDestroyXIsReplacedAtSpawnX()
    {
        LoadMain();
        var sections = All<LevelSection>();
        // Steps, for at most 100 frames, until the first section has been destroyed.
        for (int i = 0; i < 100 && sections[0].gameObject; i++)
            Engine.Step();
        // Equal counts show the removed section was replaced by exactly one new one.
        Assert.Equal(sections.Count, All<LevelSection>().Count);
        var spawned = All<LevelSection>().Last();
        Assert.Equal(Find<_main>().levelSpawnX, spawned.transform.localPosition.x);
        Engine.Step();
        Assert.True(spawned.transform.localPosition.x < Find<_main>().levelSpawnX);
    }

    [Fact]
    public void FeathersGetSpritesDriftAndExpire()
    {
        var p = LoadMain();
        Run(1.5f);
        Hit(p);
        Run(0.5f);
        var feathers = All<Feather>();
        Assert.Equal(p.featherCount, feathers.Count);
        Assert.All(feathers, f =>
        {
            Assert.Contains(f.GetComponent<SpriteRenderer>().sprite, f.feathers);
            Assert.True(f.transform.localPosition.x < p.transform.localPosition.x - 1);
        });
        // 0.5 plus 1.1 seconds exceeds the feathers' 1.5-second lifetime.
        Run(1.1f);
        Assert.Empty(All<Feather>());
    }

    [Fact]
    public void StoryTellsSentencesWordByWord()
    {
        LoadMain();
        var story = Find<StoryTeller>();
        story.startDelay = story.sentenceDelay = 0.5f;
        float start = Time.time;
        var heard = Listen(story.auSrc, 4.5f);
        Assert.Equal("the city was loud i flew above it all", string.Join(" ", heard.Select(h => h.word)));
        Assert.True(heard[0].time - start > story.startDelay);
        // Words 3 and 4 end the first sentence and start the second, so their gap must exceed one
        // 0.3-second word plus sentenceDelay.
        Assert.True(heard[4].time - heard[3].time > 0.3f + story.sentenceDelay);
    }

    [Fact]
    public void ScrambledPigeonHearsShorterScrambledSentence()
    {
        var p = LoadMain();
        var story = Find<StoryTeller>();
        story.startDelay = story.sentenceDelay = 0.5f;
        // A hit before any word is spoken leaves the pigeon scrambled, so only the scrambled
        // sentence is told.
        Hit(p);
        Assert.Equal("loud city", string.Join(" ", Listen(story.auSrc, 1.5f).Select(h => h.word)));
    }

    [Fact]
    public void HelpScreenHidesAfterFourSeconds()
    {
        LoadMain();
        var help = Find<HelpScreen>().gameObject;
        Run(3.9f);
        Assert.True(help.activeSelf);
        Run(0.2f);
        Assert.False(help.activeSelf);
    }

    [Theory]
    [InlineData("menu")]
    [InlineData("main")]
    public void MusicStartsWithScene(string scene)
    {
        Engine.Load(scene);
        // One frame is enough for the scene's music to be playing.
        Engine.Step();
        Assert.True(Find<AudioPlayer>().clip.isPlaying);
    }
}
