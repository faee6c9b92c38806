/*
 * Plays a floating damage number each time the object is enabled, which suits reuse from a pool.
 * OnEnable resets the color and scale, pushes the text upward with a small random sideways drift,
 * shrinks it, fades it, and then turns the object off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DamageCanvas : MonoBehaviour
{
    [SerializeField] Rigidbody2D textRigid;
    [SerializeField] Text damageText;
    [SerializeField] Outline damageTextOutline;
    [SerializeField] Transform textTrans;

    public void SetText(int damage)
    {
        damageText.text = damage.ToString();
    }

    private void OnEnable()
    {
        damageText.color = Color.red;
        damageTextOutline.effectColor = Color.white;

        if (textRigid)
        {
            Vector2 addForceDir = Vector2.up;
            // The x drift is in [-0.5, 0.5] against y = 1; it is normalized and scaled to 2.5, so
            // every hit gets the same impulse size.
            addForceDir.x = Random.Range(-0.5f, 0.5f);
            textRigid.AddForce(addForceDir.normalized * 2.5f, ForceMode2D.Impulse);
        }

        textTrans.localPosition = Vector3.zero;
        textTrans.localScale = Vector3.one * 3f;

        // Scale goes from 3 to 1.5 over 0.5 s after 0.1 s. Both fades start at 0.8 s and end near
        // 1.2 s, when the outline tween disables the object.
        textTrans.DOScale(1.5f, 0.5f).SetDelay(0.1f);
        damageText.DOColor(new Color(1f, 0f, 0f, 0f), 0.4f).SetDelay(0.8f);
        damageTextOutline.DOColor(new Color(1f, 1f, 1f, 0f), 0.4f).SetDelay(0.8f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    private void OnDisable()
    {
        // Stops the color tweens if the object is turned off early, so a leftover OnComplete
        // cannot disable a reused instance.
        damageTextOutline.DOKill();
        damageText.DOKill();
    }
}
