using TMPro;
using UnityEngine;

/// <summary>
/// The skins tab of the shop: one slot per skin asset.
/// </summary>
public class SkinsControlHandler : MonoBehaviour
{
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private GameObject skinSlotHolder;

    public void InitializeSkinShopMenu()
    {
        for (int i = 0; i < soCacheLoader.skinsSoCache.Length; i++)
        {
            Transform skinSlot = skinSlotHolder.transform.GetChild(i);
            skinSlot.name = soCacheLoader.skinsSoCache[i].name;
            skinSlot.GetChild(0).GetComponent<TextMeshProUGUI>().text = soCacheLoader.skinsSoCache[i].name;
        }
    }
}
