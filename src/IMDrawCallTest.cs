/*
 * Defines test cases that each draw one kind of shape through IMDraw when Execute is called with
 * the frame's deltaTime, and report a label from GetInfoString. Every call draws one shape at the
 * origin with a final argument of 0. A two-second countdown in m_T adds a second shape one unit
 * along x with a final argument of 1. The sphere and ellipsoid tests also turn their shapes by
 * advancing a stored Euler angle each call.
 */
using UnityEngine;
using CyroVo;

public abstract class IMDrawCallTest
{
    public abstract void Execute(float deltaTime);
    public abstract string GetInfoString();
}
public class IMDrawLine3DTest : IMDrawCallTest
{
    float m_T = 0;
    public override void Execute(float deltaTime)
    {
        IMDraw.Line3D(new Vector3(0, 0, 0), new Vector3(0, 0, 1), Color.cyan, Color.magenta, 0f);
        m_T -= deltaTime;
        // m_T starts at 0, so with a positive deltaTime the second shape is drawn on the first
        // call. Adding 2 rather than resetting keeps the overshoot. For example, with a deltaTime
        // of 0.016, m_T becomes -0.016 + 2 = 1.984, so the period stays two seconds.
        if(m_T < 0)
        {
            IMDraw.Line3D(new Vector3(1, 0, 0), new Vector3(1, 0, 1), Color.cyan, Color.magenta, 1);
            m_T += 2;
        }
    }
    public override string GetInfoString()
    {
        return "3D LINE";
    }
}
public class IMDrawRay3DTest : IMDrawCallTest
{
    float m_T = 0;
    public override void Execute(float deltaTime)
    {
        IMDraw.Ray3D(new Vector3(0, 0, 0), new Vector3(0, 0, 1), 1, Color.cyan, Color.magenta, 0f);
        m_T -= deltaTime;
        if (m_T < 0)
        {
            IMDraw.Ray3D(new Vector3(1, 0, 0), new Vector3(0, 0, 1), 1, Color.cyan, Color.magenta, 1);
            m_T += 2;
        }
    }
    public override string GetInfoString()
    {
        return "3D RAY";
    }
}
public class IMDrawSphereTest : IMDrawCallTest
{
    Vector3 m_EulerRotation;
    float m_T = 0;
    public override void Execute(float deltaTime)
    {
        // Rotate the sphere
        m_EulerRotation.x = Mathf.Repeat(m_EulerRotation.x + (90 * deltaTime), 360);
        // All three axes share one angle. It wraps into [0, 360) at 90 degrees per second, which
        // is one full turn every 4 seconds.
        m_EulerRotation.z = m_EulerRotation.y = m_EulerRotation.x;
        Quaternion rotation = Quaternion.Euler(m_EulerRotation);
        IMDraw.Sphere3D(new Vector3(0, 0, 0), rotation, 0.25f, new Color(1, 1, 1, 0.5f), 0f);
        m_T -= deltaTime;
        if (m_T < 0)
        {
            IMDraw.Sphere3D(new Vector3(1, 0, 0), rotation, 0.25f, new Color(1, 1, 1, 0.5f), 1f);
            m_T += 2;
        }
    }
    public override string GetInfoString()
    {
        return "3D SPHERE";
    }
}
public class IMDrawEllipsoidTest : IMDrawCallTest
{
    Vector3 m_EulerRotation;
    float m_T = 0;
    public override void Execute(float deltaTime)
    {
        // Rotate the ellipsoid
        m_EulerRotation.x = Mathf.Repeat(m_EulerRotation.x + (90 * deltaTime), 360);
        // This is the same single-angle tumble as the sphere test, here applied to the ellipsoid.
        m_EulerRotation.z = m_EulerRotation.y = m_EulerRotation.x;
        Quaternion rotation = Quaternion.Euler(m_EulerRotation);
        IMDraw.Ellipsoid3D(new Vector3(0, 0, 0), rotation, new Vector3(0.25f, 0.25f, 0.5f), new Color(1, 1, 1, 0.5f), 0f);
        m_T -= deltaTime;
        if (m_T < 0)
        {
            IMDraw.Ellipsoid3D(new Vector3(1, 0, 0), rotation, new Vector3(0.25f, 0.25f, 0.5f), new Color(1, 1, 1, 0.5f), 1f);
            m_T += 2;
        }
    }
    public override string GetInfoString()
    {
        return "3D ELLIPSOID";
    }
}
