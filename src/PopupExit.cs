/*
 * Quits the application through Application.Quit when OnExitGame is called.
 */
using UnityEngine;

public class PopupExit : MonoBehaviour {

    public void OnExitGame()
    {
        Application.Quit();
    }
}
