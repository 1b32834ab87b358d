/*
 * Steps the particles by unscaled frame time, so they still animate while timeScale is zero.
 */
using UnityEngine;

public class RealTimeParticleSystem : MonoBehaviour
{
    public ParticleSystem particles;

    private void Start()
    {
        particles.Play();
    }

    private void Update()
    {
        particles.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
