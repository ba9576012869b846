using System.Collections.Generic;
using BitBenderGames;
using TMPro;
using UnityEngine;

/// <summary>
/// The patients' wards: one ward floor object per saved ward, made from the construction-floor
/// prefab and named by its index, and the ward-wide operations (new floors, lights, ambient sound).
/// The ward twin of FloorDataHandler; sits on the parent of the ward floor objects.
/// </summary>
public class WardDataHandler : MonoBehaviour
{
    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;
    public FloorBuilderHandler floorBuilderHandler;
    public List<GameObject> rooms = new List<GameObject>();

    [SerializeField] private GameObject constructionFloorPrefab;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private Variables variables;
    [SerializeField] private GameObject buildWardCanvas;
    [SerializeField] private GameObject bottomMenuCanvas;

    [Header("Build floor popup")]
    [SerializeField] private GameObject buildFloorPopupCanvas;
    [SerializeField] private TextMeshProUGUI buildFloorPriceText;

    private void Start()
    {
        List<Ward> wards = wardSaveLoadData.wardData.wards;
        for (int i = 0; i < wards.Count; i++)
        {
            Vector3 position = new Vector3(-4.86f, ConstVariable._newFloorYOffset * i - 3.0f, 0);
            GameObject floor = Instantiate(constructionFloorPrefab, position, Quaternion.identity);
            floor.name = i.ToString();
            floor.transform.parent = transform;
            rooms.Add(floor);
        }
    }

    public GameObject GetConstructionFloorPrefab()
    {
        return constructionFloorPrefab;
    }

    /// <summary>
    /// Saves a new construction ward on top; the ward object itself is made by WardBuilderHandler.
    /// </summary>
    public void CreateNewFloor()
    {
        wardSaveLoadData.wardData.wards.Add(new Ward("Construction", RoomType.None, false));
        wardSaveLoadData.SaveWardData();
    }

    public void OpenBuildWardCanvas()
    {
        soundManager.PlaySelectMenuSFX();
        buildWardCanvas.SetActive(true);
        bottomMenuCanvas.SetActive(false);
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
    }

    #region Build floor popup
    public void OpenBuildFloorPopupCanvas()
    {
        soundManager.PlaySelectMenuSFX();
        buildFloorPriceText.text = "Build a new ward floor for $" + wardSaveLoadData.wardData.floorPrice.ToString("#,0") + "?";
        buildFloorPopupCanvas.SetActive(true);
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
    }

    /// <summary>
    /// The construction ward becomes an empty ward, a new construction ward goes on top and the
    /// next ward price is set.
    /// </summary>
    public void ConfirmBuildFloorButton()
    {
        int floorPrice = wardSaveLoadData.wardData.floorPrice;
        CloseBuildFloorPopupCanvas();

        if (saveLoadData.playerData.money < floorPrice)
        {
            popupCanvasManager.ActivatePopupError("$" + floorPrice.ToString("#,0") + " needed");
            return;
        }

        currencyManager.DeductMoney(floorPrice);
        popupCanvasManager.ActivateDeductMoneyPopup(floorPrice);
        soundManager.PlayExtendFloorSFX();
        GetComponent<WardBuilderHandler>().ExtendAndBuildEmptyFloor();
        variables.SetNewFloorPriceForPatientsWard();
    }

    public void CloseBuildFloorPopupCanvas()
    {
        buildFloorPopupCanvas.SetActive(false);
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
    }
    #endregion

    /// <summary>
    /// A ward is lit while it is built and at least one staff slot is filled.
    /// </summary>
    public void CheckRoomOccupancyForLightingSwitches(int floorNumber)
    {
        Ward ward = wardSaveLoadData.wardData.wards[floorNumber];
        bool isStaffed = ward.staffID[0] != 0 || ward.staffID[1] != 0;
        rooms[floorNumber].GetComponent<WardRoomDataHandler>().floorLight.SetActive(ward.isOccupied && isStaffed);
    }

    public void ProcessAmbientSound()
    {
        soundManager.ProcessAmbientSoundEffect();
    }
}
