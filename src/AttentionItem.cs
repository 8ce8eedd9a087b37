/*
 * Badge that shows a numeric count when given a positive value and a plain mark otherwise, and
 * records in isShow whether it is currently visible so callers can combine badges.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttentionItem : MonoBehaviour
{
    public Text lbNumber;
    public GameObject lbMark;
    [HideInInspector]
    public bool isShow;

    public void Show(float value)
    {
        isShow = true;
        gameObject.SetActive(true);
        if (value > 0)
        {
            lbMark.SetActive(false);
            lbNumber.text = value.ToString();
        }
        else
        {
            lbNumber.text = string.Empty;
            lbMark.SetActive(true);
        }
    }

    public void Hide()
    {
        isShow = false;
        gameObject.SetActive(false);
    }
}
