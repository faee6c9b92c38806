/*
 * Sets the text of a single message label.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Message : MonoBehaviour
{
    [SerializeField]
    Text myText;

    private void Awake()
    {
        if (myText == null)
        {
            // Falls back to the first Text on this object or its children when none is assigned in
            // the inspector.
            myText = GetComponentInChildren<Text>();
        }
    }

    public void SetText(string message)
    {
        myText.text = message;
    }

}
