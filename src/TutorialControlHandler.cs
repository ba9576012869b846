/*
 * Places and shows a single shared finger-tap hint, and opens the guide canvases. Each tutorial
 * step has its own public method that passes a serialized position to
 * EnableFingerTapDuringBasicTutorial. That method reads the saved milestone flag on every call, so
 * once the basic tutorial is done, any step hides the hint instead of moving it. The guide openers
 * only activate their canvas, and nothing in this class closes them.
 */
using UnityEngine;

/// <summary>
/// Drives the tutorial's finger-tap hint and opens the guide canvases of the system menu. The hint
/// only shows while the basic tutorial is unfinished; each step has its own position.
/// </summary>
public class TutorialControlHandler : MonoBehaviour
{
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private GameObject fingerTapUI;

    [Header("Finger positions")]
    [SerializeField] private Vector2 roomBuiltFingerPosition = new Vector2(0, -40);
    [SerializeField] private Vector2 roomTappedFingerPosition = new Vector2(-90, 60);
    [SerializeField] private Vector2 staffSelectionFingerPosition = new Vector2(-60, 120);
    [SerializeField] private Vector2 floorSelectionFingerPosition = new Vector2(0, 80);

    [Header("Guides")]
    [SerializeField] private GameObject mailTutorialCanvas;
    [SerializeField] private GameObject staffManagementTutorialCanvas;
    [SerializeField] private GameObject shopTutorialCanvas;
    [SerializeField] private GameObject medicalFacilityTutorialCanvas;
    [SerializeField] private GameObject utilityRoomTutorialCanvas;
    [SerializeField] private GameObject consumerRoomTutorialCanvas;
    [SerializeField] private GameObject questTutorialCanvas;
    [SerializeField] private GameObject hospitalUpkeepTutorialCanvas;
    [SerializeField] private GameObject liftTutorialCanvas;

    #region Finger tap
    public void EnableFingerTapUI(Vector2 position)
    {
        // The position is set before the hint is activated, so it appears at the new spot instead
        // of the previous step's spot.
        fingerTapUI.GetComponent<RectTransform>().localPosition = position;
        fingerTapUI.SetActive(true);
    }

    public void DisableFingerTapUI()
    {
        fingerTapUI.SetActive(false);
    }

    public void EnableFingerTapBasedOnMilestoneForRoomBuilt()
    {
        EnableFingerTapDuringBasicTutorial(roomBuiltFingerPosition);
    }

    public void EnableFingerTapBasedOnRoomTapped()
    {
        EnableFingerTapDuringBasicTutorial(roomTappedFingerPosition);
    }

    public void EnableFingerTapBasedOnStaffSlectionFloorNumberTapped()
    {
        EnableFingerTapDuringBasicTutorial(staffSelectionFingerPosition);
    }

    public void EnableFingerTapOnFloorSelectionCanvas()
    {
        EnableFingerTapDuringBasicTutorial(floorSelectionFingerPosition);
    }

    private void EnableFingerTapDuringBasicTutorial(Vector2 position)
    {
        // The flag is checked on each call rather than cached, so finishing the basic tutorial
        // during a session stops the hint at the next step; disabling here also hides a hint left
        // showing by an earlier step.
        if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            DisableFingerTapUI();
        }
        else
        {
            EnableFingerTapUI(position);
        }
    }
    #endregion

    #region Guides
    /// <summary>
    /// Only activates the canvas, so calling it again while the canvas is open changes nothing.
    /// </summary>
    public void OpenMailTutorialCanvas()
    {
        mailTutorialCanvas.SetActive(true);
    }

    public void OpenStaffMangementTutorialCanvas()
    {
        staffManagementTutorialCanvas.SetActive(true);
    }

    public void OpenShopTutorialCanvas()
    {
        shopTutorialCanvas.SetActive(true);
    }

    public void OpenMedicalFacilityTutorialCanvas()
    {
        medicalFacilityTutorialCanvas.SetActive(true);
    }

    public void OpenUtilityRoomTutorialCanvas()
    {
        utilityRoomTutorialCanvas.SetActive(true);
    }

    public void OpenConsumerRoomTutorialCanvas()
    {
        consumerRoomTutorialCanvas.SetActive(true);
    }

    public void OpenQuestTutorialCanvas()
    {
        questTutorialCanvas.SetActive(true);
    }

    public void OpenHospitalUpkeepTutorialCanvas()
    {
        hospitalUpkeepTutorialCanvas.SetActive(true);
    }

    public void OpenLiftTutorialCanvas()
    {
        liftTutorialCanvas.SetActive(true);
    }
    #endregion
}
