/*
 * Tracks hit points: SetHp fills both current and maximum, and HitMe subtracts damage clamped to
 * the range 0 to maximum. The first hit that reaches zero sets isDie and calls dieAction once;
 * every later hit returns early.
 */
using UnityEngine;
using DG.Tweening;

public class Health : MonoBehaviour {
    [field: SerializeField]
    public int maxHealthPoint { get; private set; }
    [field: SerializeField]
    public int nowHealthPoint { get; private set; }
    public System.Action dieAction;
    [HideInInspector]
    public bool isDie = false;

    private void OnEnable()
    {
    }

    public void SetHp(int maxHp)
    {
        nowHealthPoint = maxHealthPoint = maxHp;
    }
    public void HitMe(int damage)
    {
        if (isDie)
            return;

        // Example: 2 hp taking 5 damage clamps -3 up to 0; negative damage raises hp but never
        // past the maximum.
        nowHealthPoint = Mathf.Clamp(nowHealthPoint - damage, 0, maxHealthPoint);

        if (nowHealthPoint <= 0)
        {
            isDie = true;
            if (dieAction != null)
                dieAction();
            else
                Debug.Log("dieAction is NULL");
        }
    }


    System.Collections.Generic.List<SpriteSlicer2DSliceInfo> slicedSpriteInfoList = new System.Collections.Generic.List<SpriteSlicer2DSliceInfo>();
}
