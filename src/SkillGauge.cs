/*
 * Drives a skill icon and a cooldown overlay image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGauge : MonoBehaviour
{
    [SerializeField] Image skillIcon;
    [SerializeField] Image skillGaugeTopImage;

    public void SetFillAmount(float amount)
    {
        // The overlay shows what remains: 0.25 gives a fill of 0.75, and 1 empties it.
        skillGaugeTopImage.fillAmount = 1 - amount;
    }

    public void SetSprite(Sprite icon)
    {
        skillIcon.sprite = icon;
    }
}
