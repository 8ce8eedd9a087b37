/*
 * Immediately replaces the current scene with the scene named load1 when started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SplashScripts : MonoBehaviour
{
    void Start()
    {
	    SceneManager.LoadScene("load1");
    }
}
