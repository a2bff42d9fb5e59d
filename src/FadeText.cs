/*
 * Waits timeToWait seconds, starts the text fade animation, and then after a fixed four seconds
 * loads sceneToLoad by its build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeText : LoadSceneOnClick
{
    public float timeToWait;
    public int sceneToLoad;
    public Animator textFadeAnimator;


    private void Start()
    {

        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        yield return new WaitForSeconds(timeToWait);
        textFadeAnimator.SetBool("ShouldFade", true);
        yield return new WaitForSeconds(4);
        LoadByIndex(sceneToLoad);
    }






}
