/*
 * Defines serializable tween timing settings and an empty base component for tweens.
 */
using System;
using UnityEngine;

[Serializable]
public class TransitionParams
{
    public float duration;
    public float delay;
    public EaseType easing;
}

public class BaseTween : MonoBehaviour
{
}
