using UnityEngine;
using UnityEngine.EventSystems;

public class GemTapHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] Variables variables;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Taps ending a camera drag are ignored so dragging over the gem does not collect it.
        if (!BitBenderGames.TouchInputController.isDragging)
        {
            print(variables.gemOnEscalator + " Gem added");
            gameObject.SetActive(false);
            return;
        }
    }
}
