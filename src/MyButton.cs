/*
 * Keeps a button's enabled flag and shows the matching sprite. Callers read m_IsEnable to decide
 * what a press does, since the flag alone does not block clicks. Start applies the flag's initial
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour {
    public Image imgBt;
    public Sprite imgDisable;
    public Sprite imgEnable;
    public bool m_IsEnable = true;

    void Start() {
        if (m_IsEnable)
        {
            imgBt.sprite = imgEnable;
        }
        else
        {
            imgBt.sprite = imgDisable;
        }
    }

    public void SetEnable(bool isEnable)
    {
        // The sprite is only swapped when the state actually changes, so repeated calls each frame
        // cost nothing.
        if (isEnable != m_IsEnable)
        {
            if (isEnable)
            {
                imgBt.sprite = imgEnable;
            }
            else
            {
                imgBt.sprite = imgDisable;
            }
            m_IsEnable = isEnable;
        }
    }
}
