/*
 * Drives an experience gauge made of two images. SetAmount shows a fill at once when idle.
 * ResetAmount fills both images and plays the tap effect, then Update drains them at 0.75 per
 * second and eases img toward currentValue. Values set during this animation are only stored, and
 * the ease picks up the latest one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpReset : MonoBehaviour
{
    public TapEffect spineEffect;
    public Image img;
    public Image img1;
    public Color color1;
    public Color color2;
    bool isRest;
    bool isMoveToCurrent;
    float currentValue;
    float t;

    private void Update()
    {
        if (isRest)
        {
            img.fillAmount -= Time.deltaTime * 0.75f;
            img1.fillAmount -= Time.deltaTime * 0.75f;
            img1.color = Color.Lerp(color2, color1, img1.fillAmount);
            if (img.fillAmount <= 0)
            {
                img1.color = color2;
                isRest = false;
                isMoveToCurrent = true;
                t = 0;
            }
        }
        if (isMoveToCurrent)
        {
            // Each frame lerps from the current fill with a growing t, so img nears currentValue
            // faster than linearly; t reaches 1 after 2 seconds at 0.5 per second.
            img.fillAmount = Mathf.Lerp(img.fillAmount, currentValue, t);
            t += 0.5f * Time.deltaTime;
            if(t > 1)
            {
                isMoveToCurrent = false;
                t = 0;
            }
        }
    }

    public void ResetAmount()
    {
        img.fillAmount = 1;
        img1.fillAmount = 1;
        isMoveToCurrent = false;
        isRest = true;
        currentValue = 0;
        spineEffect.Show();
    }

    public void SetAmount(float value)
    {
        currentValue = value;
        if (!isRest && !isMoveToCurrent)
        {
            img.fillAmount = currentValue;
        }
    }
}
