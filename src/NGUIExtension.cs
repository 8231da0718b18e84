using System.Collections;
using UnityEngine;

/// <summary>
/// Alpha fades run as a coroutine named DoFade on the widget, so StopCoroutine("DoFade") stops
/// them. An inactive widget, or a fade with no duration and no delay, gets the alpha at once.
/// </summary>
public static class NGUIExtension
{
    public static void FadeIn(UIWidget w, float duration, float delay)
    {
        FadeTo(w, 1f, duration, delay);
    }

    public static void FadeOut(UIWidget w, float duration, float delay)
    {
        FadeTo(w, 0f, duration, delay);
    }

    public static void FadeTo(UIWidget w, float alpha, float duration, float delay)
    {
        if (!w.gameObject.activeInHierarchy || (duration <= 0f && delay <= 0f))
        {
            w.alpha = alpha;
            return;
        }
        w.StartCoroutine(DoFade(w, alpha, duration, delay));
    }

    private static IEnumerator DoFade(UIWidget w, float alpha, float duration, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        float from = w.alpha;
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            w.alpha = Mathf.Lerp(from, alpha, t / duration);
            yield return null;
        }
        w.alpha = alpha;
    }
}
