/*
 * Registers the game's two scene builders with the engine host and plays them from standard input.
 * Main loads the menu, steps one frame so its components start, then reads one command per line
 * until the quit flag is set or input ends. Each command changes the held buttons or calls the
 * menu button, advances frames through Engine.Step, and prints a Status line built from the live
 * objects that All and Find collect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: builds the "menu" and "main" scenes from the game's classes, as the engine's editor
/// would, and plays them from typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        RegisterScenes();
        Engine.Load("menu");
        Engine.Step();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // A count after the command word sets how many frames fly and wait run; "fly 10" gives
            // 10, while "fly" or "fly x" gives 1.
            int frames = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
            // Null in the main scene, which has no MenuButton, so play and quit do nothing there.
            var button = Find<MenuButton>();
            switch (words[0])
            {
                // A pending scene is loaded only at the end of a Step, so one frame is run to
                // apply any scene change the button asked for.
                case "play": button?.PlayGame(); Engine.Step(); break;
                case "quit": button?.QuitGame(); break;
                case "fly": case "wait":
                    // Fly stays held across later commands until a wait removes it; held is a set,
                    // so repeating fly adds nothing.
                    if (words[0] == "fly") Engine.held.Add("Fly"); else Engine.held.Remove("Fly");
                    for (int i = 0; i < frames; i++)
                        Engine.Step();
                    break;
                default: Console.WriteLine("commands: play, quit, fly N, wait N"); break;
            }
            Console.WriteLine(Status());
        }
    }

    public static void RegisterScenes()
    {
        Engine.scenes["menu"] = BuildMenu;
        Engine.scenes["main"] = BuildMain;
    }

    /// <summary>
    /// Skips destroyed objects through Object's bool conversion and takes the first component of
    /// type T from each remaining object, in Engine.objects order.
    /// </summary>
    public static List<T> All<T>() => Engine.objects.Where(o => o).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    public static T Find<T>() => All<T>().FirstOrDefault();

    static string Status()
    {
        string line = $"[{Engine.scene} t={Time.time:0.00}s]";
        var pigeon = Find<Pigeon>();
        if (pigeon == null)
            return line;
        // The help and dead-text checks run only when a pigeon exists, which among these scenes
        // means the main scene, where both objects are built.
        return line + $" pigeon y={pigeon.transform.localPosition.y:0.00} hp={pigeon.hitpoints}" + (pigeon.IsScrambled() ? " scrambled" : "")
            + $" cars={All<Car>().Count} feathers={All<Feather>().Count} sections={All<LevelSection>().Count}"
            + (Find<HelpScreen>().gameObject.activeSelf ? " help shown" : "") + (Find<_main>().deadText.activeSelf ? " YOU DIED" : "");
    }

    static void BuildMenu()
    {
        var menu = new GameObject("menu");
        menu.AddComponent<MenuButton>();
        Music(menu, "menu music");
    }

    static void BuildMain()
    {
        var m = new GameObject("main").AddComponent<_main>();
        m.scrollSpeed = 5;
        m.levelSpawnX = 25;
        m.levelDestroyX = -15;
        m.levelSections = new[] { SectionPrefab("street").gameObject, SectionPrefab("park").gameObject };
        m.cars = new[] { CarPrefab("car", 0.5f), CarPrefab("truck", 0.8f) };
        // Places four copies of the street section at x = -10, 0, 10 and 20, giving each copy the
        // _m reference after cloning.
        for (int x = -10; x <= 20; x += 10)
            UnityEngine.Object.Instantiate(m.levelSections[0], new Vector3(x, 0, 0), Quaternion.identity).GetComponent<LevelSection>()._m = m;

        var feather = new GameObject("feather", false);
        feather.AddComponent<SpriteRenderer>();
        var f = feather.AddComponent<Feather>();
        f.feathers = new[] { new Sprite { name = "grey feather" }, new Sprite { name = "white feather" } };
        f.lifetime = 1.5f;
        f.scrollSpeed = 5;
        f.spreadSpeed = 3;
        f.spreadDecay = 0.9f;
        f.fallSpeed = 2;

        m.pigeon = new GameObject("pigeon");
        m.pigeon.transform.localPosition = new Vector3(-6, 0, 0);
        var p = m.pigeon.AddComponent<Pigeon>();
        p.hitpoints = 3;
        p.scrambleTime = 2;
        p.lowerLimit = -4;
        p.higherLimit = 4;
        p.gravity = 0.5f;
        p.gravityLimit = 0.15f;
        p.flyPower = 1.5f;
        p.flyLimit = 0.15f;
        p.radius = 0.5f;
        p.featherCount = 5;
        p.feather = feather;

        // Starts hidden; Status reports YOU DIED once it is active.
        m.deadText = new GameObject("dead text");
        m.deadText.SetActive(false);

        var story = new GameObject("story").AddComponent<StoryTeller>();
        story.pigeon = p;
        story.startDelay = 3;
        story.sentenceDelay = 3;
        story.auSrc = story.gameObject.AddComponent<AudioSource>();
        story.normalSentences = new List<Sentence> { Told("the city was loud"), Told("i flew above it all") };
        story.scrambledSentences = new List<Sentence> { Told("loud city"), Told("all it above flew i") };

        new GameObject("help").AddComponent<HelpScreen>();
        Music(new GameObject("street"), "street music");
    }

    static LevelSection SectionPrefab(string name) => new GameObject(name, false).AddComponent<LevelSection>();

    static GameObject CarPrefab(string name, float radius)
    {
        var car = new GameObject(name, false);
        car.AddComponent<Car>();
        // The radius is the car's size for OverlapCircle: 0.5 for the car and 0.8 for the truck.
        car.AddComponent<CircleCollider2D>().radius = radius;
        return car;
    }

    /// <summary>
    /// Splits on single spaces into one 0.3-second clip per word, so "the city was loud" becomes
    /// four clips.
    /// </summary>
    static Sentence Told(string text) => new Sentence { words = text.Split(' ').Select(w => new AudioClip { name = w, length = 0.3f }).ToList() };

    static void Music(GameObject o, string clip)
    {
        var player = o.AddComponent<AudioPlayer>();
        player.clip = o.AddComponent<AudioSource>();
        // A 120-second clip named after the scene's music, so isPlaying stays true for two minutes
        // after Play.
        player.clip.clip = new AudioClip { name = clip, length = 120 };
    }
}
