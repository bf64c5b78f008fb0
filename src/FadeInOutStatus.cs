/*
 * Seven fade modes, where In is 0 and the rest count up to InOutAfterCollision at 6.
 */
using UnityEngine;

public enum FadeInOutStatus
{
    In = 0,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
