/*
 * Timed text notice: Show sets the text and activates it, Update hides it after three seconds, and
 * disabling the object from outside also clears the shown state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NotifiUp : MonoBehaviour
{
    public Text lb;

    private float currentTime;
    private bool isShow;
    private float timeShow = 3f;

    public void Show(string value)
    {
        lb.text = value;
        isShow = true;
        currentTime = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (isShow)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= timeShow)
            {
                isShow = false;
                gameObject.SetActive(false);
            }
        }
    }
    void OnDisable()
    {
        gameObject.SetActive(false);
        isShow = false;
    }
}
