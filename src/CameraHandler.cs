/*
 * Scrolls the camera up and down the floors: each wheel notch moves the target height by yOffset,
 * and the camera eases toward it each frame unless the static isInMenu flag is set.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour
{
    public static bool isInMenu = false;
    public Vector3 newPosition;
    public float cameraSpeed;
    public float yOffset = 3f;

    private void Update()
    {
        if (!isInMenu)
        {
            ProcessMouseScrollButton();
        }
    }

    private void ProcessMouseScrollButton()
    {
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            newPosition = new Vector3(0f, transform.position.y + yOffset, -10f);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            newPosition = new Vector3(0f, transform.position.y - yOffset, -10f);
        }

        // Kept between 0 and the floor count times the floor offset, less 3.25.
        newPosition.y = Mathf.Clamp(newPosition.y, 0f, ConstVariable._totalFloor*ConstVariable._newFloorYOffset-3.25f);
        transform.position = Vector3.Lerp(transform.position, newPosition, cameraSpeed * Time.deltaTime);
    }
}
