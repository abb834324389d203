/*
 * Grows the child "ScaleMesh" from zero to initalScale over the first second. Callers can then
 * enlarge it further, up to unit scale.
 */
using UnityEngine;

public class ScaleSpawnObject : MonoBehaviour
{
    private float timeSinceSpawn;

    private Transform meshScaleNode;

    private float timeForInitialScale = 1f;

    public float initalScale = 0.1f;

    private void Start()
    {
        meshScaleNode = base.transform.FindChild("ScaleMesh");
        meshScaleNode.localScale = Vector3.zero;
    }

    private void Update()
    {
        timeSinceSpawn += Time.deltaTime;
        // After one second, Update stops setting the scale, so Grow's changes last. Halfway
        // through, at 0.5 s, the scale is 0.05.
        if (timeSinceSpawn <= timeForInitialScale)
        {
            Vector3 localScale = Vector3.Lerp(Vector3.zero, Vector3.one * initalScale, timeSinceSpawn / timeForInitialScale);
            meshScaleNode.localScale = localScale;
        }
    }

    public void Grow()
    {
        // Each call adds 0.2 per second of frame time. Min caps each axis at 1.
        Vector3 localScale = meshScaleNode.localScale + Vector3.one * 0.2f * Time.deltaTime;
        localScale = Vector3.Min(localScale, Vector3.one);
        meshScaleNode.localScale = localScale;
    }
}
