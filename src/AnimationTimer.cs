using UnityEngine;

/// <summary>
/// Counts frame time once Update is called; complete when the delay and the duration have passed.
/// </summary>
public class AnimationTimer
{
    private float duration;
    private float delay;
    private float elapsed;

    public AnimationTimer(float duration, float delay)
    {
        this.duration = duration;
        this.delay = delay;
    }

    public void Update()
    {
        elapsed += Time.deltaTime;
    }

    public bool isComplete
    {
        get { return elapsed >= delay + duration; }
    }
}
