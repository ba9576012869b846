/*
 * On each press, moves this object to the pointer's spot on the canvas and fires its TapClick
 * animation trigger.
 */
using UnityEngine;

public class TouchScreenClickController : MonoBehaviour
{
    [SerializeField] Canvas myCanvas;

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector2 pos;
            // The screen point becomes canvas-local, then world space through the canvas
            // transform.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
            transform.position = myCanvas.transform.TransformPoint(pos);
            gameObject.GetComponent<Animator>().SetTrigger("TapClick");
        }
    }
}
