using UnityEngine;

/// <summary>
/// A pooled explosion that goes back to the pool once its particles have died.
/// </summary>
public class ClusterExplosion : MonoBehaviour
{
    private bool isRunning;

    public void Run(int size)
    {
        transform.localScale = Vector3.one * (1f + size * 0.5f);
        GetComponent<ParticleSystem>().Play(true);
        isRunning = true;
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }

        int particlesAlive = 0;
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
        {
            particlesAlive += p.particleCount;
        }

        if (particlesAlive == 0)
        {
            isRunning = false;
            ResourcePool.ReturnManually(gameObject);
        }
    }
}
