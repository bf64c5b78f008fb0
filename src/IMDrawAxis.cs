/*
 * Same three axis values as GizmoDrawAxis, X 0 through Z 2, declared as a separate type.
 */
using UnityEngine;

public enum IMDrawAxis
{
    X = 0,
    Y,
    Z
}
