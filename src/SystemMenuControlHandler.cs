/*
 * Runs the system menu: opening and closing its settings, mail, notices, feedback, guide and
 * debugger canvases, and forwarding guide buttons to the tutorial handler. Sound settings flow
 * both ways. Opening settings copies the saved volumes into the sliders, every slider change is
 * pushed live to the sound manager, and closing settings writes the slider values back to player
 * data and saves. The mail notification button sprite is kept in step with the saved flag, which
 * is saved on every toggle.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SystemMenuControlHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private MailControlHandler mailControlHandler;

    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private GameObject settingsCanvas;

    [SerializeField]
    private GameObject mailCanvas;

    [SerializeField]
    private Image mailNotificationButton;

    [SerializeField]
    private GameObject feedbackCanvas;

    [SerializeField]
    private GameObject gameGuideCanvas;

    [SerializeField]
    private GameObject noticesCanvas;

    [SerializeField]
    private PopupCanvasManager popupCanvasManager;

    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;

    bool isInSystemMenu = false;

    [Header("Debugger")]
    [SerializeField]
    private GameObject debuggerCanvas;

    [SerializeField]
    private GameObject debuggerPasswordCanvas;

    [SerializeField]
    private GameObject passwordInputField;

    [SerializeField]
    private Slider bgmSlider;

    [SerializeField]
    private Slider sfxSlider;

    [Header("Sprites")]
    [SerializeField]
    private Sprite enableButtonSprite;

    [SerializeField]
    private Sprite disableButtonSprite;

    private void Start()
    {
        // A change on either slider re-applies both volumes, so the sound manager always receives
        // the current pair whichever one moved.
        bgmSlider.onValueChanged.AddListener((v) =>
        {
            ValueChangeCheck();
        });

        sfxSlider.onValueChanged.AddListener((v) =>
        {
            ValueChangeCheck();
        });
    }

    public void ValueChangeCheck()
    {
        soundManager.AdjustBGMVolume(bgmSlider.value);
        soundManager.AdjustSFXVolume(sfxSlider.value);
    }

    private void UpdateSoundSettings()
    {
        bgmSlider.value = saveLoadData.playerData.bgmVolume;
        sfxSlider.value = saveLoadData.playerData.sfxVolume;
    }

    public bool GetIsInSystemMenu()
    {
        return isInSystemMenu;
    }

    public void SettingsButton()
    {
        // Assigning Slider.value raises onValueChanged when the value changes, so loading the
        // saved volumes here also applies them through ValueChangeCheck before the canvas appears.
        UpdateSoundSettings();
        settingsCanvas.SetActive(true);
    }

    public void CloseSettingsCanvasButton()
    {
        settingsCanvas.SetActive(false);
        // Save bgm and sfx settings to JSON file
        saveLoadData.playerData.sfxVolume = sfxSlider.value;
        saveLoadData.playerData.bgmVolume = bgmSlider.value;
        // Volumes change live while the canvas is open but are only persisted here, when the
        // canvas is closed through this button.
        saveLoadData.SaveData();
    }

    public void OpenMailCanvasButton()
    {
        mailCanvas.SetActive(true);

        // The sprite is refreshed from the saved flag on every open, so it matches even if the
        // flag changed elsewhere.
        if (saveLoadData.playerData.mailNotification)
        {
            mailNotificationButton.sprite = enableButtonSprite;
        }
        else
        {
            mailNotificationButton.sprite = disableButtonSprite;
        }

    }

    public void CloseMailCanvasButton()
    {
        mailCanvas.SetActive(false);
    }

    public void ToggleMailNotificationButton()
    {
        // Flips the saved flag and the sprite together and saves at once, unlike the sound
        // settings, which wait for the canvas to close.
        if (saveLoadData.playerData.mailNotification)
        {
            saveLoadData.playerData.mailNotification = false;
            mailNotificationButton.sprite = disableButtonSprite;
        }
        else if (!saveLoadData.playerData.mailNotification)
        {
            saveLoadData.playerData.mailNotification = true;
            mailNotificationButton.sprite = enableButtonSprite;
        }

        // Save to save data json file
        saveLoadData.SaveData();
    }


    public void OpenLeaderboardCanvasButton()
    {
        // This button and FacebookLoginButton open nothing; both only show an error popup.
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Service not available");
    }

    public void OpenDebuggerCanvas()
    {
        debuggerCanvas.SetActive(true);
    }

    public void ConfirmDebuggerPasswordButton()
    {
        // The field text is compared with a fixed string. A match swaps the password canvas for
        // the debugger canvas; anything else shows an error popup and clears the field for another
        // try.
        string inputPassword = passwordInputField.GetComponent<TMP_InputField>().text;

        if (inputPassword == "button")
        {
            debuggerCanvas.SetActive(true);
            debuggerPasswordCanvas.SetActive(false);
        }
        else if (inputPassword != "button")
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Access denied");
            passwordInputField.GetComponent<TMP_InputField>().text = string.Empty;
        }
    }

    public void CloseDebuggerPasswordCanvasButton()
    {
        debuggerPasswordCanvas.SetActive(false);
    }

    public void CloseDebuggerCanvas()
    {
        debuggerCanvas.SetActive(false);
    }

    public void OpenNoticesCanvasButton()
    {
        noticesCanvas.SetActive(true);
    }

    public void CloseNoticesCanvasButton()
    {
        noticesCanvas.SetActive(false);
    }

    public void OpenFeedbackCanvasButton()
    {
        feedbackCanvas.SetActive(true);
    }

    public void CloseFeedbackCanvasButton()
    {
        feedbackCanvas.SetActive(false);
    }

    public void OpenGameGuideCanvasButton()
    {
        gameGuideCanvas.SetActive(true);
    }

    public void CloseGameGuideCanvasButton()
    {
        gameGuideCanvas.SetActive(false);
    }

    public void MailGuide()
    {
        // Each guide button from here on opens one tutorial canvas through tutorialControlHandler
        // and does nothing else.
        tutorialControlHandler.OpenMailTutorialCanvas();
    }

    public void StaffManagementGuide()
    {
        tutorialControlHandler.OpenStaffMangementTutorialCanvas();
    }

    public void ShopGuide()
    {
        tutorialControlHandler.OpenShopTutorialCanvas();
    }

    public void MedicalFacilityGuide()
    {
        tutorialControlHandler.OpenMedicalFacilityTutorialCanvas();
    }

    public void UtilityRoomGuide()
    {
        tutorialControlHandler.OpenUtilityRoomTutorialCanvas();
    }

    public void ConsumerRoomGuide()
    {
        tutorialControlHandler.OpenConsumerRoomTutorialCanvas();
    }

    public void QuestGuide()
    {
        tutorialControlHandler.OpenQuestTutorialCanvas();
    }

    public void HospitalUpkeepGuide()
    {
        tutorialControlHandler.OpenHospitalUpkeepTutorialCanvas();
    }

    public void LiftGuide()
    {
        tutorialControlHandler.OpenLiftTutorialCanvas();
    }

    public void FacebookLoginButton()
    {
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Service not available");
    }
}
