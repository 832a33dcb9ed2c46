// Stand-in for the touch gesture library's events. There is no touch screen here, so nothing
// raises them.
using System;
using UnityEngine;

public class ChargedInfo { }

public class SwipeInfo { }

// Nothing raises these events here.
#pragma warning disable CS0067
public static class IT_Gesture
{
    public static event Action<ChargedInfo> onChargingE, onChargeStartE, onChargeEndE;
    public static event Action<Vector2> onMouse1E;
    public static event Action<SwipeInfo> onSwipeE;
}
