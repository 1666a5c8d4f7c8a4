// Stands in for DOTween (DG.Tweening): a tween moves a value from where it is to the target over the
// duration, on the stand-in's frame loop, then calls its OnComplete.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Tween(target.fillAmount, value => target.fillAmount = value, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Tween(target.position.x, value => target.position.x = value, endValue, duration);

        static Tweener Tween(float from, Action<float> set, float to, float duration)
        {
            Tweener tweener = new Tweener();
            new Coroutine(null, Run(from, set, to, duration, tweener));
            return tweener;
        }

        static IEnumerator Run(float from, Action<float> set, float to, float duration, Tweener tweener)
        {
            double start = Engine.time;
            while (Engine.time - start < duration)
            {
                set(from + (to - from) * (float)((Engine.time - start) / duration));
                yield return null;
            }
            set(to);
            tweener.onComplete?.Invoke();
        }
    }
}
