/*
 * Quits the running application; Application.Quit does nothing inside the Unity editor.
 */
using UnityEngine;

public class QuitOnClick : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
