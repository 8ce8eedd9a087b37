/*
 * Loads the Test3 scene on start, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test111 : MonoBehaviour
{
    void Awake()
    {
     
    }

    void Start()
    { 
		SceneManager.LoadScene("Test3");
	}

	void Update()
    {
	}
}
