/*
 * Builds a row of arrow icons under this transform, one for each attack direction in a pattern,
 * and destroys them all when the pattern is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartternArrowGrid : MonoBehaviour
{
    [SerializeField] GameObject arrowPrefabs;
    [SerializeField] GameObject arrowMidPrefabs;
    List<GameObject> arrowList = new List<GameObject>();

    public void AddArrowLeft(EAttackRange attackRange)
    {
        // Middle attacks use their own prefab; left and right share the standard arrow.
        GameObject originPrefabs = null;
        if (attackRange == EAttackRange.ATTACK_MIDDLE)
        {
            originPrefabs = arrowMidPrefabs;
        }
        else
        {
            originPrefabs = arrowPrefabs;
        }

        GameObject arrow = Instantiate(originPrefabs, transform);

        Transform arrowTrans = arrow.transform;

        switch (attackRange)
        {
            case EAttackRange.ATTACK_LEFT:
                break;
            case EAttackRange.ATTACK_MIDDLE:
                break;
            case EAttackRange.ATTACK_RIGHT:
                // Right arrows are the standard prefab turned 180° around z, so they point the
                // other way; left keeps the prefab's own rotation.
                arrowTrans.localRotation = Quaternion.Euler(0, 0, 180);
                break;
        }

        arrowList.Add(arrow);
    }

    public void AllDestroyArrow()
    {
        for (int i = 0; i < arrowList.Count; i++)
        {
            // Unity's null check skips arrows that something else already destroyed.
            if (arrowList[i])
            {
                Destroy(arrowList[i]);
            }
        }
        arrowList.Clear();
    }
}
