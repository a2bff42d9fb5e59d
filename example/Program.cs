// Does the engine's part: fills the stand-in's build settings with the game's scenes, loads scene 0
// and plays it from commands typed one a line, printing what changes on screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Maps command words to the arrow keys; a timed command holds its key down for every frame it
    /// plays.
    /// </summary>
    static readonly Dictionary<string, KeyCode> arrows = new()
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
    };
    /// <summary>
    /// Each object's state string from the last Report. An object missing from it counts as
    /// "shown", so a newly built active object with nothing to describe prints nothing, while a new
    /// hidden one prints "hidden".
    /// </summary>
    static Dictionary<GameObject, string> seen = new();

    public static void Main()
    {
        // Makes the dot the decimal sign, so "wait 1.5" parses and positions print as "0.0"
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes.Clear();
        // Build index follows array position: 0 is the menu, 1 a caption leading to 2, 2 the room,
        // and 3 a caption leading back to 0.
        foreach (var (build, index) in new Action[] { Menu, () => Caption(2), Room, () => Caption(0) }.Select((b, i) => (b, i)))
        {
            // Each builder first prints "scene N". The output and the tests use this line to see
            // that a load happened.
            Engine.scenes.Add(() => { Console.WriteLine($"scene {index}"); build(); });
        }
        Engine.Load(0);
        Report();
        string line;
        // Stops at the end of input, or once the menu's Quit has set the quit flag.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds = 0;
            // A timed command needs exactly two words, and the second must be a number. Frames
            // played are seconds / 0.02, rounded, so "left 0.6" plays 30 frames.
            bool timed = words.Length == 2 && float.TryParse(words[1], out seconds);
            if (timed && arrows.TryGetValue(words[0], out var key))
            {
                Input.held.Add(key);
                Engine.Run(seconds);
                // Released right away, so the next command starts with no key down.
                Input.held.Remove(key);
            }
            else if (timed && words[0] == "wait")
            {
                Engine.Run(seconds);
            }
            else if (line.Trim() == "return")
            {
                Input.pressed.Add(KeyCode.Return);
                // Plays exactly one frame. Its Update sees the key as pressed, and the engine
                // clears it at the end of that frame.
                Engine.Run(Engine.frame);
            }
            else if (words.Length == 2 && words[0] == "click")
            {
                // Clicks the first active object with that name. A name that matches nothing
                // clicks nothing, but the frame is still played.
                Engine.objects.Find(o => o.name == words[1] && o.activeSelf)?.GetComponent<Button>()?.onClick();
                Engine.Run(Engine.frame);
            }
            else
            {
                // Plays no frame, so the tests send an unknown command between real ones to split
                // the output.
                Console.WriteLine("usage: left|right|up|down SECONDS | return | click NAME | wait SECONDS");
            }
            Report();
        }
    }

    /// <summary>Prints "Name: state" for each object whose visible state changed since the last report.</summary>
    static void Report()
    {
        // After a load every object is new, so each one whose state is not plain "shown" prints
        // once.
        var now = Engine.objects.ToDictionary(o => o, State);
        foreach (var (o, state) in now)
        {
            if (state != seen.GetValueOrDefault(o, "shown"))
            {
                Console.WriteLine($"{o.name}: {state}");
            }
        }
        seen = now;
    }

    static string State(GameObject o)
    {
        var parts = o.components.Select(c => c switch
        {
            Text t => $"\"{t.text}\"" + (t.color == Color.red ? " (red)" : ""),
            Animator a => string.Join(" ", a.parameters.Select(p => $"{p.Key}={p.Value}")),
            AudioSource s => s.isPlaying ? "playing" : "stopped",
            Rigidbody2D b => $"({b.transform.position.x:0.0}, {b.transform.position.y:0.0})",
            Image i => $"{i.alpha}",
            _ => "",
        }).Where(p => p != "").ToList();
        // Inactive overrides everything else. Parts follow component order, so the player prints
        // its position before its Animator parameters, e.g. "(0.0, 3.0) Horizontal=0 Vertical=3
        // Magnitude=3".
        return !o.activeSelf ? "hidden" : parts.Any() ? string.Join(" ", parts) : "shown";
    }

    /// <summary>
    /// The new object joins the loaded scene's object list when it is constructed; only x is set,
    /// and y stays 0.
    /// </summary>
    static T Add<T>(string name, float x = 0) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = new Vector2(x, 0);
        return o.AddComponent<T>();
    }

    static void Menu()
    {
        var start = Add<LoadSceneOnClick>("Start");
        // Buttons carry no handler of their own; the host wires each one here.
        start.gameObject.AddComponent<Button>().onClick = () => start.LoadByIndex(1);
        var quit = Add<QuitOnClick>("Quit");
        quit.gameObject.AddComponent<Button>().onClick = quit.Quit;
    }

    static void Caption(int next)
    {
        // next becomes the FadeText's sceneToLoad, so scene 1 moves on to 2 and scene 3 back to 0.
        var fade = Add<FadeText>("Caption");
        fade.gameObject.AddComponent<Text>();
        fade.textFadeAnimator = fade.gameObject.AddComponent<Animator>();
        fade.timeToWait = 2;
        fade.sceneToLoad = next;
    }

    static void Room()
    {
        // The player starts at x = 0 with radius 0.5, and each NPC trigger has radius 1. A trigger
        // therefore fires once the centres are nearer than 1.5, so the NPC at -3 and the demon at
        // 3 both start out of reach.
        var player = Add<PlayerController>("Player");
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<Collider2D>().radius = 0.5f;
        player.playerAnimator = player.gameObject.AddComponent<Animator>();
        player.speed = 3;
        Npc("NPC", -3, "Fredrick", "Hello there.", "Mind the demon.");
        var appear = Add<AppearInRoom>("Room");
        appear.timeToWait = 3;
        appear.npc = Npc("DemonNPC", 3, "Demon", "So you came.", "Answer me three.");
        appear.noDemon = Add<AudioSource>("NoDemon");
        appear.demonAppears = Add<AudioSource>("DemonAppears");
        var dialogue = Add<DialogueManager>("DialogueBox");
        dialogue.npcNameText = Add<Text>("NPCName");
        dialogue.dialogueText = Add<Text>("DialogueText");
        dialogue.dialogueBoxAnimator = dialogue.gameObject.AddComponent<Animator>();
        var choices = Add<ChoiceManager>("ChoiceBox");
        choices.questionTitle = Add<Text>("QuestionTitle");
        choices.questionTitle.text = "QUESTION ONE";
        choices.questionText = Add<Text>("QuestionText");
        choices.choice01 = Choice("Choice01", choices.ChoiceOption1);
        choices.choice02 = Choice("Choice02", choices.ChoiceOption2);
        choices.choice03 = Choice("Choice03", choices.ChoiceOption3);
        choices.multipleChoiceBoxAnimator = choices.gameObject.AddComponent<Animator>();
        choices.blackout = Add<Image>("Blackout");
        // A wrong answer goes back to the menu; the right answers lead to the closing caption.
        choices.failureScene = 0;
        choices.successScene = 3;
        choices.sceneFadeInTime = choices.sceneFadeOutTime = 1;
    }

    static GameObject Npc(string name, float x, string npcName, params string[] sentences)
    {
        var trigger = Add<DialogueTrigger>(name, x);
        var collider = trigger.gameObject.AddComponent<Collider2D>();
        collider.radius = 1;
        collider.isTrigger = true;
        trigger.dialogue = new Dialogue { npcName = npcName, sentences = sentences };
        // Returned so the room can hand the demon's object to AppearInRoom.
        return trigger.gameObject;
    }

    static Button Choice(string name, Action choose)
    {
        var button = Add<Button>(name);
        button.onClick = choose;
        // The text is its own object, set under the button's transform, and it is reported
        // separately as name + "Text".
        Add<Text>(name + "Text").transform.SetParent(button.transform);
        return button;
    }
}
