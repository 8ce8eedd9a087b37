/*
 * Drives one wandering cat through a small state machine ticked each frame. The cat appears, walks
 * between linked map points, sometimes pauses on an idle animation, and finally leaves with a
 * jump. Each phase is a bool flag sharing the timer pair m_currentTime and m_maxTime; entering a
 * phase resets that timer, and Update checks the flags in a fixed order. A tap near posCenter, or
 * a call from the spawner, ends the visit through CatOut. The cat then deactivates itself and
 * decrements the spawner's CatNumber, so its object can be reused.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;


public class Cat2 : MonoBehaviour
{
    public int IdCat;
    public Transform posCenter;
    public SkeletonAnimation m_Animation;
    HeroData m_Hero;

    string aniAppear = "animation6";
    string aniWalk = "animation5";
    string aniTap = "animation7";
    string[] aniWaits = { "animation1", "animation2", "animation3", "animation4"};
    float currentWait = 0;
    SpineData m_SpineData;

    /// <summary>
    /// Applied when the next point lies to the right, so the sprite faces the way it travels.
    /// </summary>
    Quaternion flippedRotation = Quaternion.Euler(0f, 180f, 0f);

    public Renderer render;
    string LayerCat = "Cat";
    string LayerBg = "Bg2";
    /// <summary>
    /// Set only by a tap; Prestige and MoveOut clear it, so those exits pay no coins.
    /// </summary>
    bool isGetGold;

    void Start()
    {
        
    }

    bool m_isJump;
    bool m_isOut;
    bool m_isPause;
    bool m_isAppear;
    bool m_isMove;
    float m_currentTime;
    float m_maxTime;
    Pointer currentP;
    Pointer nextP;

    void Update()
    {
        ProcessAppear();
        ProcessMove();
        ProcessPause();
        ProcessOut();
    }

    void ProcessAppear(){
        if(m_isAppear){
            m_currentTime+=Time.deltaTime;
            // When the appear time ends, the cat moves to the Cat sorting layer and starts walking
            // with a fresh 3–5 s walking budget.
            if(m_currentTime>=m_maxTime){
                m_isAppear = false;
                render.sortingLayerName = LayerCat;
                render.sortingOrder = 0;
                m_Animation.timeScale = 1;
                m_Animation.state.SetAnimation(0, aniWalk, true);
                m_currentTime = 0;
                m_maxTime = Random.Range(3f, 5f);
                m_isMove = true;
            }
        }
    }

    void ProcessMove()
    {
        if (m_isMove)
        {
            m_currentTime += Time.deltaTime;
            // MoveTowards at 0.8 units per second lands exactly on the target, so the equality
            // check below is eventually reached.
            transform.position = Vector3.MoveTowards(transform.position, nextP.transform.position, 0.8f * Time.deltaTime);
            if (transform.position == nextP.transform.position)
            {
                currentP = nextP;
                // The walk budget is checked only on arrival, so a cat always finishes its current
                // leg even after m_maxTime has passed.
                if (m_currentTime < m_maxTime)
                {
                    GetNextPoint();
                }
                else
                {
                    m_isMove = false;
                    NextRandom();
                }
            }
            // Lower cats draw in front: y = −1.2 gives order 1200, while y = 0.5 gives −500.
            render.sortingOrder = (int)(transform.position.y * (-1000));
        }
    }

    void ProcessPause()
    {
        if (m_isPause)
        {
            m_currentTime += Time.deltaTime;
            if (m_currentTime >= m_maxTime)
            {
                m_isPause = false;
                Move();
            }
        }
    }

    void ProcessOut()
    {
        if (m_isOut)
        {
            m_currentTime += Time.deltaTime;
            if (m_currentTime >= m_maxTime)
            {
                m_isOut = false;
                // Picks the left or right edge at x = ±5.5, landing 3 or 4 units higher, because
                // the int Random.Range excludes 5.
                int index = Random.Range(0,2);
                float x =index==0? -5.5f:5.5f;
                Vector3 v = new Vector3(x, transform.position.y + Random.Range(3, 5), 0);
                transform.DOJump(v, 4, 1, 1.5f, false);
                m_isJump = true;
                m_currentTime = 0;
                // The two-second wait covers the 1.5 s jump before the cat deactivates.
                m_maxTime = 2;
                if (isGetGold)
                {
                    // Coins worth the hero's AtkFinal appear where the jump starts.
                    PoolCoin.Instance.Show(transform.position, m_Hero.AtkFinal, true);
                }
            }
        }

        if (m_isJump)
        {
            m_currentTime += Time.deltaTime;
            if (m_currentTime >= m_maxTime)
            {
                m_isJump = false;
                gameObject.SetActive(false);
                // Frees a slot for GenerateCatAuto, which stops spawning while CatNumber has
                // reached MaxCat.
                GenerateCatAuto.Instance.CatNumber--;
            }
        }
    }

    void NextRandom()
    {
        // Values 0–3 out of 0–9 lead to a pause, giving a 40% chance to idle and otherwise walk
        // again.
        int index = Random.Range(0, 10);
        if (index <= 3)
        {
            PauseMove();
        }
        else
        {
            Move();
        }
    }

    void Move()
    {
        GetNextPoint();
        m_Animation.state.SetAnimation(0, aniWalk, true);
        m_currentTime = 0;
        m_maxTime = Random.Range(3f, 5f);
        m_isMove = true;
    }

    void PauseMove()
    {
        int index = Random.Range(0, aniWaits.Length);
        bool loop = false;
        float waitTime = 0;
        switch (index)
        {
            case 0:
                waitTime = m_SpineData.Time1;
                loop = m_SpineData.Loop1;
                break;
            case 1:
                waitTime = m_SpineData.Time2;
                loop = m_SpineData.Loop2;
                break;
            case 2:
                waitTime = m_SpineData.Time3;
                loop = m_SpineData.Loop3;
                break;
            // The default branch covers index 3, the fourth wait animation.
            default:
                waitTime = m_SpineData.Time4;
                loop = m_SpineData.Loop4;
                break;
        }

        m_Animation.state.SetAnimation(0, aniWaits[index], loop);
        m_isPause = true;
        m_currentTime = 0;
        // The pause length comes from this cat's CSV row, so ProcessPause resumes walking after
        // that many seconds.
        m_maxTime = waitTime;
    }

    /// <summary>
    /// Spawner entry point. The cat starts on the Bg2 layer with order 2 until the appear phase
    /// ends, and picks its first target at once so it faces that target. With the skill active, the
    /// appear animation plays at double speed and the phase ends after 0.6 s instead of 1.167 s.
    /// </summary>
    public void Appear(Pointer p, SpineData sp, bool isUserSkill, HeroData hero)
    {
        m_Hero = hero;
        gameObject.SetActive(true);
        render.sortingLayerName = LayerBg;
        render.sortingOrder = 2;
        m_SpineData = sp;
        currentP = p;
        GetNextPoint();

        float appearTime = 1.167f;

        if (isUserSkill)
        {
            appearTime = 0.6f;
            m_Animation.timeScale = 2;
        }
        else
        {
            m_Animation.timeScale = 1;
        }

        m_Animation.state.SetAnimation(0, aniAppear, false);


        m_currentTime = 0;
        m_maxTime = appearTime;
        m_isAppear = true;
    }

    void GetNextPoint()
    {
        // currentP must have at least one link for this call to return a point.
        nextP = BuildMapManager.Instance.GetNextPointer(currentP);
        if(nextP.transform.position.x>transform.position.x){
            transform.localRotation = flippedRotation;
        }
        else{
            transform.localRotation = Quaternion.identity;
        }
    }

    public void CheckPos(Vector3 v)
    {
        // Only walking or paused cats react; cats that are appearing or leaving ignore taps.
        if (m_isMove || m_isPause)
        {
            // The hit radius is 0.5 world units around posCenter, not around the transform.
            if (Vector2.Distance(posCenter.position, v) < 0.5f)
            {
                isGetGold = true;
                GenerateCatAuto.Instance.UpdateTotalTap();
                SoundScripts.Instance.PlayTapHero();
                CatOut();
            }
        }
    }

    public void Prestige()
    {
        isGetGold = false;
        // Keeps a cat that is already leaving from restarting its exit.
        if (!m_isOut && !m_isJump)
        {
            CatOut();
        }
    }

    public void MoveOut()
    {
        isGetGold = false;
        if (!m_isOut && !m_isJump)
        {
            CatOut();
        }
    }

    /// <summary>
    /// Clears every other phase so only ProcessOut runs; the tap animation plays for TimeDelete
    /// seconds before the jump.
    /// </summary>
    void CatOut()
    {
        render.sortingLayerName = LayerBg;
        render.sortingOrder = 2;
        m_isMove = false;
        m_isAppear = false;
        m_isPause = false;
        m_isOut = true;
        m_Animation.state.SetAnimation(0, aniTap, false);
        m_currentTime = 0;
        m_maxTime = m_SpineData.TimeDelete;
    }
}
