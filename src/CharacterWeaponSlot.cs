/*
 * Shows one weapon model under this object: either the player's selected weapon or the weapon
 * currently picked in the shop grid, painted black when the player does not own it. Both public
 * refresh methods destroy the previous copy before spawning, so at most one spawned weapon lives
 * in the slot at a time. Enabling the object refreshes it with the player's weapon. Awake
 * registers the static Instance and caches the Transform, and OnDestroy clears Instance.
 */
using UnityEngine;

public class CharacterWeaponSlot : MonoBehaviour {
    public static CharacterWeaponSlot           Instance;

    private GameObject                          spawnWeaponObj = null;      // 무기 보여주는 오브젝트
    [HideInInspector]
    public Transform                            transform;

    private void Awake()
    {
        Instance = this;
        this.transform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        RefreshWeapon();
    }
    private void OnDestroy()
    {
        Instance = null;
    }

    public void RefreshWeapon()
    {
        if(spawnWeaponObj != null)
        {
            Destroy(spawnWeaponObj);
            spawnWeaponObj = null;
        }
        SpawnWeapon();
    }
    /// <summary>
    /// 플레이어가 산 목록 보기화면에서 상점에서 무기 미리보는 함수
    /// </summary>
    public void RefreshShopPreviewWeapon()
    {
        if (spawnWeaponObj != null)
        {
            Destroy(spawnWeaponObj);
            spawnWeaponObj = null;
        }
        SpawnWeapon(false);
    }

    /// <summary>
    /// 외모설정창에서 swipe를 하고있을때 무기 생성해주는 함수
    /// </summary>
    private void SpawnWeapon(bool isPlayer = true)
    {
        GameObject weaponSrc;
        EWeapon weaponType;

        if (isPlayer)
        {
            weaponType = PlayerInfo.Instance.myData.selectedWeapon;
        }
        else
        {
            // The preview path reads whatever type the shop grid has selected right now, not the
            // player's equipped weapon.
            weaponType = UI_ShopGrid.Instance.selectWeaponType;
        }
        weaponSrc = GetWeaponSrc(weaponType);

        if (weaponSrc != null)
        {
            // The copy is parented to this slot and its local position, rotation and scale are
            // reset, so it sits exactly on the slot whatever offset the prefab was saved with.
            spawnWeaponObj = Instantiate(weaponSrc, transform);
            spawnWeaponObj.transform.localPosition = Vector3.zero;
            spawnWeaponObj.transform.localRotation = Quaternion.identity;
            spawnWeaponObj.transform.localScale = Vector3.one;

            // 소유하지 않은 무기는 검은색 스킨
            if (!PlayerInfo.Instance.IsHaveWeapon(weaponType))
            {
                SpriteRenderer[] weaponRenderers = spawnWeaponObj.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sprite in weaponRenderers)
                    sprite.color = Color.black;
            }
        }

    }

    private GameObject GetWeaponSrc(EWeapon weaponType)
    {
        // With no data for the type, null comes back and SpawnWeapon spawns nothing, leaving
        // spawnWeaponObj null.
        WeaponData weaponData = PlayerInfo.Instance.GetWeaponData(weaponType);
        if (weaponData != null)
            return weaponData.weaponPrefabsSrc;
        else
            return null;
    }
}
