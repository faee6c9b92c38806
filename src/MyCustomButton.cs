/*
 * Acts as a press-only rhythm button. The first pointer down captures its pointer id and asks the
 * beat bar whether the press landed on the beat. On a hit it runs onPress and adds to the combo;
 * on a failure it shows a miss message. Other pointers are ignored until the same pointer is
 * released.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyCustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] Image myButtonImage;
    [SerializeField] Sprite normalButtonSprite;
    [SerializeField] Sprite pressButtonSprite;
    /// <summary>
    /// -99 marks "no pointer holding the button"; any other value is the pointer id that pressed
    /// it.
    /// </summary>
    int pointerId = -99;
    public UnityEvent onPress;

    public Color normalColor = new Color(1f,1f,1f,1);
    public Color pressColor = new Color(0.3f, 0.3f, 0.3f, 0.6f);

    private void Awake()
    {
        if (myButtonImage == null)
        {
        }
    }

    private void OnEnable()
    {
        // Clears a capture left from before the object was disabled, so the button cannot stay
        // locked.
        Reset();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
        {
            return;
        }
        pointerId = eventData.pointerId;
        OnPress();
        if (myButtonImage)
        {
            myButtonImage.color = pressColor;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only the pointer that pressed can release; other fingers lifting do nothing.
        if (pointerId != eventData.pointerId)
        {
            return;
        }
        Reset();
        if (myButtonImage)
        {
            myButtonImage.color = normalColor;
        }
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    private void Reset()
    {
        pointerId = -99;
    }

    public void OnPress()
    {
        BeatResult beatResult = BeatBarManager.Instance.TryBeatButtonClick();

        switch (beatResult)
        {
            case BeatResult.None:
                break;
            case BeatResult.Failed:
                if (UIGameManager.Instance)
                {
                    UIGameManager.Instance.AddMessage("Miss~");
                }
                break;
            default:
                break;
        }

        // None and Failed do not count, so only a successful beat result fires onPress and raises
        // the combo.
        if(beatResult != BeatResult.Failed && beatResult != BeatResult.None && onPress != null)
        {
            onPress.Invoke();
            if (GameManager.Instance)
            {
                GameManager.Instance.AddCombo();
            }
        }
    }
}
