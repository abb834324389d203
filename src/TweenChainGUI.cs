/*
 * Runs one shared tween on each cube in turn, repeats the whole chain twice, then logs completion.
 */
using UnityEngine;

public class TweenChainGUI : BaseDemoGUI
{
    public Transform[] cubes;

    private void Start()
    {
        // The position is relative, and each tween ping-pongs twice. So each cube rises by
        // (2,8,0), then returns.
        TweenConfig config = (new TweenConfig()).setEaseType(EaseType.QuadIn).materialColor(Color.magenta, MaterialColorType.Color, false).eulerAngles(new Vector3(0f, 360f, 0f), false).position(new Vector3(2f, 8f, 0f), true).setIterations(2, LoopType.PingPong);
        TweenChain chain = new TweenChain();
        chain.setIterations(2);
        chain.setOnCompleteHandler((AbstractTween c) => { Debug.Log("chain complete"); });
        foreach (Transform transform in cubes)
        {
            Tween tween = new Tween(transform, 0.5f, config, null);
            chain.append(tween);
        }
        _tween = chain;
    }
}
