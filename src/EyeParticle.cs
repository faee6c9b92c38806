/*
 * Starts the assigned particle system one frame after ExplosionPlay is called, and plays eye laser
 * sound effects through the audio manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EyeParticle : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem ps = null;

    public void ExplosionPlay()
    {
        StartCoroutine(NextFrame());
    }

    IEnumerator NextFrame()
    {
        // Yielding null defers ps.Play to the next frame.
        yield return null;
        ps.Play();
    }

    private void LaserCharge()
    {
        AudioManager.Instance.PlaySFX("enemy_eye_laser");
    }

    private void LaserShoot()
    {
        AudioManager.Instance.PlaySFX("enemy_eye_explo");
    }
}
