/*
 * Runs a three-question multiple-choice box after the demon NPC's dialogue. The button handlers
 * only record a choice number, and Update handles it on a later frame: it either loads the next
 * question's text or closes the box, fades to black and loads the success or failure scene. Only
 * choice 2, then choice 3, then choice 3 reaches the success scene, and any other pick goes to
 * failure. DialogueManager calls OpenMultipleChoiceBox when the demon dialogue has been clicked
 * through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceManager : LoadSceneOnClick
{
    public Text questionTitle;
    public Text questionText;
    public Button choice01, choice02, choice03;

    /// <summary>
    /// Filled in Start from the first child of each button, so Start must run before Update
    /// rewrites these labels.
    /// </summary>
    private Text choice01Text, choice02Text, choice03Text;
    /// <summary>
    /// 0 means no pending choice; the button handlers set 1 to 3, and Update resets it to 0 once
    /// handled.
    /// </summary>
    private int choiceMade;
    /// <summary>
    /// Starts at 0, so the first branch checks for "&lt;= 1" and treats both 0 and 1 as question
    /// one.
    /// </summary>
    private int questionNumber;
    public Animator multipleChoiceBoxAnimator;

    public Image blackout;

    public int failureScene;
    public int successScene;
    public float sceneFadeInTime;
    public float sceneFadeOutTime;

    void Start()
    {
        choice01Text = choice01.gameObject.transform.GetChild(0).GetComponent<Text>();
        choice02Text = choice02.gameObject.transform.GetChild(0).GetComponent<Text>();
        choice03Text = choice03.gameObject.transform.GetChild(0).GetComponent<Text>();
        // The same blackout image fades back to opaque before any scene load, so each scene opens
        // and closes on black.
        blackout.CrossFadeAlpha(0f, sceneFadeInTime, false);
    }

    public void OpenMultipleChoiceBox()
    {
        multipleChoiceBoxAnimator.SetBool("ChoicesAreOpen", true);
        // With the flag cleared, a later EndDialogue call will not ask to open this box again.
        DialogueTrigger.playerInteractingWithDemonNPC = false;
    }

    public void ChoiceOption1()
    {
        choiceMade = 1;
    }

    public void ChoiceOption2()
    {
        choiceMade = 2;
    }

    public void ChoiceOption3()
    {
        choiceMade = 3;
    }

    void Update()
    {
        if (choiceMade >= 1)
        {
            // Example: questionNumber starts at 0, and picking choice 2 shows question two and
            // sets it to 2. Picking 1 or 3 falls through to the failure branch.
            if (questionNumber <= 1 && choiceMade == 2)
            {
                questionTitle.text = "QUESTION TWO";
                questionText.text = "Did you design the trajectory correctly? While preparing for this " +
                    "expedition you were tasked to do you complex maths and you got a critical component " +
                    "wrong. Luckily Fredrick caught this error before it became fatal.";
                choice01Text.text = "No, I was wrong and I will be wrong about this too.";
                choice02Text.text = "No, I was wrong and the world is doomed.";
                choice03Text.text = "No, I was wrong but being wrong doesn't mean I’m a fake.";
                questionNumber = 2;
            }
            else if (questionNumber == 2 && choiceMade == 3)
            {
                questionTitle.text = "QUESTION THREE";
                questionText.text = "Despite your previous failings can you do this?";
                choice01Text.text = "no";
                choice02Text.text = "no";
                choice03Text.text = "no";
                // All three labels read "no" at first, and four seconds later the third one is
                // replaced by the red answer.
                StartCoroutine(ChangeTextAfterSeconds(choice03Text));
                questionNumber = 3;
            }
            else if (questionNumber == 3 && choiceMade == 3)
            {
                multipleChoiceBoxAnimator.SetBool("ChoicesAreOpen", false);
                blackout.CrossFadeAlpha(1f, sceneFadeOutTime, false);
                // The load waits for the fade-out time, so the blackout is fully opaque before the
                // scene changes.
                StartCoroutine(LoadSceneAfterSeconds(sceneFadeOutTime, successScene));
            }
            else
            {
                multipleChoiceBoxAnimator.SetBool("ChoicesAreOpen", false);
                blackout.CrossFadeAlpha(1f, sceneFadeOutTime, false);
                StartCoroutine(LoadSceneAfterSeconds(sceneFadeOutTime, failureScene));
            }
            // Without this reset, Update would handle the same choice again on every frame.
            choiceMade = 0;
        }

     }

    IEnumerator LoadSceneAfterSeconds(float seconds, int scene)
    {
        yield return new WaitForSeconds(seconds);
        // LoadByIndex is inherited from LoadSceneOnClick.
        LoadByIndex(scene);
    }

    IEnumerator ChangeTextAfterSeconds(Text finalChoice)
    {
        yield return new WaitForSeconds(4);
        finalChoice.text = "yes, I can do this. The world is counting on me. Despite my previous failings, " +
            "I can do this I WILL do this. Nobody " +
            "belongs here more than me. I have a world to save!";
        finalChoice.color = Color.red;
    }
}
