/*
 * A press button that fires onPress on pointer down instead of on click and listens to a single
 * pointer at a time. The first pointer's id is stored; further presses are ignored until that same
 * pointer is released, and releases from other pointers are ignored too. Reset runs on enable so a
 * button disabled while held does not stay locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MyCustomJustButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Image myButtonImage;

    [SerializeField] private Sprite normalButtonSprite;
    [SerializeField] private Sprite pressButtonSprite;

    public UnityEvent onPress;

    /// <summary>
    /// -99 means no pointer is holding the button; any other value is the id of the pointer that
    /// pressed it.
    /// </summary>
    int pointerId = -99;

    void Awake()
    {
        if (myButtonImage == null)
        {
            myButtonImage = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        Reset();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
            return;

        pointerId = eventData.pointerId;

        OnPress();
        // Darkens the button while held; Reset restores white at the same 0.3 alpha.
        myButtonImage.color = new Color(0.3f, 0.3f, 0.3f, 0.3f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pointerId != eventData.pointerId)
            return;

        Reset();
    }

    void Reset()
    {
        pointerId = -99;
        if (myButtonImage)
            myButtonImage.color = new Color(1, 1, 1, 0.3f);
    }

    public void OnPress()
    {
        if (onPress != null)
        {
            onPress.Invoke();
        }
    }
}
