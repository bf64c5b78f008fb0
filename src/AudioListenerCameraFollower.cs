/*
 * Each frame, moves this AudioListener to where the camera's forward ray meets the ground plane,
 * at a fixed height.
 */
using UnityEngine;

//-------------------------------------------------------------------------------------------------
[RequireComponent(typeof(AudioListener))]
public class AudioListenerCameraFollower : MonoBehaviour {
    //-------------------------------------------------------------------------------------------------
    protected void Update() {
        Ray ray = new Ray(m_camera.transform.position, m_camera.transform.forward);
        float distance = 0.0f;

        // A missed ray returns false with a distance of zero or less, so the point falls at or
        // behind the camera.
        m_ground.Raycast(ray, out distance);

        Vector3 point = ray.GetPoint(distance);
        gameObject.transform.position = new Vector3(point.x, Y_OFFSET, point.z);
    }

    [SerializeField] private Camera m_camera;
    private Plane m_ground = new Plane(Vector3.up, Vector3.zero);

    private const float Y_OFFSET = 1f;
}
