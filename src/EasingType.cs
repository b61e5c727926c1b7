/*
 * Names easing curves: Constant and Linear, plus In, Out and InOut variants of ten families, from
 * Quad through Bounce.
 */
using UnityEngine;

public enum EasingType
{
    Constant,


    QuadIn,
    QuadOut,
    QuadInOut,

    CubicIn,
    CubicOut,
    CubicInOut,

    QuartIn,
    QuartOut,
    QuartInOut,

    QuintIn,
    QuintOut,
    QuintInOut,

    SineIn,
    SineOut,
    SineInOut,

    ExpIn,
    ExpOut,
    ExpInOut,

    CircIn,
    CircOut,
    CircInOut,

    ElasticIn,
    ElasticOut,
    ElasticInOut,

    BackIn,
    BackOut,
    BackInOut,

    BounceIn,
    BounceOut,
    BounceInOut,

    Linear
}
