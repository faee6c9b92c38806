/*
 * Pops a gold pickup visual each time it is enabled: an optional upward impulse with random
 * sideways drift, a scale-up, an endless spin and a delayed fade that deactivates the object when
 * done. The position, scale and colour are reset on every enable, so reactivating the object
 * replays the whole effect from the same start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GoldCanvas : MonoBehaviour
{
    [SerializeField] private Rigidbody2D myRigid;
    [SerializeField] private Transform goldTrans;
    [SerializeField] private Image goldImage;
    
    private void OnEnable() {
        if(myRigid) {
            Vector2 randomDir = Vector2.up;
            randomDir.x = Random.Range(-0.5f, 0.5f);
            // x lies in [-0.5, 0.5] with y = 1; normalizing keeps the impulse strength at 2.5
            // whatever the drift.
            myRigid.AddForce(randomDir.normalized * 2.5f, ForceMode2D.Impulse);
        }

        goldTrans.localPosition = Vector3.zero;
        goldTrans.localScale = Vector3.one;
        goldTrans.DOScale(1.5f, 0.5f);
        goldTrans.DORotate(new Vector3(0, 720, 0), 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart);

        goldImage.color = Color.white;
        // The fade starts 0.8 s in and lasts 0.4 s, so the object turns itself off about 1.2 s
        // after enabling.
        goldImage.DOColor(new Color(1, 1, 1, 0), 0.4f).SetDelay(0.8f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    private void OnDisable() {
        goldTrans.DOKill();
    }
}
