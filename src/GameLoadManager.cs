/*
 * Runs the managers' load steps in a fixed order at startup, then starts hero data; NewManager
 * reads a resource, so ResourceManager must load before it.
 */
using UnityEngine;

public class GameLoadManager : MonoBehaviour
{
    
    void Start()
    {
        AchivementManager.Instance.LoadInAwake();
        ResourceManager.Instance.LoadInAwake();
        SkillManager.Instance.LoadInAwake();
        NewManager.Instance.LoadInAwake();
        HeroManager.Instance.LoadInAwake();
        UpgradeManager.Instance.LoadInAwake();
        HeroManager.Instance.StartHeroData();
    }

}
