/*
 * Keeps the NPC hidden and one audio track stopped when the scene starts, then after timeToWait
 * seconds swaps the two tracks and reveals the NPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppearInRoom : MonoBehaviour
{

    public float timeToWait;
    public GameObject npc;
    public AudioSource noDemon;
    public AudioSource demonAppears;


    private void Start()
    {
        demonAppears.Stop();
        npc.SetActive(false);

        StartCoroutine(Appear());
    }

    IEnumerator Appear()
    {
        yield return new WaitForSeconds(timeToWait);
        noDemon.Stop();
        demonAppears.Play();
        npc.SetActive(true);
    }


}
