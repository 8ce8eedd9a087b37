using UnityEngine;

/// <summary>
/// Plays the level-up effects: the milestone one and the plain one.
/// </summary>
public class EffectLvUp : MonoBehaviour
{
    public TapEffect m_Effect;
    public TapEffect m_Effect02;

    private static EffectLvUp instance = null;
    public static EffectLvUp Instance
    {
        get { return instance; }
        set { }
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowLvUpEffect(Vector3 position)
    {
        m_Effect.transform.position = position;
        m_Effect.Show();
    }

    public void ShowLvUpEffect02(Transform pos)
    {
        m_Effect02.transform.position = pos.position;
        m_Effect02.Show();
    }
}
