/*
 * Shows PlayerInfo.Instance.SHOWCOIN in a child Text formatted with "N0" group separators (e.g.
 * 1234567 becomes "1,234,567" under a comma-grouping culture). The value is first read one frame
 * after enabling, then again only when it changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Coin : MonoBehaviour
{
    private int prevCount = 0;
    private Text countText;

    void Awake()
    {
        countText = GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        StartCoroutine(EnableNextFrame());
    }

    private IEnumerator EnableNextFrame()
    {
        yield return null;

        prevCount = PlayerInfo.Instance.SHOWCOIN;
        countText.text = prevCount.ToString("N0");
    }

    private void LateUpdate()
    {
        // The cached count means the Text string is rebuilt only on change, not every frame.
        if(prevCount != PlayerInfo.Instance.SHOWCOIN)
        {
            prevCount = PlayerInfo.Instance.SHOWCOIN;
            countText.text = prevCount.ToString("N0");
        }
    }
}
