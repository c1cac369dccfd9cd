/*
 * Holds four optional particle systems, one per side of a pipe, and plays the one for a requested
 * side. An unassigned side is skipped, so a pipe needs no effect for sides that can never leak.
 */
using UnityEngine;

public class DynamitePipeParticles : MonoBehaviour
{
    [SerializeField] private ParticleSystem topParticles;
    [SerializeField] private ParticleSystem rightParticles;
    [SerializeField] private ParticleSystem bottomParticles;
    [SerializeField] private ParticleSystem leftParticles;

    public void PlayTopParticles()
    {
        if (topParticles != null)
        {
            topParticles.Play();
        }
    }

    public void PlayRightParticles()
    {
        if (rightParticles != null)
        {
            rightParticles.Play();
        }
    }

    public void PlayBottomParticles()
    {
        if (bottomParticles != null)
        {
            bottomParticles.Play();
        }
    }

    public void PlayLeftParticles()
    {
        if (leftParticles != null)
        {
            leftParticles.Play();
        }
    }
}
