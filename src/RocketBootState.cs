using UnityEngine;

/// <summary>
/// Waits for the level to initialize the rocket and for its delay, then carries it round its path
/// until it is released; a released rocket flies straight until it is finished.
/// </summary>
public class RocketBootState : StateMachine.State
{
    private Rocket rocket;
    private float waited;
    private float progress;

    public RocketBootState(Rocket rocket)
    {
        this.rocket = rocket;
    }

    public override void FixedUpdate()
    {
        if (!rocket.isInitialized)
        {
            return;
        }

        if (waited < rocket.delay)
        {
            waited += Time.fixedDeltaTime;
            return;
        }

        if (!rocket.isReleased)
        {
            rocket.isInteractionEnabled = true;
            progress += Time.fixedDeltaTime / rocket.moveTime;
            if (progress > 1f)
            {
                progress = 0f;
            }
            rocket.AnimateOnSpline(progress);
        }
        else if (!rocket.isFinished)
        {
            rocket.Move();
        }
    }
}
