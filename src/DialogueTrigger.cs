/*
 * Starts an NPC's dialogue when any 2D collider enters this trigger, advances it on Enter while
 * inside, and ends it on exit. On an object named "DemonNPC", it also sets a static flag that
 * DialogueManager checks before opening the choice box.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    /// <summary>
    /// This flag is static, so a single value is shared by every trigger and by the other classes.
    /// </summary>
    public static bool playerInteractingWithDemonNPC = false;
    private bool playerActivelyInsideTrigger = false;

    private void OnTriggerEnter2D(Collider2D objectEnteringTrigger)
    {
        if (name == "DemonNPC")
        {
            playerInteractingWithDemonNPC = true;
        }

        playerActivelyInsideTrigger = true;
        TriggerDialogue();
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        playerActivelyInsideTrigger = false;

        if (name == "DemonNPC")
        {
            playerInteractingWithDemonNPC = false;
        }

        FindObjectOfType<DialogueManager>().EndDialogue();
    }

    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }

    private void Update()
    {
        if (playerActivelyInsideTrigger)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                FindObjectOfType<DialogueManager>().DisplayNextSentence();
            }
        }

        
    }
}
