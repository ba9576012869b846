/*
 * Grants the configured escalator gem amount when this object is tapped, then hides the object;
 * taps that end a drag are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GemTapHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] Variables variables;
    [SerializeField] CurrencyManager currencyManager;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!BitBenderGames.TouchInputController.isDragging)
        {
            currencyManager.AddGem(variables.gemOnEscalator);
            print(variables.gemOnEscalator + " Gem added");
            gameObject.SetActive(false);
            return;
        }
    }
}
