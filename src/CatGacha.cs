/*
 * Colors one gacha icon. Only calls whose id matches this icon's Id change it: level 0 gives the
 * disabled color and any other level the enabled one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatGacha : MonoBehaviour {
    public int Id;
    public Color m_ColorEnable;
    public Color m_ColorDisable;
    public Image icon;
	
    public void SetLevelCat(int id,int level){
        if (id == Id)
        {
            if (level != 0)
            {
                icon.color = m_ColorEnable;
            }
            else
            {
                icon.color = m_ColorDisable;
            }
        }
    }
}
