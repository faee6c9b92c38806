/*
 * Shows hit points as "now/max" text and as an image fill ratio.
 */
using UnityEngine;
using UnityEngine.UI;
public class HPCanvas : MonoBehaviour
{
    [SerializeField]
    Image topImage;
    [SerializeField]
    Text hpText;

    public void SetHp(int nowHp, int maxHp)
    {
        if (hpText)
        {
            hpText.text = string.Format("{0}/{1}", nowHp, maxHp);
        }

        if (topImage)
        {
            // Float division: 30 of 120 gives 0.25. A maxHp of 0 yields infinity or NaN instead of
            // throwing.
            topImage.fillAmount = (float)nowHp / maxHp;
        }
    }
}
