/*
 * Destroys this object at start unless running as a macOS player.
 */
using System;
using UnityEngine;

public class DestroyObjectExceptOnMac : MonoBehaviour
{
    private void Start()
    {
        if (Application.platform != RuntimePlatform.OSXPlayer)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void Update()
    {
    }
}
