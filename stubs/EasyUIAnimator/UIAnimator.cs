// Stand-in for the EasyUIAnimator package (not the package): an animation runs over the frames
// after Play, in unscaled time.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EasyUIAnimator
{
    public class UIAnimation
    {
        readonly float duration;
        readonly Func<bool> alive;
        readonly Action<float> apply;

        internal UIAnimation(float duration, Func<bool> alive, Action<float> apply)
        {
            this.duration = duration;
            this.alive = alive;
            this.apply = apply;
        }

        public void Play()
        {
            float elapsed = 0f;
            apply(0f);
            Engine.tasks.Add(() =>
            {
                if (!alive())
                    return false;
                elapsed += Time.unscaledDeltaTime;
                apply(Mathf.Clamp01(elapsed / duration));
                return elapsed < duration;
            });
        }
    }

    public static class UIAnimator
    {
        public static Vector2 GetCenter(RectTransform rect)
        {
            return rect.position;
        }

        public static UIAnimation Move(RectTransform rect, Vector2 origin, Vector2 target, float duration)
        {
            return new UIAnimation(duration, () => rect, t => rect.position = Vector3.Lerp(origin, target, t));
        }

        public static UIAnimation FadeOut(Graphic graphic, float duration)
        {
            Color start = graphic.color;
            return new UIAnimation(duration, () => graphic, t => graphic.color = new Color(start.r, start.g, start.b, start.a * (1f - t)));
        }
    }
}
