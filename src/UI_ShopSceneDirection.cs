/*
 * Plays the shop scene's entrance each time it is enabled and hides the loading overlay. Two masks
 * grow from 1108×350 to 1108×1084 over 1.2 s, the logo and back panel drop from y 250 to 0 after
 * 0.1 s and 0.2 s, and a black overlay fades from opaque to clear over 1 s after 0.3 s.
 * PlayerClick fires the player's "Attack" trigger when an Animator is assigned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_ShopSceneDirection : MonoBehaviour
{
    [SerializeField] private RectTransform storeLogoTrans;
    [SerializeField] private RectTransform storeBackTrans;
    [SerializeField] private RectTransform rectMaskTrans;
    [SerializeField] private RectTransform rectMaskDeckTrans;
    [SerializeField] private Image blackImg;
    [SerializeField] private Animator playerAnim;

    private void OnEnable()
    {
        rectMaskTrans.sizeDelta = new Vector2(1108, 350);
        rectMaskDeckTrans.sizeDelta = new Vector2(1108, 350);
        rectMaskTrans.DOSizeDelta(new Vector2(1108, 1084), 1.2f).SetEase(Ease.OutQuint);
        rectMaskDeckTrans.DOSizeDelta(new Vector2(1108, 1084), 1.2f).SetEase(Ease.OutQuint);

        storeLogoTrans.anchoredPosition = new Vector2(0, 250);
        storeBackTrans.anchoredPosition = new Vector2(0, 250);
        storeLogoTrans.DOAnchorPosY(0, 0.7f).SetEase(Ease.OutBounce).SetDelay(0.1f);
        storeBackTrans.DOAnchorPosY(0, 0.7f).SetEase(Ease.OutBounce).SetDelay(0.2f);

        // Activated and made opaque first so the fade starts from black on every visit; it is
        // deactivated once fully clear.
        blackImg.gameObject.SetActive(true);
        blackImg.color = new Color(0, 0, 0, 1);
        blackImg.DOColor(new Color(0, 0, 0, 0), 1f).SetDelay(0.3f).OnComplete(()=> {
            blackImg.gameObject.SetActive(false);
        });
        FrontUI.Instance.LoadingOff();
    }

    public void PlayerClick()
    {
        if (playerAnim != null)
        {
            playerAnim.SetTrigger("Attack");
        }
    }
}
