using UnityEngine;

/// <summary>
/// Follows the target in LateUpdate so the camera reads its position after that frame's movement
/// has run.
/// </summary>
public class CameraFollow2D : MonoBehaviour
{
    public Transform target; // Reference to the player
    public Vector3 offset;   // Offset value for camera position
    public float smoothSpeed = 0.125f; // Smoothing factor

    private void LateUpdate()
    {
        // Camera's new target position
        Vector3 desiredPosition = new Vector3(target.position.x + offset.x, target.position.y + offset.y, transform.position.z);

        // Smooth camera movement using Lerp
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);

        // Apply the smoothed position to the camera
        transform.position = smoothedPosition;
    }
}
