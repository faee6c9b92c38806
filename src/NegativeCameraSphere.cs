using UnityEngine;

/// <summary>
/// Marks the range in which counter attacks happen; GameManager holds a reference to it.
/// </summary>
public class NegativeCameraSphere : MonoBehaviour
{
}
