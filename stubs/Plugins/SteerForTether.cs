// Replacement for UnitySteer's SteerForTether: the butterfly only looks the component up.
using UnityEngine;

public class SteerForTether : MonoBehaviour
{
}
