/*
 * Button handler that hides the assigned letter canvas by deactivating it.
 */
using UnityEngine;

public class BetaTestControlHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject betaLetterCanvas;

    public void CloseBetaLetterCanvasButton()
    {
        betaLetterCanvas.SetActive(false);
    }
}
