/*
 * Tweens the cube toward (9,4,0) and green over four seconds, ping-ponging without end.
 */
using UnityEngine;

public class SimpleTween : BaseDemoGUI
{
    public Transform cube;

    private void Start()
    {
        _tween = Go.to(cube, 4f, (new TweenConfig()).position(new Vector3(9f, 4f, 0f), false).materialColor(Color.green, MaterialColorType.Color, false).setIterations(-1, LoopType.PingPong));
    }
}
