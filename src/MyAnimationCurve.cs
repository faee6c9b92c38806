using UnityEngine;

/// <summary>
/// Holds the easing curves that UI animations evaluate; the scene sets outQuad to 2t - t².
/// </summary>
public class MyAnimationCurve : MonoBehaviour
{
    public static MyAnimationCurve Instance;

    public AnimationCurve outQuad;

    private void Awake()
    {
        Instance = this;
    }
}
