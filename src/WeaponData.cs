/*
 * Holds serializable per-weapon settings that are edited in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    public EWeapon weaponType;

    public EWeaponClass weaponClass;

    /// <summary>
    /// The defaults here and for inappPrice apply only to new instances; values saved by Unity
    /// replace them.
    /// </summary>
    public float criticalPercent=20f;
    /// <summary>
    /// 무기 프리팹
    /// </summary>
    public GameObject weaponPrefabsSrc;
    /// <summary>
    /// 무기 스프라이트
    /// </summary>
    public Sprite weaponSprite;

    /// <summary>
    /// 무기 이름
    /// </summary>
    public string weaponName;
    /// <summary>
    /// 무기 설명
    /// </summary>
    public string content;

    /// <summary>
    /// 공격력
    /// </summary>
    public int damage;

    /// <summary>
    /// 인앱 결제
    /// </summary>
    public bool isInappItem;
    /// <summary>
    /// 인앱 가격
    /// </summary>
    public float inappPrice = 1.99f;
}
