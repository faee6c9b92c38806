/*
 * Builds seven stage slots at Awake, one for each EEnemy value 0 to 6, each with new StageSlotData
 * checked before it is handed to the slot. The "coming soon" entry is then moved to last sibling
 * so it follows every slot. Every enable refreshes all slots so they show current progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_StageGrid : MonoBehaviour
{
    [SerializeField] private GameObject stageSlotSrc;

    [SerializeField] private Transform commingsoon;

    private List<UI_StageSlot> stageList = new List<UI_StageSlot>();

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        for(int i = 0; i<7; i++)
        {
            StageSlotData data = new StageSlotData();
            data.enemyType = (EEnemy)i;
            data.Check();

            GameObject slotObject = Instantiate(stageSlotSrc, this.transform);
            UI_StageSlot stageSlot = slotObject.GetComponent<UI_StageSlot>();
            stageSlot.SetStageSlotData(data);

            stageList.Add(stageSlot);
        }

        commingsoon.SetAsLastSibling();
    }

    private void OnEnable()
    {
        RefreshSlotList();
    }

    public void RefreshSlotList()
    {
        foreach (UI_StageSlot slot in stageList)
        {
            slot.RefreshThisSlot();
        }
    }
}
