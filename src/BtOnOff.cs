/*
 * Shows an on or off state by choosing the sprites of two images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtOnOff : MonoBehaviour {
    public Sprite m_SpriteOn;
    public Sprite m_SpriteOff;
    public Sprite m_SpriteNg;

    public Image m_ImageOn;
    public Image m_ImageOff;

    public void TurnOn(bool isOn)
    {
        if (isOn)
        {
            m_ImageOn.sprite = m_SpriteOn;
            m_ImageOff.sprite = m_SpriteOff;
        }
        else
        {
            // When off, the first image takes the off sprite and the second takes m_SpriteNg.
            m_ImageOn.sprite = m_SpriteOff;
            m_ImageOff.sprite = m_SpriteNg;
        }
    }
}
