/*
 * Reacts to a tutorial animation message: only the exact text "Final basic tutorial speech done"
 * ends the basic tutorial, saving its flags and handing off to the mail tutorial.
 */
using UnityEngine;

public class TutorialAnimationObserver : MonoBehaviour
{
    [SerializeField]
    private Animator shopButtonAnim;
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    private MailControlHandler mailControlHandler;
    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;

    public void TutorialAlertObserver(string message)
    {
        if(message.Equals("Final basic tutorial speech done"))
        {
            // The basic tutorial ends here; the menu locks below read these flags.
            milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial = true;
            // Once this flag is set, ReceptionFingerTapHandler destroys its own object on its next
            // Update.
            milestoneSaveLoadData.milestoneData.isBasicTutorialDone = true;
            milestoneSaveLoadData.SaveMilestoneData();
            shopButtonAnim.SetTrigger("ShopButtonJump");
            overallMenuControlHandler.DisableOrEnableMenuButtons();
            mailControlHandler.EnableOrDisableMailButton();
            // The method keeps running after its own object is deactivated, so the mail tutorial
            // canvas still opens on the next line.
            this.gameObject.SetActive(false);
            tutorialControlHandler.OpenMailTutorialCanvas();
        }
    }
}
