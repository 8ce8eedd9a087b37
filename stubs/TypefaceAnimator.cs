// Stands in for the TypefaceAnimator text-animation component: Play runs the animation for duration seconds of
// frames, then fires onComplete.
using UnityEngine;
using UnityEngine.Events;

public class TypefaceAnimator : MonoBehaviour
{
    public float duration = 1;
    public UnityEvent onComplete = new UnityEvent();
    bool playing;
    float elapsed;

    public void Play()
    {
        playing = true;
        elapsed = 0;
    }

    void Update()
    {
        if (playing && (elapsed += Time.deltaTime) >= duration) {
            playing = false;
            onComplete.Invoke();
        }
    }
}
