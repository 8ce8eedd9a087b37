/*
 * Animates a UI object when it is pressed, using LeanTween scale tweens. A press shrinks it to
 * 90%. A click shrinks it and then bounces it back to full size after 0.1 seconds. Leaving it
 * without a click restores its size.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler {
    private bool isClick;
    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {       
        LeanTween.scale(gameObject, new Vector3(0.9f, 0.9f, 1), 0.1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1), 0.2f).setEase(LeanTweenType.easeOutBounce).setDelay(0.1f);
        isClick = true;
    }
    #endregion

    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {
        LeanTween.scale(gameObject, new Vector3(0.9f, 0.9f, 1), 0.2f).setEase(LeanTweenType.easeOutBack);
        isClick = false;
    }

    #endregion

    #region IPointerExitHandler implementation

    public void OnPointerExit(PointerEventData eventData)
    {       
        // isClick is cleared on every press and set on click, so an exit after a click does not
        // start a second restore over the bounce.
        if (!isClick)
        {
            LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutBack);
        }
    }

    #endregion

}
