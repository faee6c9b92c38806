using UnityEngine;
using DG.Tweening;

/// <summary>
/// UI HealthSquare에 붙어있는 스크립트
/// </summary>
public class HeartGrid : MonoBehaviour {
    public GameObject[] heartObjs;
    public GameObject[] heartBlankObjs;

    /// <summary>
    /// 최대 체력만큼 heart를 활성화 되는 함수
    /// playerController.Hit()함수에서 데미지 타입이 나왔을때 실행시키는 함수
    /// </summary>
    public void SetHp(int count)
    {
        // heartBlankObjs is indexed alongside heartObjs, so it must be at least as long.
        for (int i = 0; i < heartObjs.Length; i++)
        {
            GameObject heartObj = heartObjs[i];
            GameObject blankObj = heartBlankObjs[i];
            
            // Slots below count become hearts and the rest become blanks. For example, count 2
            // with 5 slots gives hearts at 0–1 and shrinks 2–4 into blanks.
            if (i < count)
            {
                // heart오브젝트가 비활성화 상태라면 활성화시킨다
                if(heartObj.activeSelf == false)
                {
                    heartObj.SetActive(true);
                    heartObj.transform.localScale = Vector3.zero;
                    // SetUpdate(true) runs the tween on unscaled time, so it still plays while the
                    // game is paused.
                    heartObj.transform.DOScale(1, 0.35f).SetUpdate(true).SetEase(Ease.OutBack);
                }
                else
                {
                    // A heart still shrinking from a lower count stops, and grows back whole.
                    heartObj.transform.DOKill();
                    heartObj.transform.DOScale(1, 0.35f).SetUpdate(true).SetEase(Ease.OutBack);
                }
                blankObj.SetActive(false);
            }
            else
            {
                // heart오브젝트가 활성화 상태라면 비활성화시킨다
                if (heartObj.activeSelf == true)
                {
                    // The blank replaces the heart only when the shrink ends. A heart that is
                    // already inactive is left as it is.
                    heartObj.transform.DOScale(0, 0.35f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        ShowBlank(heartObj, blankObj);
                    });
                }
            }
        }
    }
    void ShowBlank(GameObject heartObj, GameObject blankObj)
    {
        heartObj.SetActive(false);
        blankObj.SetActive(true);
    }
}
