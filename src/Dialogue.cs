/*
 * Serializable data for one NPC conversation: the name to display and the sentences shown in
 * order.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string npcName;

    [TextArea(3, 10)]
    public string[] sentences;
}
