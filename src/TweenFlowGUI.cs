/*
 * Plays the same half-second tween on every cube, each starting 0.25 seconds after the one before,
 * so they overlap.
 */
using UnityEngine;

public class TweenFlowGUI : BaseDemoGUI
{
    public Transform[] cubes;

    private void Start()
    {
        TweenConfig config = (new TweenConfig()).setEaseType(EaseType.QuadIn).materialColor(Color.magenta, MaterialColorType.Color, false).eulerAngles(new Vector3(0f, 360f, 0f), false).position(new Vector3(2f, 8f, 0f), true).setIterations(2, LoopType.PingPong);
        TweenFlow flow = new TweenFlow();
        // The whole flow repeats twice before the completion message is logged.
        flow.setIterations(2);
        flow.setOnCompleteHandler((AbstractTween c) => { Debug.Log("flow complete"); });
        float startTime = 0f;
        foreach (Transform transform in cubes)
        {
            Tween tween = new Tween(transform, 0.5f, config, null);
            flow.insert(startTime, tween);
            // With three cubes, the start times are 0, 0.25 and 0.5.
            startTime += 0.25f;
        }
        _tween = flow;
    }
}
