/*
 * Fades the profile image to white and, via a coroutine polling Animator layer 0, deactivates this
 * object once the current state plays through; Awake caches the Animator the other methods use.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProfileChainDir : MonoBehaviour {

    [SerializeField]
    private Image myProfileImage;
    private Animator anim;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    private IEnumerator AnimCheck() {
        yield return null;
        do
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            // A normalizedTime of 1 marks one full pass of the current state, so this also ends on
            // looping states.
            if (info.normalizedTime >= 1) break;
            yield return null;
        }
        while (true);
        this.gameObject.SetActive(false);
    }


    public void DoIt() {
        myProfileImage.DOColor(Color.white, 0.3f);
        StartCoroutine(AnimCheck());
    }

    public void ShowChain() {
        anim.SetBool("Do", true);
    }

}
