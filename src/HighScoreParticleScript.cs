/*
 * Plays this object's particle system, children included, on demand.
 */
using UnityEngine;

public class HighScoreParticleScript : MonoBehaviour
{
    public void TriggerParticles()
    {
        GetComponent<ParticleSystem>().Play(true);
    }
}
