/*
 * Lets the player drag a weapon slot's image. Pointer down hides this image and shows
 * UI_ShopGrid's shared drag image, dragging moves that image, and pointer up asks the grid to
 * equip before restoring both images. A single pointer, held in pointerId, owns each drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 장전 무기 UI에 해당하여 장착할 무기를 위한
/// </summary>

public class UI_WeaponDragDrop : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    Canvas rootCanvas;
    UI_ShopWeaponSlot myWeaponSlot;

    [SerializeField] Image myImage;
    RectTransform rect;
    Vector3 mouseGap;

    /// <summary>
    /// -99 means no drag is active; other pointers are ignored until Reset sets it back.
    /// </summary>
    private int pointerId = -99;

    void Awake()
    {
        myWeaponSlot = GetComponentInParent<UI_ShopWeaponSlot>();
        rootCanvas = GetComponentInParent<Canvas>();

        myImage = GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
            return;

        Debug.Log("!");

        pointerId = eventData.pointerId;   // 클릭 순서대로 1, 2, 3 식으로 순서 바뀜

        // 피벗 문제 해결
        UI_ShopGrid.Instance.SetDragWeaponImage(myWeaponSlot);
        UI_ShopGrid.Instance.WeaponDragSlotSetWorldPos(transform.position);

        // 드래그 이미지 온
        UI_ShopGrid.Instance.WeaponDragSlotOn();

        // 원본 이미지 끔
        myImage.enabled = false;

        // The offset is added back in OnDrag so the image stays where it was grabbed instead of
        // jumping to the pointer.
        mouseGap = transform.position - Camera.main.ScreenToWorldPoint(eventData.position);

        rect = rootCanvas.transform as RectTransform;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (pointerId != eventData.pointerId)
            return;

        // 위치
        Vector3 viewPos = Camera.main.ScreenToViewportPoint(eventData.position);
        // Viewport (0 to 1) is scaled by the root canvas size, e.g. (0.5, 0.25) on 1920x1080 gives
        // (960, 270).
        Vector3 finalPos = new Vector3(rect.sizeDelta.x * viewPos.x, rect.sizeDelta.y * viewPos.y, 0);

        UI_ShopGrid.Instance.WeaponDragSlotSetPos(finalPos);
        UI_ShopGrid.Instance.dragImageTrans.position += mouseGap;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pointerId != eventData.pointerId)
            return;

        UI_ShopGrid.Instance.DragWeaponEquipRequest();
        Reset();
    }

    void Reset()
    {
        pointerId = -99;

        // 원본 이미지 켬
        myImage.enabled = true;

        // 드래그 이미지 끔
        UI_ShopGrid.Instance.WeaponDragSlotOff();
    }
}
