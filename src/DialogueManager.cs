/*
 * Opens a dialogue box, queues an NPC's sentences and types each one letter by letter, and
 * DialogueTrigger advances the queue when Enter is pressed. When the queue runs out, it closes the
 * box and, if the player is at the demon NPC, opens ChoiceManager's multiple-choice box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{

    public Text npcNameText;
    public Text dialogueText;
    public Animator dialogueBoxAnimator;

    private Queue<string> sentences;

    void Start()
    {
        sentences = new Queue<string>();
    }


    public void StartDialogue(Dialogue dialogue)
    {
        dialogueBoxAnimator.SetBool("IsOpen", true);

        // Drops any sentences left over from a dialogue that was abandoned partway through.
        sentences.Clear();

        npcNameText.text = dialogue.npcName;

        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue(true);
            return;
        }

        string sentence = sentences.Dequeue();
        // Stops a sentence that is still typing, so two coroutines never append to the same text.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));

    }

    IEnumerator TypeSentence (string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // At 0.03 seconds per character, a 100-character sentence takes about 3 seconds to
            // type out.
            yield return new WaitForSeconds(0.03f);
        }
    }



    public void EndDialogue(bool playerClickedThroughAllDialogue = false)
    {
        dialogueBoxAnimator.SetBool("IsOpen", false);

        // Only the empty-queue path passes true. Leaving the trigger uses the default false, so
        // walking away never opens the choices.
        if (DialogueTrigger.playerInteractingWithDemonNPC & playerClickedThroughAllDialogue)
        {
            FindObjectOfType<ChoiceManager>().OpenMultipleChoiceBox();
        } 
    }

}
