/*
 * Drives the game's bottom menu and several pop-up panels, switching between the tower, quest,
 * lift, library, staff and shop pages. Each page button is a toggle: if its page canvas is already
 * active it routes to BottomMenuState.None, otherwise to that page's state. ExecuteBottomButton
 * first runs ResetBottomButtonConfiguration, which hides the managed pages and restores their
 * buttons, and only then opens the chosen page. The bottomMenuState field records the open page,
 * which other code can read through GetBottomMenuState. The static isInMenu flags on CameraHandler
 * and TouchInputController tell camera and touch input that a menu is up, and the close paths
 * clear them.
 */
using BitBenderGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverallMenuControlHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private StaffDataHandler employeeDataHandler;
    [SerializeField]
    private MailSaveLoadData mailSaveLoadData;
    /// <summary>
    /// Holds the saved milestone data read by this class: isBasicTutorialDone,
    /// isAtFinalSpeechBasicTutorial, isFirstQuest and playerLevel. These decide when the tutorial
    /// canvas comes back and which bottom buttons are unlocked.
    /// </summary>
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;

    /// <summary>
    /// Its Canvas component's pixelPerfect flag is turned on only by the Shop branch of
    /// ExecuteBottomButton and off by every other branch, including None.
    /// </summary>
    [SerializeField]
    private GameObject overallMenuCanvas;

    [SerializeField]
    private FloorSelectionMenuHandler floorSelectionMenuHandler;
    [SerializeField]
    private MilestoneDataHandler milestoneDataHandler;
    [SerializeField]
    private BuildRoomMenuControlHandler buildRoomMenuControlHandler;

    [SerializeField]
    private GameObject tutorialCanvas;
    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;

    [SerializeField]
    private GameObject gameFader;
    [SerializeField]
    private EventMenuControlHandler eventMenuControlHandler;

    [Header("TopMenu")]
    [SerializeField]
    private TopMenuControlHandler topMenuControlHandler;

    [SerializeField]
    private MailControlHandler mailControlHandler;
    /// <summary>
    /// Every page-opening branch hides this and questNotifications. ResetBottomButtonConfiguration
    /// shows questNotifications again and leaves the mail button to MailControlHandler.
    /// </summary>
    [SerializeField]
    private GameObject mailNotification;
    [SerializeField]
    private GameObject questNotifications;

    /// <summary>
    /// These three canvases are shown only by the Shop branch and hidden on every reset.
    /// </summary>
    [SerializeField]
    private GameObject staffTicketCanvas;
    [SerializeField]
    private GameObject blueprintTicketCanvas;
    [SerializeField]
    private GameObject vipCardCanvas;
    /// <summary>
    /// Hidden on every reset. The None path and CloseAllCanvasButton then let TopMenuControlHandler
    /// decide whether it comes back.
    /// </summary>
    [SerializeField]
    private GameObject receptionWarningButton;

    [Header("BottomMenu")]
    [SerializeField]
    private GameObject menuCanvas;
    /// <summary>
    /// Pressed sprite that AnimateButton puts on the active bottom button. ResetButtonAnimation
    /// puts the up sprite below back.
    /// </summary>
    [SerializeField]
    private Sprite bottomButtonDownSprite;
    [SerializeField]
    private Sprite bottomButtonUpSprite;
    /// <summary>
    /// This border and closeAllCanvasBGButton are hidden only by the Lift branch and shown again by
    /// ResetBottomButtonConfiguration.
    /// </summary>
    [SerializeField]
    private GameObject fileBackgroundBorder;
    [SerializeField]
    private GameObject closeAllCanvasBGButton;

    [Header("Tower UI")]
    [SerializeField]
    private GameObject towerPageCanvas;
    [SerializeField]
    private WardsMenuControlHandler wardsMenuControlHandler;
    [SerializeField]
    private Button TowerButtonBorder;
    [SerializeField]
    private GameObject towerText;
    [SerializeField]
    private RectTransform towerIconImageRectTransform;
    [SerializeField]
    private MiniHospitalStatsControlHandler miniHospitalStatsControlHandler;
    [SerializeField]
    private GameObject allWardButton;

    [Header("Staff Panel UI")]
    [SerializeField]
    private GameObject staffPageCanvas;
    [SerializeField]
    private StaffPanelHandler staffPanelHandler;

    [SerializeField]
    private GameObject staffStatusCanvas;

    [SerializeField]
    private Button staffButtonBorder;
    [SerializeField]
    private RectTransform staffIconImageRectTransform;
    [SerializeField]
    private GameObject staffText;
    [SerializeField]
    private StaffInformationHandler staffInformationHandler;
    [SerializeField]
    private GameObject staffNotificationIcon;
    [SerializeField]
    private StaffPassiveController staffPassiveController;

    [Header("Quest")]
    [SerializeField]
    private QuestDataHandler questDataHandler;
    [SerializeField]
    private GameObject questPageCanvas;
    [SerializeField]
    private GameObject questStatusPageCanvas;
    [SerializeField]
    private Button questButtonBorder;
    [SerializeField]
    private GameObject questText;
    [SerializeField]
    private RectTransform questIconImageRectTransform;
    /// <summary>
    /// Hidden when the quest page opens. On reset,
    /// QuestDataHandler.ProcessQuestBottomButtonNotificationIcon is called instead of showing it
    /// directly.
    /// </summary>
    [SerializeField]
    private Image questButtonNotificationIcon;

    [Header("Lift UI")]
    [SerializeField]
    private GameObject LiftPageCanvas;
    [SerializeField]
    private FloorLiftHandler floorLiftHandler;
    [SerializeField]
    private Button liftButtonBorder;
    [SerializeField]
    private GameObject liftButtonText;
    [SerializeField]
    private RectTransform liftIconImageRectTransform;

    [Header("Library UI")]
    [SerializeField]
    private GameObject libraryPageCanvas;
    [SerializeField]
    private Button libraryButtonBorder;
    [SerializeField]
    private GameObject libraryText;
    [SerializeField]
    private RectTransform libraryIconImageRectTransform;
    [SerializeField]
    private LibraryMenuControlHandler libraryMenuControlHandler;

    [Header("Shop UI")]
    [SerializeField]
    private GameObject shopPageCanvas;
    [SerializeField]
    private Button shopButtonBorder;
    [SerializeField]
    private RectTransform shopIconImageRectTransform;
    [SerializeField]
    private GameObject shopText;
    [SerializeField]
    private ShopMenuControlHandler shopMenuControlHandler;
    /// <summary>
    /// When the shop opens, its FinishShopButtonJump trigger is set and then the Animator is
    /// disabled.
    /// </summary>
    [SerializeField]
    private Animator shopButtonJumpAnim;

    

    [Header("Room Status")]
    [SerializeField]
    private GameObject roomStatusCanvas;
    [SerializeField]
    private GameObject staffSelectionCanvas;
    [SerializeField]
    private ScrollRect staffSelectionScrollRect;
    [SerializeField]
    private GameObject roomInfoCanvas;
    [SerializeField]
    private ScrollRect roomInfoScrollRect;
    [SerializeField]
    private PatientSelectionControlHandler patientSelectionControlHandler;
    [SerializeField]
    private GameObject staffSortCanvas;
    [SerializeField]
    private StaffMaintenanceRoomHandler staffMaintenanceRoomHandler;
    [SerializeField]
    private GameObject staffMaintenanceCanvas;
    
    
    [Header("Confirmation")]
    [SerializeField]
    private GameObject confirmationCanvas;

    [Header("Error status UI")]
    [SerializeField]
    private GameObject errorStatusCanvas;
    [SerializeField]
    private TextMeshProUGUI errorText;

    [Header("Currency")]
    [SerializeField]
    private CurrencyManager moneyManager;

    [Header("Audio")]
    [SerializeField]
    private SoundManager soundManager;

    /// <summary>
    /// Page currently open from the bottom menu. ResetBottomButtonConfiguration and
    /// ResetLiftButtonAnimation write None to it, and ExecuteBottomButton sets the chosen page
    /// after its own reset.
    /// </summary>
    private BottomMenuState bottomMenuState;
    /// <summary>
    /// Button locks are applied before the library, blueprint, staff and maintenance slots are
    /// built. The game fader is switched on last, once the rest of the menu setup has run.
    /// </summary>
    private void Start()
    {
        DisableOrEnableMenuButtons();
        libraryMenuControlHandler.InitiateStaffPageLibrary();
        libraryMenuControlHandler.InitializeMilestonePage();
        buildRoomMenuControlHandler.InitializeBlueprintPanelSlots();
        staffPanelHandler.InitializeStaffPanelSlots();

        staffMaintenanceRoomHandler.InitializeRoomSlots();

        gameFader.SetActive(true);
    }
    /// <summary>
    /// Closes the room status panel and each sub-panel opened from it (staff selection, sort,
    /// maintenance, room info, patient selection). It also clears both isInMenu flags and hides the
    /// tutorial finger-tap prompt.
    /// </summary>
    public void CloseRoomStatusButton()
    {
        //If the basic tutorial hasnt been finished and got to the last speech script
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone || !milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial)
        {
            // The condition holds unless both flags are set. For example, a finished basic
            // tutorial that has not reached the final speech still brings the tutorial canvas
            // back.
            tutorialCanvas.SetActive(true);
        }

        soundManager.PlayCancelMenuSFX();
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        confirmationCanvas.SetActive(false);
        roomStatusCanvas.SetActive(false);
        staffSelectionCanvas.SetActive(false);
        // A normalized position of 1 puts the list back at its top, so the next opening starts
        // from the first entry. Vertical scrolling is then left enabled.
        staffSelectionScrollRect.verticalNormalizedPosition = 1;
        staffSelectionScrollRect.vertical = true;

        staffSortCanvas.SetActive(false);

        staffMaintenanceCanvas.SetActive(false);

        roomInfoCanvas.SetActive(false);
        // Same reset to the top, and same scrolling setting, for the room info list.
        roomInfoScrollRect.verticalNormalizedPosition = 1;
        roomInfoScrollRect.vertical = true;
        patientSelectionControlHandler.DeactivatePatientSelectionCanvas();

        tutorialControlHandler.DisableFingerTapUI();
    }
    /// <summary>
    /// Hides the panel shown by EnableAndSetErrorText and clears both isInMenu flags, although
    /// EnableAndSetErrorText sets neither flag.
    /// </summary>
    public void CloseErrorStatusButton()
    {
        soundManager.PlayCancelMenuSFX();
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        errorStatusCanvas.SetActive(false);
    }
    /// <summary>
    /// Shows the menu canvas directly rather than through ExecuteBottomButton, so bottomMenuState
    /// and the button visuals are left unchanged.
    /// </summary>
    public void OpenMainMenuCanvasButton()
    {
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        menuCanvas.SetActive(true);
    }
    public void CloseMainMenuCanvasButton()
    {
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        menuCanvas.SetActive(false);
    }
    /// <summary>
    /// The toggle is driven by the page canvas's own activeSelf flag: pressing again while the
    /// tower page is open closes everything through the None state. The quest, library, staff and
    /// shop buttons below work the same way.
    /// </summary>
    public void OpenOrCloseTowerCanvasButton()
    {
        if(towerPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Tower);
        }
    }
    public void OpenQuestCanvasButton()
    {
        if (questPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Quest);
        }
    }
    
    /// <summary>
    /// Same toggle as the others, with one difference: ResetBottomButtonConfiguration neither hides
    /// LiftPageCanvas nor restores the lift button. ResetLiftButtonAnimation is what restores that
    /// button.
    /// </summary>
    public void OpenOrCloseLiftCanvasButton()
    {
        if (LiftPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Lift);
            // Runs after ExecuteBottomButton, so its reset has already finished before the lift
            // menu is turned on.
            floorLiftHandler.TurnOnLiftMenu();
        }
    }
    
    public void OpenLibraryCanvasButton()
    {
        if (libraryPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Library);
        }
    }
    public void OpenStaffSelectionCanvasButton()
    {
        if (staffPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Staff);
        }
    }
    public void OpenShopCanvasButton()
    {
        if (shopPageCanvas.activeSelf)
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else
        {
            ExecuteBottomButton(BottomMenuState.Shop);
        }
    }
    /// <summary>
    /// Closes any open bottom page with the cancel sound, like the None state. It then lets
    /// TopMenuControlHandler re-evaluate the reception warning button and both booster canvases
    /// that the reset hid. Unlike None, it leaves pixelPerfect and the event button as they are.
    /// </summary>
    public void CloseAllCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        ResetBottomButtonConfiguration();

        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
        topMenuControlHandler.EnableOrDisablePatientBoosterCanvas();
        topMenuControlHandler.EnableOrDisableMarketingBoosterCanvas();
    }
    //All methods that are related in Bottom Menu
    private void ExecuteBottomButton(BottomMenuState state)
    {
        // Each branch starts with ResetBottomButtonConfiguration, which writes None and hides the
        // pages. A page branch then sets its own state, marks touch input as in a menu, and shows
        // menuCanvas and its page before pressing its button. For example, choosing Staff while
        // Quest is open hides the quest page and raises the staff icon in one call.
        switch (state)
        {
            case BottomMenuState.None:
                // None only resets. It then has the top menu restore the reception warning and
                // booster elements that the reset hid, and refreshes the event button.
                ResetBottomButtonConfiguration();
                soundManager.PlayCancelMenuSFX();
               
                topMenuControlHandler.EnableOrDisableReceptionWarningButton();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;

                topMenuControlHandler.EnableOrDisablePatientBoosterCanvas();
                topMenuControlHandler.EnableOrDisableMarketingBoosterCanvas();
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Tower:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Tower;
                miniHospitalStatsControlHandler.UpdateStats();
                soundManager.PlaySelectMenuSFX();
                wardsMenuControlHandler.CheckWhichButtonToEnable();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);

                // Only the touch flag is set here, so CameraHandler.isInMenu stays false after the
                // reset, and the same holds in the other page branches.
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                towerPageCanvas.SetActive(true);
                AnimateButton(TowerButtonBorder, towerIconImageRectTransform, towerText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Quest:
                ResetBottomButtonConfiguration();
                soundManager.PlaySelectMenuSFX();
                bottomMenuState = BottomMenuState.Quest;
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                questButtonNotificationIcon.gameObject.SetActive(false);

                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                questPageCanvas.SetActive(true);
                questDataHandler.UpdateAcceptedQuestList();
                AnimateButton(questButtonBorder, questIconImageRectTransform, questText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Lift:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Lift;
                soundManager.PlaySelectMenuSFX();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);

                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                LiftPageCanvas.SetActive(true);
                // Lift is the only page that hides the background border and the close-all
                // background button; the next reset shows them again.
                fileBackgroundBorder.SetActive(false);
                closeAllCanvasBGButton.SetActive(false);
                AnimateButton(liftButtonBorder, liftIconImageRectTransform, liftButtonText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Library:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Library;
                soundManager.PlaySelectMenuSFX();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);

                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                libraryPageCanvas.SetActive(true);
                AnimateButton(libraryButtonBorder, libraryIconImageRectTransform, libraryText);
                libraryMenuControlHandler.UpdateStaffPage();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Staff:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Staff;
                soundManager.PlaySelectMenuSFX();
                staffPanelHandler.UpdateStaffSlot();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);

                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                staffPageCanvas.SetActive(true);
                AnimateButton(staffButtonBorder, staffIconImageRectTransform, staffText);
                DisableStaffNotification();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Shop:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Shop;
                soundManager.PlaySelectMenuSFX();
                staffTicketCanvas.SetActive(true);
                blueprintTicketCanvas.SetActive(true);
                vipCardCanvas.SetActive(true);
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                // The jump trigger is set first, and disabling the Animator afterwards stops
                // further animation updates on the shop button.
                shopButtonJumpAnim.SetTrigger("FinishShopButtonJump");
                shopButtonJumpAnim.enabled = false;

                //Only initialize displayed items once all conditions to show is fulfilled
                shopMenuControlHandler.InitializeShopMenu();

                //If first time purchasing shop items, process milestone quest
                milestoneDataHandler.ProcessMilestone("Shopping Spree");

                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                shopPageCanvas.SetActive(true);
                AnimateButton(shopButtonBorder, shopIconImageRectTransform, shopText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = true;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
        }

    }
    /// <summary>
    /// Shows a bottom button as pressed: the down sprite goes on its Image, the icon is lifted to a
    /// local y of 20, and its label is shown. ResetButtonAnimation undoes exactly these three
    /// changes and puts the icon back at y 0.
    /// </summary>
    private void AnimateButton(Button newButton, RectTransform newRectTransform, GameObject newGO)
    {
        newButton.GetComponent<Image>().sprite = bottomButtonDownSprite;
        newRectTransform.localPosition = new Vector3(0, 20, 0);
        newGO.SetActive(true);
    }
    private void ResetButtonAnimation(Button newButton, RectTransform newRectTransform, GameObject newGO)
    {
        newButton.GetComponent<Image>().sprite = bottomButtonUpSprite;
        newRectTransform.localPosition = new Vector3(0, 0, 0);
        newGO.SetActive(false);
    }
    /// <summary>
    /// Returns the bottom menu to its idle look and clears both isInMenu flags. It hides every page
    /// except the lift page and resets every button except the lift button. Library page reset,
    /// shop tab reset and StaffPassiveController.CheckForUnequipPassive also run here, so they
    /// happen on every page switch as well as on close.
    /// </summary>
    private void ResetBottomButtonConfiguration()
    {
        bottomMenuState = BottomMenuState.None;
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        fileBackgroundBorder.SetActive(true);
        closeAllCanvasBGButton.SetActive(true);
        // Shown here and hidden again by each page-opening branch, so it stays visible only while
        // no page is open.
        questNotifications.SetActive(true);
        mailControlHandler.EnableOrDisableMailButton();

        menuCanvas.SetActive(false);
        staffTicketCanvas.SetActive(false);
        blueprintTicketCanvas.SetActive(false);
        vipCardCanvas.SetActive(false);
        receptionWarningButton.SetActive(false);
        topMenuControlHandler.DisablePatientBoosterCanvas();
        topMenuControlHandler.DisableMarketingBoosterCanvas();

        towerPageCanvas.SetActive(false);
        ResetButtonAnimation(TowerButtonBorder, towerIconImageRectTransform, towerText);

        questPageCanvas.SetActive(false);
        questStatusPageCanvas.SetActive(false);
        ResetButtonAnimation(questButtonBorder, questIconImageRectTransform, questText);
        questDataHandler.ProcessQuestBottomButtonNotificationIcon();

        libraryPageCanvas.SetActive(false);
        libraryMenuControlHandler.ResetLibraryPage();
        ResetButtonAnimation(libraryButtonBorder, libraryIconImageRectTransform, libraryText);
        libraryMenuControlHandler.blueprintInfoCanvas.SetActive(false);

        shopPageCanvas.SetActive(false);
        ResetButtonAnimation(shopButtonBorder, shopIconImageRectTransform, shopText);
        shopMenuControlHandler.ResetShopTabCanvas();
        
        staffStatusCanvas.SetActive(false);
        staffPageCanvas.SetActive(false);
        staffInformationHandler.DisableStaffPassiveCanvas();
        ResetButtonAnimation(staffButtonBorder, staffIconImageRectTransform, staffText);
        staffPassiveController.CheckForUnequipPassive();

        confirmationCanvas.SetActive(false);
        shopMenuControlHandler.staffObtainedCanvas.SetActive(false);
    }
    /// <summary>
    /// Public because ResetBottomButtonConfiguration does not restore the lift button. This
    /// restores its sprite, icon position and label and sets the state to None, but leaves
    /// LiftPageCanvas as it is.
    /// </summary>
    public void ResetLiftButtonAnimation()
    {
        ResetButtonAnimation(liftButtonBorder, liftIconImageRectTransform, liftButtonText);
        bottomMenuState = BottomMenuState.None;
    }
    /// <summary>
    /// Only delegates to FloorSelectionMenuHandler.CheckFloorOccupancy; no canvas is changed here.
    /// </summary>
    public void OpenFloorSelectionCanvasButton()
    {
        floorSelectionMenuHandler.CheckFloorOccupancy();
    }
    public void CloseStaffStatusCanvasButton()
    {
        staffStatusCanvas.SetActive(false);
        soundManager.PlayCancelMenuSFX();
    }

    /// <summary>
    /// Reports None when no page is open. The Lift state lasts from opening the lift until a reset
    /// or ResetLiftButtonAnimation writes None.
    /// </summary>
    public BottomMenuState GetBottomMenuState()
    {
        return bottomMenuState;
    }
    /// <summary>
    /// Shows the error panel with the given text without setting either isInMenu flag.
    /// CloseErrorStatusButton hides the panel.
    /// </summary>
    public void EnableAndSetErrorText(string newText)
    {
        errorStatusCanvas.SetActive(true);
        errorText.text = newText;
    }

    //All methods that are related to Milestone
    //Sets buttons to interactable and its color to white, else the buttons will not be interactable and its color is gray
    public void DisableOrEnableMenuButtons()
    {
        if (CheckIfBasicTutorialFinished() == true)
        {
            TowerButtonBorder.interactable = true;
            TowerButtonBorder.GetComponent<Image>().color = new Color(1, 1, 1);
            towerIconImageRectTransform.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        else
        {
            TowerButtonBorder.interactable = false;
            TowerButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            towerIconImageRectTransform.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }

        // The threshold is inclusive: level 3 unlocks, level 2 stays locked. The library and shop
        // checks below use the same value.
        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            staffButtonBorder.interactable = true;
            staffButtonBorder.GetComponent<Image>().color = new Color(1, 1, 1);
            staffIconImageRectTransform.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        else
        {
            staffButtonBorder.interactable = false;
            staffButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            staffIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        if(milestoneSaveLoadData.milestoneData.isFirstQuest == true)
        {
            questButtonBorder.interactable = true;
            questButtonBorder.GetComponent<Image>().color = new Color(1, 1, 1);
            questIconImageRectTransform.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        else if (milestoneSaveLoadData.milestoneData.isFirstQuest == false)
        {
            questButtonBorder.interactable = false;
            questButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            questIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }

        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            libraryButtonBorder.interactable = true;
            libraryButtonBorder.GetComponent<Image>().color = new Color(1, 1, 1);
            libraryIconImageRectTransform.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        else
        {
            libraryButtonBorder.interactable = false;
            libraryButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            libraryIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }

        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            shopButtonBorder.interactable = true;
            shopButtonBorder.GetComponent<Image>().color = new Color(1, 1, 1);
            shopIconImageRectTransform.GetComponent<Image>().color = new Color(1, 1, 1);
        }
        else
        {
            shopButtonBorder.interactable = false;
            shopButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            shopIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }




        // Event button visibility is refreshed at the end of every lock pass.
        eventMenuControlHandler.EnableOrDisableEventButton();
    }
    private bool CheckIfBasicTutorialFinished()
    {
        return milestoneSaveLoadData.milestoneData.isBasicTutorialDone;
    }

    /// <summary>
    /// Also called when the staff page opens, so opening that page clears the icon. Within this
    /// class, EnableStaffNotificationIcon is the only call that turns it back on.
    /// </summary>
    public void DisableStaffNotification()
    {
        staffNotificationIcon.SetActive(false);
    }
    public void EnableStaffNotificationIcon()
    {
        staffNotificationIcon.SetActive(true);
    }


}
