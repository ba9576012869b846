using UnityEngine;

/// <summary>
/// Moves the background by a fraction of each camera move, so it seems farther away.
/// </summary>
public class Parallaxing : MonoBehaviour
{
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private float parallaxScale = 0.5f;

    private Vector3 startPosition;
    private Vector3 previousCameraPosition;

    private void Start()
    {
        startPosition = transform.position;
        previousCameraPosition = cameraTransform.position;
    }

    private void Update()
    {
        Vector3 cameraMove = cameraTransform.position - previousCameraPosition;
        transform.position = transform.position + cameraMove * parallaxScale;
        previousCameraPosition = cameraTransform.position;
    }

    public void ResetBackgroundTransform()
    {
        transform.position = startPosition;
    }

    /// <summary>
    /// The next move is measured from this position.
    /// </summary>
    public void ZerorizePreviousCameraPosition(Vector3 position)
    {
        previousCameraPosition = position;
    }
}
