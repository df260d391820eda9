// Stand-in for DOTween's shortcut extensions (Demigiant): DOMove, DOScale, DOFade, ... on engine objects, and DOKill/DOPause by target.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration, bool snap = false)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration, () => from = get(), k =>
            {
                float v = from + (end - from) * k;
                set(snap ? (float)Math.Round(v) : v);
            }));
        }

        private static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snap = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = get(), k =>
            {
                Vector3 v = from + (end - from) * k;
                set(snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
            }));
        }

        private static Tweener Axis(Transform t, bool local, int axis, float end, float duration, bool snap)
        {
            return Float(t, () => (local ? t.localPosition : t.position)[axis], v =>
            {
                Vector3 p = local ? t.localPosition : t.position;
                p[axis] = v;
                if (local) t.localPosition = p;
                else t.position = p;
            }, end, duration, snap);
        }

        private static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            Quaternion q0 = Quaternion.identity;
            Vector3 e0 = Vector3.zero, e1 = end;
            return DOTween.Add(new Tweener(t, duration, () =>
            {
                q0 = local ? t.localRotation : t.rotation;
                e0 = q0.eulerAngles;
                e1 = end;
                if (mode == RotateMode.Fast)
                {
                    // Shortest way round on each axis.
                    for (int i = 0; i < 3; i++)
                    {
                        float d = (end[i] - e0[i]) % 360f;
                        if (d > 180f) d -= 360f;
                        else if (d < -180f) d += 360f;
                        e1[i] = e0[i] + d;
                    }
                }
            }, k =>
            {
                // Modes other than Fast and LocalAxisAdd interpolate the Euler angles from the
                // current ones straight to endValue, taken as absolute angles. This means
                // WorldAxisAdd sets the rotation here, unlike DOTween, which turns the target by
                // endValue around the world axes.
                Quaternion q = mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(end * k) : Quaternion.Euler(e0 + (e1 - e0) * k);
                if (local) t.localRotation = q;
                else t.rotation = q;
            }));
        }

        // Transform
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 0, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 1, endValue, duration, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 2, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, true, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, true, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, true, 2, endValue, duration, snapping);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 0, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 1, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 2, endValue, duration);
        }

        private static Tweener ScaleAxis(Transform t, int axis, float end, float duration)
        {
            return Float(t, () => t.localScale[axis], v =>
            {
                Vector3 s = t.localScale;
                s[axis] = v;
                t.localScale = s;
            }, end, duration);
        }

        // UI and materials
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this TextMeshPro target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return Float(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }

        /// <summary>Types the new text over the old one, character by character.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string from = "";
            endValue = endValue ?? "";
            return DOTween.Add(new Tweener(target, duration, () => from = target.text ?? "", k =>
            {
                // The cut is made purely by character count, so rich-text tags in endValue are
                // typed out one character at a time and can be split. DOTween's DOText keeps such
                // tags whole by default, and it also takes rich-text and scramble arguments that
                // this stub lacks.
                int n = Math.Max(0, Math.Min(endValue.Length, (int)Math.Round(endValue.Length * k)));
                target.text = endValue.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            }));
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Add(new Tweener(target, duration, () => from = target.color, k => target.color = new Color(
                from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k)));
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        // Control by target
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.ForTarget(target, t => t.Kill(complete));
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.playing = false);
        }
    }
}
