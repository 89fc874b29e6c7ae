// Stand-in for Unity's UI package (UnityEngine.UI): Image, whose alpha CrossFadeAlpha moves, and
// Text. Leaves out canvases, layout, drawing and every member the scripts don't use.
using System.Collections;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        /// <summary>
        /// The alpha the image is drawn with.
        /// </summary>
        public float alpha = 1;
        Coroutine fade;

        /// <summary>
        /// Moves the alpha to the target over the duration, in unscaled time when asked.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null)
                StopCoroutine(fade);
            fade = StartCoroutine(Fade(alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(float target, float duration, bool ignoreTimeScale)
        {
            float start = alpha;
            for (float t = 0; t < duration; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                alpha = Mathf.Lerp(start, target, t / duration);
                yield return null;
            }
            alpha = target;
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
