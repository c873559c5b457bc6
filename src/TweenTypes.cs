/// <summary>
/// The easing equations that Easing handles.
/// </summary>
public enum EaseType
{
    Linear,
    EaseInQuad,
    EaseOutQuad
}

/// <summary>
/// What a tween does when it reaches its end: stop, start over, or turn back.
/// </summary>
public enum TweenType
{
    Once,
    Loop,
    PingPong
}
