/*
 * Runs the staff picker that opens when the left or right staff slot of the selected hospital room
 * or ward is tapped. LeftStaffButton or RighStaffButton records the side and the job that side
 * needs. ConfirmStaffSortButton then rebuilds staffDataList through the stored sort or filter, and
 * UpdateStaffSlot draws one panel slot per entry. The sort-panel buttons only store a
 * StaffSortType and highlight their button; nothing is rebuilt until ConfirmStaffSortButton runs.
 * Tapping a slot reads staffDataList at that slot's index, records the staff ID for
 * FloorSelectionMenuHandler, and runs the resting, training or general room checks before asking
 * for confirmation. In a MiniHospital, the rooms Break Room, Nurse Station and Doctors Lounge
 * limit every list to staff below full stamina.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds no staff data of its own. Every list is rebuilt from staffSaveLoadData.staffData.staff,
/// and the selected room is read from the static selection fields on FloorDataHandler.
/// </summary>
public class StaffSelectionControlHandler : MonoBehaviour
{
  [SerializeField]
  private SaveLoadData saveLoadData;

  [SerializeField]
  private StaffSaveLoadData staffSaveLoadData;

  [SerializeField]
  private GameObject staffSelectionCanvas;

  [SerializeField]
  private StaffDataHandler staffDataHandler;

  [SerializeField]
  private FloorDataHandler floorDataHandler;

  [SerializeField]
  private StaffDisplayControlHandler staffDisplayControlHandler;

  [SerializeField]
  private WardDataHandler wardDataHandler;

  [SerializeField]
  private FloorSelectionMenuHandler floorSelectionMenuHandler;

  [SerializeField]
  private TextMeshProUGUI staffTypeTitle;

  [SerializeField]
  private GameObject staffSlotHolder;

  [SerializeField]
  private PopupCanvasManager popupCanvasManager;

  [SerializeField]
  private SOCacheLoader soCacheLoader;

  [SerializeField]
  private TextMeshProUGUI noStaffAvailableText;

  [SerializeField]
  private ScrollRect staffSelectionScrollRect;

  [SerializeField]
  private SoundManager soundManager;

  [SerializeField]
  private TutorialControlHandler tutorialControlHandler;

  [SerializeField]
  private MilestoneSaveLoadData milestoneSaveLoadData;

  [SerializeField]
  private RoomStatusControlHandler roomStatusControlHandler;

  [SerializeField]
  [Header("Staff sort")]
  private GameObject sortButton;

  [SerializeField]
  private GameObject sortCanvas;

  [SerializeField]
  private TextMeshProUGUI sortButtonText;

  [SerializeField]
  private Image allSortButton;

  [SerializeField]
  private Image star1SortButton;

  [SerializeField]
  private Image star2SortButton;

  [SerializeField]
  private Image star3SortButton;

  [SerializeField]
  private Image knowledgeSortButton;

  [SerializeField]
  private Image fameSortButton;

  [SerializeField]
  private Image highestStaminaSortButton;

  [SerializeField]
  private Image lowestStaminaSortButton;

  [SerializeField]
  private Image doctorSortButton;

  [SerializeField]
  private Image nurseSortButton;

  [SerializeField]
  private Image surgeonSortButton;  

  [SerializeField]
  private Image assistantSortButton;

  [SerializeField]
  private Image janitorSortButton;  

  [SerializeField]
  private Image idleSortButton;

  /// <summary>
  /// Star-row sprites, and the icons for an unassigned, resting or working member of staff.
  /// </summary>
  [SerializeField]
  [Header("Sprites")]
  private Sprite oneStar, twoStar, threeStar, staffNotWorkingIconSprite, staffRestingIconSprite, staffWorkingIconSprite;

  /// <summary>
  /// Normal and pressed sprites for the wide sort buttons; ResetSortButtonImage sets every wide
  /// button back to staffSortButton.
  /// </summary>
  [SerializeField]
  private Sprite staffSortButton, staffSortButtonPressed;

  /// <summary>
  /// Normal and pressed sprites for the three star-filter buttons.
  /// </summary>
  [SerializeField]
  private Sprite smallStaffSortButton, smallStaffSortButtonPressed;

  /// <summary>
  /// Slot objects, filled in Start from the first child of staffSlotHolder; slot i shows
  /// staffDataList[i] and selects it when tapped.
  /// </summary>
  public List<GameObject> staffPanelSlots;
  /// <summary>
  /// Filtered and ordered view of the saved staff that the slots show. Each sort method replaces it
  /// with a new list, so a slot index refers to the same member only until the next rebuild.
  /// </summary>
  List<Staff> staffDataList = new List<Staff>();

  /// <summary>
  /// 0 for the left staff slot, 1 for the right. It indexes the room's staffRequired array, the
  /// selected staff IDs and room.staffID.
  /// </summary>
  private int staffLeftOrRightIndex;
  /// <summary>
  /// Persists between openings. A type picked on the sort panel and then closed with
  /// CloseStaffSortCanvasButton is still applied by the next ConfirmStaffSortButton call.
  /// </summary>
  private StaffSortType staffSortType;
  /// <summary>
  /// The job that the selected side of the room requires; JobTitle.Any lets every job through the
  /// filters.
  /// </summary>
  private JobTitle staffJobTitle;

  void Start()
  {
    // Wires the slot buttons once; later openings of the canvas reuse the same listeners.
    AddStaffSlotButtonToAListener();
  }

  void AddStaffSlotButtonToAListener()
  {
    // The slots are the children of staffSlotHolder's first child, the same object that
    // UpdateStaffSlot moves back to its origin.
    Transform childTransform = staffSlotHolder.transform.GetChild(0);
    for (int i = 0; i < childTransform.childCount; ++i)
    {
      Transform grandChildTransform = childTransform.GetChild(i);
      GameObject slotObject = grandChildTransform.gameObject;
      // Indexing staffPanelSlots by i right after Add assumes the list starts empty, so that each
      // added slot lands at index i.
      staffPanelSlots.Add(slotObject);

      // A fresh copy per iteration. The lambda captures slotIndex; capturing the loop variable i
      // instead would leave every listener reading its final value.
      int slotIndex = i;

      staffPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(slotIndex));
    }
  }

  /// <summary>
  /// Handles a tap on slot i, which maps to staffDataList[i] as last built by
  /// ConfirmStaffSortButton.
  /// </summary>
  private void TaskOnClick(int i)
  {
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    //updating staffID in floor selection menu
    for (int j = 0; j < staffList.Count; j++)
    {
      // StaffIDSelected is set only when the tapped member's ID is still in the saved staff list;
      // otherwise it keeps its previous value.
      if (staffDataList[i].staffID == staffList[j].staffID)
      {
        FloorSelectionMenuHandler.StaffIDSelected = staffList[j].staffID;
        break;
      }
    }

    // Room names pick the check for the room type. The special checks only apply in MiniHospital,
    // and every other case, a ward among them, falls to the general path through goto default.
    string roomName = GetSelectedHospitalRoomName();
    switch (roomName)
    {
      case "Break Room":
      case "Nurse Station":
      case "Doctors Lounge":
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
          ProcessStaffAssignToRestingRoom(i);
          break;
        }
        goto default;

      case "Teaching Room":
      case "Teaching Room 2":
      case "Library":
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
          ProcessStaffAssignToTrainingRoom(i);
          break;
        }
        goto default;

      default:
        ProcessAssignRoomToNonConditionalRoom(i);
        break;
    }

    // Runs after every tap, whether a confirmation or an error popup was shown.
    tutorialControlHandler.EnableFingerTapOnFloorSelectionCanvas();
  }

  /// <summary>
  /// General path. A member with zero stamina is refused. Otherwise this side must hold 0 (no
  /// staff) in staffDisplayControlHandler's selected IDs before the confirmation popup opens.
  /// </summary>
  private void ProcessAssignRoomToNonConditionalRoom(int i)
  {
    // Only stamina of exactly 0 counts as empty, so a member with 1 stamina reaches the assignment
    // checks.
    bool isStaffStaminaEmpty = CheckStaffStaminaEmpty(i);
    if (isStaffStaminaEmpty == true)
    {
      popupCanvasManager.ActivatePopupError("Staff is tired. Assign staff to rest");
    }

    else //if it is not empty
    {
      //if no staff staying on that room yet
      if (staffDisplayControlHandler.GetSelectedStaffID()[staffLeftOrRightIndex] == 0)
      {
        // Passes the currently selected hospital type, which may be a ward; the training and
        // resting paths always pass MiniHospital.
        floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(FloorDataHandler.currentHospitalTypeSelected);
        soundManager.PlaySelectMenuSFX();
      }

      else
        popupCanvasManager.ActivatePopupError("Remove staff on this slot");
    }
  }

  /// <summary>
  /// Training-room path for a MiniHospital. A member whose passive list is full is refused.
  /// Otherwise the saved room's staffID entry for this side must be 0 before confirmation is asked.
  /// </summary>
  private void ProcessStaffAssignToTrainingRoom(int i)
  {
    bool isStaffFullPassive = CheckStaffPassiveFull(i);

    if (isStaffFullPassive == true)
    {
      popupCanvasManager.ActivatePopupError("Staff passive slot is full");
    }

    else
    {
      // Reads the saved room of the selected floor directly, not the IDs from
      // staffDisplayControlHandler that the general path uses.
      Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

      //if no staff staying on that room yet
      if (room.staffID[staffLeftOrRightIndex] == 0)
      {
        floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
        soundManager.PlaySelectMenuSFX();
      }

      else
        popupCanvasManager.ActivatePopupError("Remove current staff learning");
    }
  }

  /// <summary>
  /// Resting-room path. A member already at max stamina is refused; otherwise the saved room's
  /// staffID for this side is checked as in the training path.
  /// </summary>
  private void ProcessStaffAssignToRestingRoom(int i)
  {
    bool isStaffStaminaFull = CheckStaffStaminaFull(i);

    if (isStaffStaminaFull == true)
    {
      popupCanvasManager.ActivatePopupError("Staff is fully rested");
    }

    else
    {
      Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

      //if no staff staying on that room yet
      if (room.staffID[staffLeftOrRightIndex] == 0)
      {
        floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
        soundManager.PlaySelectMenuSFX();
      }

      else
        popupCanvasManager.ActivatePopupError("Remove current staff resting");
    }
  }

  /// <summary>
  /// Passive capacity is the star count plus 2, and the list is full once it reaches that size.
  /// Example: a 2-star member may hold 4 passives, so 3 passives returns false and 4 or more
  /// returns true.
  /// </summary>
  private bool CheckStaffPassiveFull(int i)
  {
    int staffStar = staffDataHandler.GetStaffStar(staffDataList[i]);
    int staffPassiveCount = staffDataList[i].staffPassives.Count;

    if ((staffPassiveCount) < staffStar + 2)
      return false;

    else
      return true;
  }

  private bool CheckStaffStaminaEmpty(int i)
  {
    if (staffDataList[i].stamina == 0)
      return true;
    else
      return false;
  }

  /// <summary>
  /// True only when stamina equals maxStamina exactly.
  /// </summary>
  private bool CheckStaffStaminaFull(int i)
  {
    if (staffDataList[i].stamina == staffDataList[i].staffStats.maxStamina)
      return true;
    else
      return false;
  }

  /// <summary>
  /// Opens the picker for the left staff slot, index 0, of the selected room. It hides the room
  /// status UI, which CloseStaffSelectionCanvasButton restores.
  /// </summary>
  public void LeftStaffButton()
  {
    roomStatusControlHandler.DisableRoomStatusUI();

    staffSelectionCanvas.SetActive(true);
    staffLeftOrRightIndex = 0;

    // The sort button stays hidden until the basic tutorial is done, so the stored sort type
    // cannot be changed from this canvas before then.
    if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone == false)
      sortButton.SetActive(false);
    else
      sortButton.SetActive(true);

    JobTitle[] jobTitle = GetSelectedStaffRequired();
    
    // JobTitle.Any is shown as All; any other job shows its enum name.
    if (jobTitle[0] == JobTitle.Any)
      staffTypeTitle.text = "All";
    else
      staffTypeTitle.text = jobTitle[0].ToString();

    // Must be set before ConfirmStaffSortButton runs, because every filter reads staffJobTitle.
    staffJobTitle = jobTitle[0];
    ConfirmStaffSortButton();

    tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
  }

  /// <summary>
  /// Same as LeftStaffButton, but for the right slot (index 1), reading the second entry of
  /// staffRequired.
  /// </summary>
  public void RighStaffButton()
  {
    roomStatusControlHandler.DisableRoomStatusUI();

    staffSelectionCanvas.SetActive(true);
    staffLeftOrRightIndex = 1;

    if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone == false)
      sortButton.SetActive(false);
    else
      sortButton.SetActive(true);

    JobTitle[] jobTitle = GetSelectedStaffRequired();

    if (jobTitle[1] == JobTitle.Any)
      staffTypeTitle.text = "All";
    else
      staffTypeTitle.text = jobTitle[1].ToString();
    
    staffJobTitle = jobTitle[1];
    ConfirmStaffSortButton();

    tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
  }

  /// <summary>
  /// The selected hospital room's name, which picks its room checks; a ward has none of them.
  /// </summary>
  private string GetSelectedHospitalRoomName()
  {
    // For any type other than MiniHospital the name is empty. No resting-room name then matches,
    // so the sort filters take their general branch.
    if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
      return saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
    return string.Empty;
  }

  /// <summary>
  /// The jobs of the selected room: a ward's while a ward is selected.
  /// </summary>
  private JobTitle[] GetSelectedStaffRequired()
  {
    // The selected floor indexes the ward rooms for a ward and the hospital rooms for every other
    // type.
    if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
      return wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().room.staffRequired;
    return floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired;
  }

  /// <summary>
  /// Hides every slot; UpdateStaffSlot then shows only as many slots as staffDataList has entries.
  /// </summary>
  private void ResetStaffSlots()
  {
    for (int i = 0; i < staffPanelSlots.Count; i++)
    {
      staffPanelSlots[i].SetActive(false);
    }
  }

  /// <summary>
  /// Rebuilds staffDataList for the stored sort type, labels the sort button, redraws the slots and
  /// closes the sort panel. The side buttons also call it on opening, so the panel is closed and
  /// the select sound plays then too.
  /// </summary>
  public void ConfirmStaffSortButton()
  {
    // A value with no case leaves staffDataList and the label as they were, though the slots are
    // still redrawn.
    switch (staffSortType)
    {
      case StaffSortType.All:
        DefaultStaffSort();
        sortButtonText.text = "All";
        break;

      case StaffSortType.Star1:
        Star1Sort();
        sortButtonText.text = "1 star";
        break;

      case StaffSortType.Star2:
        Star2Sort();
        sortButtonText.text = "2 stars";
        break;

      case StaffSortType.Star3:
        Star3Sort();
        sortButtonText.text = "3 stars";
        break;

      case StaffSortType.Knowledge:
        KnowledgeSort();
        sortButtonText.text = "Knowledge";
        break;

      case StaffSortType.Fame:
        FameSort();
        sortButtonText.text = "Fame";
        break;

      case StaffSortType.HighestStamina:
        HighestStaminaSort();
        sortButtonText.text = "Highest stamina";
        break;

      case StaffSortType.LowestStamina:
        LowestStaminaSort();
        sortButtonText.text = "Lowest stamina";
        break;

      // The job cases filter rather than order: StaffSort keeps only that job, and the slot's own
      // required job still applies.
      case StaffSortType.Doctor:
        StaffSort(JobTitle.Doctors);
        sortButtonText.text = "Doctors";
        break;

      case StaffSortType.Nurse:
        StaffSort(JobTitle.Nurses);
        sortButtonText.text = "Nurses";
        break;

      case StaffSortType.Surgeon:
        StaffSort(JobTitle.Surgeons);
        sortButtonText.text = "Surgeons";
        break;

      case StaffSortType.Assistant:
        StaffSort(JobTitle.Assistants);
        sortButtonText.text = "Assistants";
        break;

      case StaffSortType.Janitor:
        StaffSort(JobTitle.Janitors);
        sortButtonText.text = "Janitors";
        break;

      case StaffSortType.Idle:
        IdleSort();
        sortButtonText.text = "Idle";
        break;
    }

    UpdateStaffSlot();
    sortCanvas.SetActive(false);
    soundManager.PlaySelectMenuSFX();
  }

  /// <summary>
  /// This button and the ones below only store the choice and highlight their button;
  /// ConfirmStaffSortButton applies it.
  /// </summary>
  public void JoinedSortButton()
  {
    staffSortType = StaffSortType.All;
    AnimateSortButtonSprite(allSortButton);
  }

  /// <summary>
  /// The star buttons use the small sprite pair; every other sort button uses the wide pair.
  /// </summary>
  public void Star1SortButton()
  {
    staffSortType = StaffSortType.Star1;
    AnimateSmallSortButtonSprite(star1SortButton);
  }

  public void Star2SortButton()
  {
    staffSortType = StaffSortType.Star2;
    AnimateSmallSortButtonSprite(star2SortButton);
  }

  public void Star3SortButton()
  {
    staffSortType = StaffSortType.Star3;
    AnimateSmallSortButtonSprite(star3SortButton);
  }

  public void KnowledgeSortButton()
  {
    staffSortType = StaffSortType.Knowledge;
    AnimateSortButtonSprite(knowledgeSortButton);
  }

  public void FameSortButton()
  {
    staffSortType = StaffSortType.Fame;
    AnimateSortButtonSprite(fameSortButton);
  }

  public void HighestStaminaButton()
  {
    staffSortType = StaffSortType.HighestStamina;
    AnimateSortButtonSprite(highestStaminaSortButton);
  }

  public void LowestStaminaButton()
  {
    staffSortType = StaffSortType.LowestStamina;
    AnimateSortButtonSprite(lowestStaminaSortButton);
  }

  public void DoctorButton()
  {
    staffSortType = StaffSortType.Doctor;
    AnimateSortButtonSprite(doctorSortButton);
  }

  public void NurseButton()
  {
    staffSortType = StaffSortType.Nurse;
    AnimateSortButtonSprite(nurseSortButton);
  }

  public void SurgeonButton()
  {
    staffSortType = StaffSortType.Surgeon;
    AnimateSortButtonSprite(surgeonSortButton);
  }

  public void AssistantButton()
  {
    staffSortType = StaffSortType.Assistant;
    AnimateSortButtonSprite(assistantSortButton);
  }

  public void JanitorButton()
  {
    staffSortType = StaffSortType.Janitor;
    AnimateSortButtonSprite(janitorSortButton);
  }

  public void IdleButton()
  {
    staffSortType = StaffSortType.Idle;
    AnimateSortButtonSprite(idleSortButton);
  }

  public void OpenStaffSortCanvasButton()
  {
    soundManager.PlaySelectMenuSFX();
    sortCanvas.SetActive(true);
  }

  /// <summary>
  /// Closing without confirming keeps the type chosen on the panel, and the next
  /// ConfirmStaffSortButton call applies it.
  /// </summary>
  public void CloseStaffSortCanvasButton()
  {
    soundManager.PlayCancelMenuSFX();
    sortCanvas.SetActive(false);
  }

  /// <summary>
  /// Resets all buttons first so that exactly one shows as pressed.
  /// </summary>
  private void AnimateSortButtonSprite(Image newButtonImage)
  {
    ResetSortButtonImage();
    newButtonImage.sprite = staffSortButtonPressed;
    soundManager.PlaySelectMenuSFX();
  }

  private void AnimateSmallSortButtonSprite(Image newButtonImage)
  {
    ResetSortButtonImage();
    newButtonImage.sprite = smallStaffSortButtonPressed;
    soundManager.PlaySelectMenuSFX();
  }

  /// <summary>
  /// Must list every sort button; a button left out here would stay pressed after another one is
  /// chosen.
  /// </summary>
  private void ResetSortButtonImage()
  {
    allSortButton.sprite = staffSortButton;
    star1SortButton.sprite = smallStaffSortButton;
    star2SortButton.sprite = smallStaffSortButton;
    star3SortButton.sprite = smallStaffSortButton;
    knowledgeSortButton.sprite = staffSortButton;
    fameSortButton.sprite = staffSortButton;
    highestStaminaSortButton.sprite = staffSortButton;
    lowestStaminaSortButton.sprite = staffSortButton;
    doctorSortButton.sprite = staffSortButton;
    nurseSortButton.sprite = staffSortButton;
    surgeonSortButton.sprite = staffSortButton;
    assistantSortButton.sprite = staffSortButton;
    janitorSortButton.sprite = staffSortButton;
    idleSortButton.sprite = staffSortButton;
  }

  /// <summary>
  /// Keeps the saved order. In a resting room it keeps only staff below max stamina whose job
  /// matches staffJobTitle, unless that is Any. Elsewhere only the job filter applies.
  /// </summary>
  void DefaultStaffSort()
  {
    staffDataList = new List<Staff>();
    // Sets the stored type to All, the type ConfirmStaffSortButton already holds when it calls
    // this method.
    staffSortType = StaffSortType.All;

    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    // These three names mark resting rooms. Because the name is empty outside a MiniHospital, a
    // ward never takes this branch.
    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          if (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }

    else
    {
      // Outside a resting room stamina is not checked, so both fully rested and exhausted staff
      // are listed.
      if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          staffDataList.Add(staffList[i]);
        }
      }

      else if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffList[i].jobTitle == staffJobTitle)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// Keeps staff whose star count from staffDataHandler is 1, in saved order, under the same
  /// resting-room and job filters as DefaultStaffSort. Star2Sort and Star3Sort differ only in the
  /// star value.
  /// </summary>
  void Star1Sort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 1)
          {
            if (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any)
            {
              staffDataList.Add(staffList[i]);
            }
          }
        }
      }
    }

    else
    {
      if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffJobTitle == staffList[i].jobTitle && staffDataHandler.GetStaffStar(staffList[i]) == 1)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }

      else if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 1)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  void Star2Sort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 2)
          {
            if (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any)
            {
              staffDataList.Add(staffList[i]);
            }
          }
        }
      }
    }

    else
    {
      if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffJobTitle == staffList[i].jobTitle && staffDataHandler.GetStaffStar(staffList[i]) == 2)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }

      else if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 2)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  void Star3Sort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 3)
          {
            if (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any)
            {
              staffDataList.Add(staffList[i]);
            }
          }
        }
      }
    }

    else
    {
      if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffJobTitle == staffList[i].jobTitle && staffDataHandler.GetStaffStar(staffList[i]) == 3)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }

      else if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffDataHandler.GetStaffStar(staffList[i]) == 3)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// Builds a candidate list with the DefaultStaffSort filters, then orders it by knowledge,
  /// highest first.
  /// </summary>
  void KnowledgeSort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffListSaved = staffSaveLoadData.staffData.staff;
    List<Staff> staffListSort = new List<Staff>();

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffListSaved.Count; i++)
      {
        if (staffListSaved[i].stamina < staffListSaved[i].staffStats.maxStamina)
        {
          if (staffJobTitle == staffListSaved[i].jobTitle || staffJobTitle == JobTitle.Any)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    else
    {
      if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          staffListSort.Add(staffListSaved[i]);
        }
      }

      else if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          if (staffListSaved[i].jobTitle == staffJobTitle)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    // Selection sort: each pass scans the remaining candidates, moves the highest to staffDataList
    // and removes it, so n candidates take n passes. The strict greater-than keeps the earliest of
    // equal values, and a pass where no value exceeds 0 takes index 0. Example: knowledge 5, 9, 5
    // gives 9, then the first 5, then the second 5.
    while (staffListSort.Count > 0)
    {
      int pickIndex = 0;
      int pickValue = 0;

      for (int i = 0; i < staffListSort.Count; i++)
      {
        if (staffListSort[i].staffStats.knowledge > pickValue)
        {
          pickValue = staffListSort[i].staffStats.knowledge;
          pickIndex = i;
        }
      }

      staffDataList.Add(staffListSort[pickIndex]);
      staffListSort.RemoveAt(pickIndex);
    }
  }

  /// <summary>
  /// Same filter and selection sort as KnowledgeSort, keyed on fame.
  /// </summary>
  void FameSort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffListSaved = staffSaveLoadData.staffData.staff;
    List<Staff> staffListSort = new List<Staff>();

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffListSaved.Count; i++)
      {
        if (staffListSaved[i].stamina < staffListSaved[i].staffStats.maxStamina)
        {
          if (staffJobTitle == staffListSaved[i].jobTitle || staffJobTitle == JobTitle.Any)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    else
    {
      if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          staffListSort.Add(staffListSaved[i]);
        }
      }

      else if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          if (staffListSaved[i].jobTitle == staffJobTitle)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    // Ties keep the saved order, as in KnowledgeSort.
    while (staffListSort.Count > 0)
    {
      int pickIndex = 0;
      int pickValue = 0;

      for (int i = 0; i < staffListSort.Count; i++)
      {
        if (staffListSort[i].staffStats.fame > pickValue)
        {
          pickValue = staffListSort[i].staffStats.fame;
          pickIndex = i;
        }
      }

      staffDataList.Add(staffListSort[pickIndex]);
      staffListSort.RemoveAt(pickIndex);
    }
  }

  /// <summary>
  /// Same as KnowledgeSort, keyed on current stamina, highest first.
  /// </summary>
  void HighestStaminaSort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffListSaved = staffSaveLoadData.staffData.staff;
    List<Staff> staffListSort = new List<Staff>();

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffListSaved.Count; i++)
      {
        if (staffListSaved[i].stamina < staffListSaved[i].staffStats.maxStamina)
        {
          if (staffJobTitle == staffListSaved[i].jobTitle || staffJobTitle == JobTitle.Any)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    else
    {
      if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          staffListSort.Add(staffListSaved[i]);
        }
      }

      else if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          if (staffListSaved[i].jobTitle == staffJobTitle)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    // A member with 0 stamina is never picked by value. Members with 0 are taken from index 0, in
    // saved order, once every remaining member has 0.
    while (staffListSort.Count > 0)
    {
      int pickIndex = 0;
      int pickValue = 0;

      for (int i = 0; i < staffListSort.Count; i++)
      {
        if (staffListSort[i].stamina > pickValue)
        {
          pickValue = staffListSort[i].stamina;
          pickIndex = i;
        }
      }

      staffDataList.Add(staffListSort[pickIndex]);
      staffListSort.RemoveAt(pickIndex);
    }
  }

  /// <summary>
  /// Same filter as KnowledgeSort, ordered by current stamina, lowest first.
  /// </summary>
  void LowestStaminaSort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffListSaved = staffSaveLoadData.staffData.staff;
    List<Staff> staffListSort = new List<Staff>();

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffListSaved.Count; i++)
      {
        if (staffListSaved[i].stamina < staffListSaved[i].staffStats.maxStamina)
        {
          if (staffJobTitle == staffListSaved[i].jobTitle || staffJobTitle == JobTitle.Any)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    else
    {
      if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          staffListSort.Add(staffListSaved[i]);
        }
      }

      else if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffListSaved.Count; i++)
        {
          if (staffListSaved[i].jobTitle == staffJobTitle)
          {
            staffListSort.Add(staffListSaved[i]);
          }
        }
      }
    }

    while (staffListSort.Count > 0)
    {
      int pickIndex = 0;
      // The scan starts from 1000, so a member is picked by value only if its stamina is below
      // 1000; when none is, index 0 is taken. Example: stamina 40, 10, 40 gives 10, then the first
      // 40, then the second 40.
      int pickValue = 1000;

      for (int i = 0; i < staffListSort.Count; i++)
      {
        if (staffListSort[i].stamina < pickValue)
        {
          pickValue = staffListSort[i].stamina;
          pickIndex = i;
        }
      }

      staffDataList.Add(staffListSort[pickIndex]);
      staffListSort.RemoveAt(pickIndex);
    }
  }

  /// <summary>
  /// Keeps only staff whose job is newJobTitle, in saved order. The slot's required job still
  /// applies, so a Doctors filter on a slot that needs Nurses yields an empty list.
  /// </summary>
  void StaffSort(JobTitle newJobTitle)
  {
    staffDataList = new List<Staff>();
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          // The slot's own job still restricts the list, as in the other branch below.
          if (staffList[i].jobTitle == newJobTitle && (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any))
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }

    else
    {
      if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffJobTitle == staffList[i].jobTitle && staffList[i].jobTitle == newJobTitle)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }

      else if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffList[i].jobTitle == newJobTitle)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// Keeps only unassigned staff (floorNumber 999), under the same resting-room and job filters.
  /// </summary>
  void IdleSort()
  {
    staffDataList = new List<Staff>();
    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    string roomName = GetSelectedHospitalRoomName();

    if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge")
    {
      for (int i = 0; i < staffList.Count; i++)
      {
        if (staffList[i].stamina < staffList[i].staffStats.maxStamina)
        {
          if (staffList[i].floorNumber == 999)
          {
            if (staffJobTitle == staffList[i].jobTitle || staffJobTitle == JobTitle.Any)
            {
              staffDataList.Add(staffList[i]);
            }
          }
        }
      }
    }

    else
    {
      if (staffJobTitle != JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffJobTitle == staffList[i].jobTitle && staffList[i].floorNumber == 999)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }

      else if (staffJobTitle == JobTitle.Any)
      {
        for (int i = 0; i < staffList.Count; i++)
        {
          if (staffList[i].floorNumber == 999)
          {
            staffDataList.Add(staffList[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// Draws staffDataList into the slots. Slot i shows entry i, so the holder needs at least as many
  /// slots as the list has entries. Child indexes of a slot used here and in the helpers: 0 staff
  /// image, 1 star row, 2 stamina holder, 4 knowledge, 5 fame, 6 work icon, 7 room-name indicator,
  /// 8 selected marker.
  /// </summary>
  void UpdateStaffSlot()
  {
    ResetStaffSlots();

    // The no-staff message shows only when the filters left no one.
    if(staffDataList.Count > 0)
      noStaffAvailableText.gameObject.SetActive(false);
    else
      noStaffAvailableText.gameObject.SetActive(true);

    List<Staff> staffList = staffSaveLoadData.staffData.staff;

    for (int i = 0; i < staffDataList.Count; i++)
    {
      staffPanelSlots[i].SetActive(true);

      //enable staff image
      staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
      // GetStaffSprite returns null when the name is not in the matching cache, leaving the image
      // with no sprite.
      staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = GetStaffSprite(staffDataList[i].jobTitle, staffDataList[i].staffName);

      // Marks the member already placed on this side, according to staffDisplayControlHandler's
      // selected IDs.
      if (staffDataList[i].staffID == staffDisplayControlHandler.GetSelectedStaffID()[staffLeftOrRightIndex])
      {
        staffPanelSlots[i].transform.GetChild(8).gameObject.SetActive(true);
      }

      else
      {
        staffPanelSlots[i].transform.GetChild(8).gameObject.SetActive(false);
      }

      UpdateStaffRoomName(i);
      UpdateStaffStats(i);
      UpdateStaffStars(i);
      UpdateStaffWorkIcon(i);
    }

    // Moves the scroll content back to its starting position so each rebuild opens at the start of
    // the list.
    staffSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
  }

  /// <summary>
  /// A star count other than 1, 2 or 3 leaves the sprite that the reused slot last showed.
  /// </summary>
  void UpdateStaffStars(int i)
  {
    switch (staffDataHandler.GetStaffStar(staffDataList[i]))
    {
      case 1:
        staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = oneStar;
        break;

      case 2:
        staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = twoStar;
        break;

      case 3:
        staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = threeStar;
        break;
    }
  }

  /// <summary>
  /// Shows the name of the room or ward the member works in, or hides the indicator for an
  /// unassigned member.
  /// </summary>
  void UpdateStaffRoomName(int i)
  {
    // A floorNumber of 999 means the staff member is not assigned to any floor. Any other value is
    // used directly as an index into floors, or into the wards for a ward's staff.
    if (staffDataList[i].floorNumber != 999)
    {
      string roomName = staffDataList[i].hospitalType == HospitalType.PatientsWard
        ? wardDataHandler.wardSaveLoadData.wardData.wards[staffDataList[i].floorNumber].roomName
        : saveLoadData.playerData.floors[staffDataList[i].floorNumber].room.roomName;
      //activate indicator
      staffPanelSlots[i].transform.GetChild(7).gameObject.SetActive(true);
      staffPanelSlots[i].transform.GetChild(7).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = roomName;
    }
    else
      staffPanelSlots[i].transform.GetChild(7).gameObject.SetActive(false);
  }

  /// <summary>
  /// Writes knowledge and fame as text, then passes the slot's stamina parts to
  /// UpdateStaffStaminaBarUI.
  /// </summary>
  void UpdateStaffStats(int i)
  {
    staffPanelSlots[i].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = staffDataList[i].staffStats.knowledge.ToString();
    staffPanelSlots[i].transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = staffDataList[i].staffStats.fame.ToString();

    GameObject staffStaminaHolder = staffPanelSlots[i].transform.GetChild(2).gameObject;
    RectTransform staminaBar = staffStaminaHolder.transform.GetChild(1).GetComponent<RectTransform>();
    TextMeshProUGUI staminaValue = staffStaminaHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

    int staffStamina = staffDataList[i].stamina;
    int maxStaffStamina = staffDataList[i].staffStats.maxStamina;

    UpdateStaffStaminaBarUI(staffStaminaHolder, staminaBar, staminaValue, staffStamina, maxStaffStamina);
  }

  /// <summary>
  /// Sizes the bar to the stamina fraction by pulling its right edge in from the holder's width.
  /// Example: width 200, maxStamina 100 and stamina 75 give 2 units per point and an inset of 2 ×
  /// 25 = 50, so the bar's right offset becomes -50. Full stamina gives no inset; empty gives the
  /// whole width.
  /// </summary>
  void UpdateStaffStaminaBarUI(GameObject staffStaminaHolder, RectTransform staffStaminaBar, TextMeshProUGUI staminaValue, int staffStamina, int maxStaffStamina)
  {
    staffStaminaHolder.SetActive(true);

    float initialXPos = staffStaminaHolder.GetComponent<RectTransform>().sizeDelta.x;
    float valuePerLevel = (initialXPos / maxStaffStamina);
    float newXPos = valuePerLevel * (maxStaffStamina - staffStamina);
    staffStaminaBar.offsetMax = new Vector2(-newXPos, staffStaminaBar.offsetMax.y);

    // Shows stamina over maximum, such as 75/100.
    staminaValue.text = staffStamina.ToString() + "/" + maxStaffStamina.ToString();
  }

  /// <summary>
  /// Picks the idle, resting or working icon, each with its own size so that the different sprites
  /// fit the slot.
  /// </summary>
  void UpdateStaffWorkIcon(int i)
  {
    int staffFloorNumber = staffDataList[i].floorNumber;

    //if staff is idling
    if (staffFloorNumber == 999)
    {
      staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffNotWorkingIconSprite;
      staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(19, 24);
    }

    else if (staffDataList[i].floorNumber != 999)
    {
      // Only a hospital room can be a resting room.
      string roomName = staffDataList[i].hospitalType == HospitalType.MiniHospital ? saveLoadData.playerData.floors[staffFloorNumber].room.roomName : string.Empty;
      // Only the three resting-room names in a MiniHospital get the resting icon; any other room,
      // and every ward, falls to the working icon.
      switch (roomName)
      {
        case "Break Room":
        case "Nurse Station":
        case "Doctors Lounge":
          if (staffDataList[i].hospitalType == HospitalType.MiniHospital)
          {
            staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffRestingIconSprite;
            staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(16, 25);
            break;
          }
          goto default;

        default:
          staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffWorkingIconSprite;
          staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(21, 18);
          break;
      }
    }
  }

  /// <summary>
  /// Finds the portrait by name in the cache for the job, and the first match wins. None, a job
  /// with no case or a name that is not found returns null. Assistants, Securities, Chefs and
  /// Janitors share miscSoCache.
  /// </summary>
  Sprite GetStaffSprite(JobTitle newJobTitle, string staffName)
  {
    switch (newJobTitle)
    {
      case JobTitle.None:
        return null;

      case JobTitle.Any:
        {
          for (int i = 0; i < soCacheLoader.allSoCache.Length; i++)
          {
            if (staffName == soCacheLoader.allSoCache[i].staffName)
            {
              return soCacheLoader.allSoCache[i].sprite;
            }
          }
          return null;
        }

      case JobTitle.Doctors:
        {
          for (int i = 0; i < soCacheLoader.doctorSOCache.Length; i++)
          {
            if (staffName == soCacheLoader.doctorSOCache[i].staffName)
            {
              return soCacheLoader.doctorSOCache[i].sprite;
            }
          }
          return null;
        }

      case JobTitle.Surgeons:
        {
          for (int i = 0; i < soCacheLoader.surgeonSOCache.Length; i++)
          {
            if (staffName == soCacheLoader.surgeonSOCache[i].staffName)
            {
              return soCacheLoader.surgeonSOCache[i].sprite;
            }
          }
          return null;
        }

      case JobTitle.Nurses:
        {
          for (int i = 0; i < soCacheLoader.nurseSOCache.Length; i++)
          {
            if (staffName == soCacheLoader.nurseSOCache[i].staffName)
            {
              return soCacheLoader.nurseSOCache[i].sprite;
            }
          }
          return null;
        }

      case JobTitle.Assistants:
      case JobTitle.Securities:
      case JobTitle.Chefs:
      case JobTitle.Janitors:
        {
          for (int i = 0; i < soCacheLoader.miscSoCache.Length; i++)
          {
            if (staffName == soCacheLoader.miscSoCache[i].staffName)
            {
              return soCacheLoader.miscSoCache[i].sprite;
            }
          }
          return null;
        }

      default:
        return null;
    }
  }

  /// <summary>
  /// Lets other handlers read which side, 0 for left or 1 for right, the picker was opened for.
  /// </summary>
  public int GetLeftOrRightStaffIndex()
  {
    return staffLeftOrRightIndex;
  }

  /// <summary>
  /// Closes the picker and restores the room status UI that LeftStaffButton or RighStaffButton hid.
  /// </summary>
  public void CloseStaffSelectionCanvasButton()
  {
    soundManager.PlayCancelMenuSFX();
    tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
    staffSelectionCanvas.SetActive(false);
    roomStatusControlHandler.EnableRoomStatusUI();
  }
}
