/*
 * Plays one of three slime attack sounds at random; integer Random.Range(0, 3) yields 0, 1 or 2,
 * so every case can be reached.
 */
using UnityEngine;

public class SlimeEvent : MonoBehaviour
{
    private void AttackSound()
    {
        switch (Random.Range(0, 3))
        {
            case 0:
                AudioManager.Instance.PlaySFX("slime_attack_01");
                break;
            case 1:
                AudioManager.Instance.PlaySFX("slime_attack_02");
                break;
            case 2:
                AudioManager.Instance.PlaySFX("slime_attack_03");
                break;
        }
    }
}
