/*
 * Spawns cats on a timer and routes taps to them. Every IntervalTime seconds, GenerateCat asks
 * HeroManager for a hero and picks a random map point. It then reactivates an inactive pooled Cat2
 * with that hero's id, or instantiates a new one, until MaxCat cats are out. Spine timings come
 * from the mst_spine CSV. Touches test every active cat's CheckPos while they begin or move, and a
 * new touch not starting on a BtUI-tagged UI element shows a pooled tap effect. GenCat(float)
 * turns time spent away into extra spawns.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenerateCatAuto : MonoBehaviour
{
    public GameObject m_TapEffect;
    List<GameObject> lstTapEffect = new List<GameObject>();
    /// <summary>
    /// CSV row k+1 (after the header) belongs to hero id k+1 and is stored at spData[k].
    /// </summary>
    SpineData[] spData;
    public Cat2[] cats;
    List<Cat2> lstCat = new List<Cat2>();
    float currentTime;
    [HideInInspector]
    public float IntervalTime;
    /// <summary>
    /// Incremented for each spawn and decremented by Cat2 when the cat deactivates.
    /// </summary>
    [HideInInspector]
    public int CatNumber;
    [HideInInspector]
    public int MaxCat;

    [HideInInspector]
    public int ToTalTap;
    string KeySaveTotalTap = "TotalTap";

    public static bool OpenMenu = false;
    private static GenerateCatAuto instance;
    public static GenerateCatAuto Instance{
        get{ 
            return instance;
        }
        set {
            
        }
    }

    bool m_IsUseSkill;

    void Awake()
    {
        instance = this;
        // GetInt returns 0 when no total has been saved.
        ToTalTap = PlayerPrefs.GetInt(KeySaveTotalTap);
    }

    void Start()
    {
        CatNumber = 0;
        LoadCsv();
        currentTime = 0;
        for (int i = 0; i < 5; i++)
        {
            GameObject g = Instantiate(m_TapEffect);
            g.SetActive(false);
            lstTapEffect.Add(g);
        }
    }

    void LoadCsv()
    {
        TextAsset data = Resources.Load("mst_spine") as TextAsset;
        // Trimming the end drops a trailing newline so no empty last row is parsed; the first row
        // is a header, so numberRow excludes it.
        string[] lstRow = data.text.TrimEnd().Split("\n"[0]);
        int numberRow = lstRow.Length - 1;
        spData = new SpineData[numberRow];

        for (int i = 1; i < lstRow.Length; i++)
        {
            string[] lstInfo = lstRow[i].Split(","[0]);
            SpineData p = new SpineData(lstInfo);
            spData[i - 1] = p;
        }
    }


    string TagUI = "BtUI";
    void Update()
    {
        currentTime += Time.deltaTime;
        // Change and Prestige set currentTime negative to postpone spawning: −100 adds 100 s
        // before the next interval completes.
        if(currentTime>=IntervalTime){
            currentTime = 0;
            GenerateCat();
        }

        // Taps are ignored while a menu is open.
        if(!OpenMenu)
            TapOnMobile();
    }

    void GenerateCat()
    {
        if (CatNumber >= MaxCat) return;

        HeroData Hero = HeroManager.Instance.GetRandomHero();


        if (Hero != null)
        {
            Pointer HeroPoint = BuildMapManager.Instance.GetRandomePoint();
            // Hero ids start at 1, so id 1 uses index 0 in both cats and spData.
            int index = Hero.Id - 1;

            for (int i = 0; i < lstCat.Count; i++)
            {
                // Only an inactive cat with the same id is reused, so the pool grows per prefab
                // only when needed.
                if (!lstCat[i].gameObject.activeInHierarchy && lstCat[i].IdCat == Hero.Id)
                {
                    lstCat[i].transform.position = HeroPoint.transform.position;
                    lstCat[i].Appear(HeroPoint, spData[index], m_IsUseSkill, Hero);
                    CatNumber++;
                    return;
                }
            }

            Cat2 c = Instantiate(cats[index], HeroPoint.transform.position, Quaternion.identity);
            c.IdCat = Hero.Id;
            c.Appear(HeroPoint, spData[index], m_IsUseSkill, Hero);
            lstCat.Add(c);
            CatNumber++;
        }
    }

    public void GenCat(int num){
        for (int i = 0; i < num; i++)
        {
            GenerateCat();
        }
        currentTime = 0;
    }

    public void GenCat(float time)
    {
        // For example, 130 s away with a 10 s interval gives 13 spawns. The count is capped at 20,
        // and GenerateCat still stops at MaxCat.
        int x = (int)(time / IntervalTime);
        if (x > 20) x = 20;
        for (int i = 0; i < x; i++)
        {
            GenerateCat();
        }
        currentTime = 0;
    }

    public void Change()
    {
        for (int i = 0; i < lstCat.Count; i++)
        {
            if (lstCat[i].gameObject.activeSelf)
            {
                lstCat[i].MoveOut();
            }
        }
        // Sends every active cat out without coins and delays the next spawn by 100 s plus one
        // interval.
        currentTime = -100;
    }

    public void Prestige(float t)
    {
        for (int i = 0; i < lstCat.Count; i++)
        {
            if (lstCat[i].gameObject.activeSelf)
            {
                lstCat[i].Prestige();
            }
        }
        m_IsUseSkill = false;
        // −1 delays the first spawn by one second beyond the new interval t.
        currentTime = -1;
        IntervalTime = t;
    }

    void TapWindown()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            for (int i = 0; i < lstCat.Count; i++)
            {
                if (lstCat[i].gameObject.activeInHierarchy)
                {
                    lstCat[i].CheckPos(v);
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            bool isCreateEffect = true;
            List<RaycastResult> results = new List<RaycastResult>();
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = Input.mousePosition;
            EventSystem.current.RaycastAll(pointerData, results);
            if (results.Count > 0)
            {
                // Only the topmost UI hit is checked, so a touch that starts on a BtUI element
                // shows no effect, while other UI still does.
                if (results[0].gameObject.CompareTag(TagUI))
                {
                    isCreateEffect = false;
                }
            }

            if (isCreateEffect)
            {
                ShowTapEffect(touchPos);
                
            }
        }
    }

    void TapOnMobile()
    {
        // Handle fingers
        foreach (Touch t in Input.touches) {
            // Moving fingers keep testing, so dragging across a cat counts as a tap.
            if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)
            {
                Vector3 v = Camera.main.ScreenToWorldPoint(t.position);
                for (int i = 0; i < lstCat.Count; i++)
                {
                    if (lstCat[i].gameObject.activeInHierarchy)
                    {
                        lstCat[i].CheckPos(v);
                    }
                }
            }
            if (t.phase == TouchPhase.Began)
            {
                bool isCreateEffect = true;
                // Assigning to Vector2 drops the z value from ScreenToWorldPoint.
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(t.position);

                List<RaycastResult> results = new List<RaycastResult>();
                PointerEventData pointerData = new PointerEventData(EventSystem.current);
                pointerData.position = t.position;
                EventSystem.current.RaycastAll(pointerData, results);
                if (results.Count > 0)
                {
                    if (results[0].gameObject.CompareTag(TagUI))
                    {
                        isCreateEffect = false;
                    }
                }

                if (isCreateEffect)
                {
                    ShowTapEffect(touchPos);
                }
            }
        }
    }

    public void UpdateTotalTap()
    {
        ToTalTap++;
        // The total is saved on every counted tap and reported to achievements.
        PlayerPrefs.SetInt(KeySaveTotalTap, ToTalTap);
        AchivementManager.Instance.UpdateValue(ACHI_TYPE.Tap_Total, ToTalTap);
    }

    /// <summary>
    /// Sets the spawn interval and whether new cats use the fast appear animation.
    /// </summary>
    public void UseSkill(bool b,float timegen)
    {
        IntervalTime = timegen;
        m_IsUseSkill = b;
    }

    public void ShowTapEffect(Vector2 pos)
    {
        // Reuses the first inactive effect; when all are active, the pool grows past its initial
        // five.
        for (int i = 0; i < lstTapEffect.Count; i++)
        {
            if (!lstTapEffect[i].activeInHierarchy)
            {
                lstTapEffect[i].transform.position = pos;
                lstTapEffect[i].SetActive(true);
                return;
            }
        }
        GameObject b = Instantiate(m_TapEffect);
        b.transform.position = pos;
        lstTapEffect.Add(b);
    }
}
