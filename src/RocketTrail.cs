/*
 * A pooled particle trail tied to one Rocket. Boot restarts its particles and an AnimationTimer,
 * and while the trail is active it moves along -transform.right at 2.8 units per second, as
 * Rocket.Move does. Emission stops once the timer completes or the rocket has collided. The object
 * returns to ResourcePool only after every particle has died, so the trail fades out.
 */
using UnityEngine;

public class RocketTrail : MonoBehaviour
{
    private bool isActive;
    private bool isComplete;
    private Rocket rFollow;

    private ParticleSystem particle;
    private ParticleSystem[] particles;

    private AnimationTimer timer;

    private void Awake()
    {
        particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        // The first system found is treated as the root; Stop(true) and Play(true) also cover its
        // child systems.
        particle = particles[0];

        particle.Stop(true);
        particle.Clear();
    }

    private void Start()
    {

    }

    public void Boot(Rocket rLook)
    {
        rFollow = rLook;
        isActive = true;
        isComplete = false;

        transform.localScale = Vector3.one;

        particle.Clear();
        particle.Play(true);

        timer = new AnimationTimer(0.03f, 0f);
    }

    public void Hide()
    {
        isActive = false;
        isComplete = true;

        particle.Stop(true);
    }

    private void FixedUpdate()
    {
        if (isActive)
        {
            float moveSpeed = 2800f;
            transform.position += transform.right * -1f * moveSpeed * (Time.deltaTime * .001f);
        }

        if (!isComplete && rFollow != null && rFollow.isCollided)
        {
            isActive = false;
            isComplete = true;

            particle.Stop(true);
        }

    }

    private void Update()
    {
        if (timer != null)
        {
            timer.Update();

            if (timer.isComplete && !isComplete)
            {
                Hide();
            }
        }

        if (isComplete)
        {
            int particlesAlive = 0;
            foreach (ParticleSystem p in particles)
            {
                particlesAlive += p.particleCount;
            }

            if (particlesAlive == 0)
            {
                ResourcePool.ReturnManually(gameObject);
            }
        }
    }
}
