using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class UI_TraningRedzone : MonoBehaviour
{
    public static UI_TraningRedzone Instance = null;

    [SerializeField]
    Image leftImage = null;
    [SerializeField]
    Image rightImage = null;
    [SerializeField]
    Image bottomImage = null;

    void Awake()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }

    public void ShowLeft()
    {
        Blink(leftImage);
    }

    public void ShowRight()
    {
        Blink(rightImage);
    }

    public void ShowBottom()
    {
        Blink(bottomImage);
    }

    void OnEnable()
    {
        Instance = this;
        leftImage.gameObject.SetActive(false);
        rightImage.gameObject.SetActive(false);
        bottomImage.gameObject.SetActive(false);
    }

    IEnumerator EnableNextFrame()
    {
        yield return null;
    }

    /// <summary>
    /// Four chained tweens of realInterval each: up to strong, down to faint, back to strong, out
    /// to clear, then hidden.
    /// </summary>
    void Blink(Image img)
    {
        img.gameObject.SetActive(true);
        // A blink still running on this side is stopped, so it cannot hide the new one.
        img.DOKill();
        var strong = new Color(1, 0, 0, 0.235f);
        var faint = new Color(1, 0, 0, 0.117f);
        var clear = new Color(1, 0, 0, 0);
        // Start transparent so each blink fades in, whatever colour an earlier one left.
        img.color = clear;
        // songBeatInterval 2 gives 1 / 2 / 4 = 0.125 s per tween, 0.5 s per blink.
        float realInterval = 1 / BeatBarManager.Instance.songBeatInterval / 4;
        img.DOColor(strong, realInterval).OnComplete(() => {
            img.DOColor(faint, realInterval).OnComplete(() => {
                img.DOColor(strong, realInterval).OnComplete(() => {
                    img.DOColor(clear, realInterval).OnComplete(() => {
                        img.gameObject.SetActive(false);
                    });
                });
            });
        });
    }
}
