/*
 * Scene-wide coordinator for the notification badges on several menus: Awake hides all eight
 * badges, ShowAttention turns on the badges for one category, and HideAttention turns them off and
 * then recomputes the main badge from the Upgrade, Cat and Shop badges. Achivement badges are
 * shown without touching the main badge and are not counted when deciding whether it stays
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttentionManager : MonoBehaviour
{
    #region Instance
    private static AttentionManager instance = null;
    public static AttentionManager Instance
    {
        get { return instance; }
        set { }
    }
    #endregion
    
    public AttentionItem m_AttentionMain;
    public AttentionItem m_AttentionUp;
    public AttentionItem m_AttentionCat;
    public AttentionItem m_AttentionCat1;
    public AttentionItem m_AttentionAchive;
    public AttentionItem m_AttentionAchive1;
    public AttentionItem m_AttentionShop;
    public AttentionItem m_AttentionShop1;

    /// <summary>
    /// Only the first instance registers itself; a later one still hides the badges it references,
    /// but Instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_AttentionMain.Hide();
        m_AttentionCat.Hide();
        m_AttentionCat1.Hide();
        m_AttentionUp.Hide();
        m_AttentionShop.Hide();
        m_AttentionShop1.Hide();
        m_AttentionAchive.Hide();
        m_AttentionAchive1.Hide();
    }
    void Start()
    {
        
    }

    public void ShowAttention(ATTENTION_TYPE type, int value = 0,Transform pos = null){
        switch(type){
            case ATTENTION_TYPE.Upgrade:
                m_AttentionUp.Show(value);
                m_AttentionMain.Show(0);
                break;
            case ATTENTION_TYPE.Cat:
                m_AttentionCat.Show(0);
                m_AttentionCat1.Show(0);
                // The second Cat badge is moved under the caller's transform and centred there, so
                // it sits on whichever item reported the unlockable cat; a null pos detaches it to
                // the scene root.
                m_AttentionCat1.transform.SetParent(pos);
                m_AttentionCat1.transform.localPosition = Vector3.zero;
                m_AttentionMain.Show(0);
                break;
            case ATTENTION_TYPE.Achivement:
                m_AttentionAchive.Show(value);
                m_AttentionAchive1.Show(value);
                break;
            case ATTENTION_TYPE.Shop:
                m_AttentionShop.Show(0);
                m_AttentionShop1.Show(0);
                m_AttentionMain.Show(0);
                break;
            default:
                break;
        }
    }

    public void HideAttention(ATTENTION_TYPE type){
        switch(type){
            case ATTENTION_TYPE.Upgrade:
                m_AttentionUp.Hide();
                break;
            case ATTENTION_TYPE.Cat:
                m_AttentionCat.Hide();
                m_AttentionCat1.Hide();
                break;
            case ATTENTION_TYPE.Achivement:
                m_AttentionAchive.Hide();
                m_AttentionAchive1.Hide();
                break;
            case ATTENTION_TYPE.Shop:
                m_AttentionShop.Hide();
                m_AttentionShop1.Hide();
                break;
            default:
                break;
        }

        // Main stays on while any of Upgrade, Cat or Shop is still showing, e.g. hiding Shop while
        // Cat is up leaves Main visible.
        if(!m_AttentionUp.isShow && !m_AttentionCat.isShow && !m_AttentionShop.isShow){
            m_AttentionMain.Hide();
        }
        else{
            m_AttentionMain.Show(0);
        }
    }

}
