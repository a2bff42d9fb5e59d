/*
 * Drives Program.Main end to end with the game's own scenes. Each test swaps in a Console input
 * holding its commands, runs Main until input ends or Quit is called, and checks the slice of
 * output that each command printed. Play puts an unknown word between commands, and the usage line
 * it prints is where the output is split. Room first clicks Start and waits out the caption, so
 * its slices begin inside the room. Console, Input, the Engine lists and some script fields are
 * static and shared, so runs are not parallel and Play clears the flags an earlier run may have
 * left set.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Types the player's commands into the example and reads what each one printed.</summary>
public class JobTests
{
    /// <summary>
    /// Waits 3 s for the demon, then walks right for 0.6 s to x = 1.8, which is 1.2 from the demon
    /// at 3 and so inside its trigger. It then reads both sentences with a wait before each return.
    /// </summary>
    static readonly string[] readDemon = { "wait 3", "right 0.6", "wait 1", "return", "wait 1", "return" };

    /// <summary>Returns the output of each command, at its own index; index 0 is the start.</summary>
    static string[] Play(params string[] commands)
    {
        // Main runs many times in one process, so static flags from an earlier run must be cleared
        // first.
        DialogueTrigger.playerInteractingWithDemonNPC = false;
        Application.quitRequested = false;
        var output = new StringWriter();
        // An unknown command prints the usage line and plays no frame, so it parts the outputs.
        Console.SetIn(new StringReader("?\n" + string.Join("\n?\n", commands) + "\n?\n"));
        Console.SetOut(output);
        Program.Main();
        // Piece 0 is what printed at start-up, piece i is the output of command i, and one
        // trailing piece follows the last usage line.
        return Regex.Split(output.ToString(), "usage: .*\n");
    }

    /// <summary>Enters the room, then returns the output of each command from index 0.</summary>
    static string[] Room(params string[] commands) => Play(new[] { "click Start", "wait 6" }.Concat(commands).ToArray())[3..];

    [Fact]
    public void MenuStartsAndQuits()
    {
        Assert.Contains("scene 1", Play("click Start")[1]);
        // Quit sets the flag, so the loop ends before "click Start" is ever read.
        Assert.DoesNotContain("scene 1", string.Concat(Play("click Quit", "click Start")));
    }

    [Fact]
    public void CaptionFadesThenLoadsItsScene()
    {
        // The caption fades at 2.0 s, not at 1.9 s. Scene 2 loads at 6.0 s, not at 5.9 s.
        var shown = Play("click Start", "wait 1.9", "wait 0.1", "wait 3.9", "wait 0.1");
        Assert.DoesNotContain("ShouldFade", shown[2]);
        Assert.Contains("Caption: \"\" ShouldFade=True", shown[3]);
        Assert.DoesNotContain("scene 2", shown[4]);
        Assert.Contains("scene 2", shown[5]);
    }

    [Fact]
    public void DemonAppearsAfterThreeSeconds()
    {
        // 0.02 s is one frame, enough for Start to hide the demon. The sounds switch only once 3 s
        // have passed in all.
        var shown = Room("wait 0.02", "wait 2.9", "wait 0.1");
        Assert.Contains("DemonNPC: hidden", shown[0]);
        Assert.DoesNotContain("NoDemon", shown[0] + shown[1]);
        Assert.Contains("NoDemon: stopped\nDemonAppears: playing", shown[2]);
        Assert.Contains("DemonNPC: shown", shown[2]);
    }

    [Fact]
    public void ArrowKeysWalkThePlayer()
    {
        var shown = Room("up 1", "wait 0.1");
        // After 50 frames going up, the position stays at y = 3 once the key is released, while
        // the parameters drop to 0.
        Assert.Contains("Player: (0.0, 3.0) Horizontal=0 Vertical=3 Magnitude=3", shown[0]);
        Assert.Contains("Player: (0.0, 3.0) Horizontal=0 Vertical=0 Magnitude=0", shown[1]);
    }

    [Fact]
    public void NpcTalksUntilThePlayerWalksAway()
    {
        // Left 0.6 brings the player to x = -1.8, 1.2 from the NPC, so the dialogue opens. Right
        // 0.5 moves it to -0.3, 2.7 away, which leaves the trigger and closes the box.
        var shown = Room("left 0.6", "wait 1", "return", "wait 1", "right 0.5");
        Assert.Contains("DialogueBox: IsOpen=True\nNPCName: \"Fredrick\"", shown[0]);
        Assert.Contains("DialogueText: \"Hello there.\"", shown[1]);
        Assert.Contains("DialogueText: \"Mind the demon.\"", shown[3]);
        Assert.Contains("DialogueBox: IsOpen=False", shown[4]);
    }

    [Fact]
    public void ReadingTheDemonToTheEndOpensTheQuiz()
    {
        var shown = Room(readDemon);
        Assert.Contains("NPCName: \"Demon\"", shown[1]);
        Assert.DoesNotContain("ChoicesAreOpen", shown[4]);
        Assert.Contains("DialogueBox: IsOpen=False\nChoiceBox: ChoicesAreOpen=True", shown[5]);
    }

    [Fact]
    public void RightAnswersLoadTheSuccessScene()
    {
        // Second, third, then third again are the right answers. The first click on Choice03 is
        // expected to turn its text red, and the last one to black out and load scene 3.
        var shown = Room(readDemon.Concat(new[] { "click Choice02", "click Choice03", "wait 4", "click Choice03", "wait 1" }).ToArray());
        Assert.Contains("QuestionTitle: \"QUESTION TWO\"", shown[6]);
        Assert.Contains("QuestionTitle: \"QUESTION THREE\"", shown[7]);
        Assert.Contains("Choice03Text: \"yes, I can do this.", shown[8]);
        Assert.Contains("(red)", shown[8]);
        Assert.Contains("ChoiceBox: ChoicesAreOpen=False\nBlackout: 1", shown[9]);
        Assert.StartsWith("scene 3", shown[10]);
    }

    [Fact]
    public void WrongAnswerLoadsTheFailureScene()
    {
        var shown = Room(readDemon.Concat(new[] { "click Choice01", "wait 1" }).ToArray());
        Assert.Contains("ChoicesAreOpen=False", shown[6]);
        Assert.StartsWith("scene 0", shown[7]);
    }

    [Fact]
    public void EndingADialogueOtherwiseOpensNoQuiz()
    {
        var npc = Room("left 0.6", "return", "return");
        Assert.Contains("DialogueBox: IsOpen=False", npc[2]);
        Assert.DoesNotContain("ChoicesAreOpen", string.Concat(npc));
        var walkedAway = Room("wait 3", "right 0.6", "return", "left 1");
        Assert.Contains("DialogueBox: IsOpen=False", walkedAway[3]);
        Assert.DoesNotContain("ChoicesAreOpen", string.Concat(walkedAway));
    }

    [Fact]
    public void ReturnTypesTheNextLineOnlyInsideATrigger()
    {
        // Outside any trigger, return changes nothing, so that command's slice is empty.
        Assert.Equal("", Room("wait 0.1", "return")[1]);
        var shown = Room("left 0.6", "return", "wait 1");
        // Return right after entering skips to the second sentence. One frame later only its first
        // letter is expected, and the first sentence never shows in full.
        Assert.Contains("DialogueText: \"M\"", shown[1]);
        Assert.Contains("DialogueText: \"Mind the demon.\"", shown[2]);
        Assert.DoesNotContain("Hello there.", string.Concat(shown));
    }
}
