/*
 * A red UI marker that slides horizontally at a fixed rate, fading in when enabled and fading out
 * and destroying itself after Stop. Its speed follows real time and the BGM audio source pitch, so
 * it keeps pace with the music rather than with Time.timeScale. JustDisappear hides it at once but
 * leaves it alive and moving.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BeatBar : MonoBehaviour
{
    /// <summary>
    /// Hides Component.transform with a field cached in Awake.
    /// </summary>
    [HideInInspector] public new Transform transform;
    [HideInInspector] public RectTransform rectTransform;

    public float movePerSec;

    public bool isMoveRight;

    [SerializeField] private Image myImage;
    private bool isMove = true;

    void Awake()
    {
        transform = GetComponent<Transform>();
        rectTransform = transform as RectTransform;

        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
    }

    void OnEnable()
    {
        // Alpha is reset to 0 first so every enable starts transparent and fades to opaque over
        // 0.15 s.
        myImage.color = new Color(1, 0.086f, 0.086f, 0);
        myImage.DOColor(new Color(1, 0.086f, 0.086f), 0.15f);
        isMove = true;
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }
        Vector3 move = Vector3.zero;

        {
            if (!isMoveRight)
                move.x = -movePerSec;
            else
                move.x = movePerSec;
        }

        move *= Time.unscaledDeltaTime;
        // Example: movePerSec 400, a 0.02 s frame and pitch 1 move it 8 units; pitch 1.5 makes
        // that 12.
        move *= BGMManager.Instance.AUDIOSOURCE.pitch;
        rectTransform.anchoredPosition3D += move;
    }

    public void Stop()
    {
        isMove = false;
        // Waits 0.15 s, fades over 0.30 s, then destroys the object, about 0.45 s after Stop.
        myImage.DOColor(new Color(1, 0.086f, 0.086f, 0), 0.30f).SetDelay(0.15f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void JustDisappear()
    {
        if (myImage.color.a <= 0)
            return;

        // Stops the fade-in, which would otherwise show the marker again.
        myImage.DOKill();
        myImage.color = new Color(1, 0.086f, 0.086f, 0);
    }
}
