// Stands in for DOTween (DG.Tweening: Transform.DOJump) and LeanTween (LeanTween.scale): each really moves or
// scales its target over its time, advanced by Engine.Frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOJump returns a Sequence that callers can chain or kill; this one returns
        /// nothing, and the jump stops only at its time or when the target is destroyed.
        /// </summary>
        public static void DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            float elapsed = 0;
            Engine.Tick(() => {
                if (target == null)
                    return false;
                elapsed += Time.deltaTime;
                float p = Math.Min(1, elapsed / duration);
                Vector3 v = Vector3.Lerp(start, endValue, p);
                v.y += jumpPower * (float)Math.Sin(Math.PI * (p * numJumps % 1));
                target.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
                return p < 1;
            });
        }
    }
}

public enum LeanTweenType { linear, easeOutBack, easeOutBounce }

public class LTDescr
{
    internal LeanTweenType ease;
    internal float delay;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    internal float Ease(float x)
    {
        if (ease == LeanTweenType.easeOutBack) {
            x -= 1;
            return 1 + 2.70158f * x * x * x + 1.70158f * x * x;
        }
        if (ease != LeanTweenType.easeOutBounce)
            return x;
        float n = 7.5625f, d = 2.75f;
        if (x < 1 / d)
            return n * x * x;
        if (x < 2 / d)
            return n * (x -= 1.5f / d) * x + 0.75f;
        if (x < 2.5f / d)
            return n * (x -= 2.25f / d) * x + 0.9375f;
        return n * (x -= 2.625f / d) * x + 0.984375f;
    }
}

public class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var d = new LTDescr();
        float elapsed = 0;
        Vector3? from = null;
        Engine.Tick(() => {
            if (gameObject == null)
                return false;
            elapsed += Time.deltaTime;
            if (elapsed < d.delay)
                return true;
            from = from ?? gameObject.transform.localScale;
            float p = time > 0 ? Math.Min(1, (elapsed - d.delay) / time) : 1;
            gameObject.transform.localScale = from.Value + (to - from.Value) * d.Ease(p);
            return p < 1;
        });
        return d;
    }
}
