/*
 * Shows a star rating by setting each star image to the on or off sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScripts : MonoBehaviour {
    public Image[] m_Stars;
    public Sprite m_SpriteOn;
    public Sprite m_SpriteOff;

    [HideInInspector]
    public int NumStar;

	void Start () {
	}
    public void SetStart(int num)
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            // The first num stars light up. With 5 stars and num 3, stars 0 to 2 are on and 3 to 4
            // are off. Zero or less lights none.
            if (i < num)
            {
                m_Stars[i].sprite = m_SpriteOn;
            }
            else
            {
                m_Stars[i].sprite = m_SpriteOff;
            }
        }
        NumStar = num;
    }    
}
