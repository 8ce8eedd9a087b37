/*
 * Animates a ScrollRect down to its bottom after Jump, starting from its current position; Open
 * activates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class testScroll : MonoBehaviour {

    [SerializeField]
    ScrollRect scroll;

    bool _jump;

    float x;
    void Start ()
    {
    }

    public void Jump()
    {
        x = scroll.verticalNormalizedPosition;
        _jump = true;
    }

    void Update () {
        if (_jump)
        {
            // Drops one normalized unit per second, so starting from 0.5 the bottom takes half a
            // second.
            x -= Time.deltaTime;

            if (x<=0)
            {
                x = 0;
                _jump = false;
            }

            scroll.verticalNormalizedPosition = x;
        }
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }
}
