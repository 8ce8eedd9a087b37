using Spine.Unity;
using UnityEngine;

/// <summary>
/// A short effect: plays when shown and hides itself when done.
/// </summary>
public class TapEffect : MonoBehaviour
{
    public SkeletonAnimation m_Animation;
    private float timeShow = 1f;
    private float currentTime;

    void OnEnable()
    {
        currentTime = 0;
        m_Animation.state.SetAnimation(0, "animation", false);
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= timeShow) {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the effect if it is still playing.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
