using UnityEngine;

/// <summary>
/// Marks a fruit, so FruitKillVolume destroys it.
/// </summary>
public class Fruit : MonoBehaviour
{
}
