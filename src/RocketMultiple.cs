/*
 * A rocket variant that scores on release: it raises OnSuccess before OnTrigger, jumps to (5000,
 * 5000), and never reports a miss when unseen.
 */
using UnityEngine;

public class RocketMultiple : Rocket
{
    public RocketMultiple() { }

    public override void OnBecameInvisible() { }

    public override void Release()
    {
        isFinished = true;
        isCollided = true;

        if (OnSuccess != null)
            OnSuccess(this);

        base.Release();

        Vector3 pos = transform.position;
        pos.Set(5000f, 5000f, pos.z);
        transform.position = pos;
    }
}
