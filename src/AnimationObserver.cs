/*
 * Reacts to three completion messages from the lift door and floor box animations. For each one it
 * freezes the animation on a final sprite, then hands off to the lift and patient spawner
 * handlers. After the doors close, a lift whose task is done is reset and its menu closed, while a
 * lift with work left keeps moving. After the doors open, the paramedic stretcher fades in or out
 * depending on that same task state.
 */
using UnityEngine;
using TMPro;

public class AnimationObserver : MonoBehaviour
{
    [SerializeField]
    private MasterLiftPatientSpawnerHandler masterLiftPatientSpawnerHandler;

    [Header("Lift")]
    [SerializeField]
    private FloorLiftHandler floorLiftHandler;

    [SerializeField]
    private GameObject lift;

    [SerializeField]
    private Sprite liftDoorCloseSprite;

    [SerializeField]
    private Sprite liftDoorOpenSprite;

    [Header("Floor Box")]
    [SerializeField]
    private Animator paramedicStretcherAnimator;

    [SerializeField]
    private GameObject floorBox;

    [SerializeField]
    private TextMeshProUGUI floorText;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void AlertObservers(string message)
    {
        if (message.Equals("LiftCloseDone"))
        {
            // Disabling the Animator before assigning the sprite stops it from driving the
            // SpriteRenderer, so the closed-door sprite set next stays in place.
            lift.GetComponent<Animator>().enabled = false;

            lift.GetComponent<SpriteRenderer>().sprite = liftDoorCloseSprite;

            // if lift is idle
            if (floorLiftHandler.GetLiftTaskDone())
            {
                // Turn off menu
                floorLiftHandler.TurnOffLiftMenuAfterTaskDone();
                // Reset the lift to initial position
                floorLiftHandler.ResetLiftPositionToInitial();

                // Reset animation
                gameObject.GetComponent<LiftReSkinAnimation>().enabled = false;
            }
            // Lift has at least 1 patient
            else if (floorLiftHandler.GetLiftTaskDone() == false)
            {
                // Do not turn off menu when got patient
                floorLiftHandler.CallMoveLift();
            }
        }
        else if (message.Equals("LiftOpenDone"))
        {
            // Both branches show the open-door sprite. They differ only in whether the stretcher
            // fades in (task not done) or fades out with the floor box and its text hidden.
            if (floorLiftHandler.GetLiftTaskDone() == false)
            {
                lift.GetComponent<Animator>().enabled = false;

                lift.GetComponent<SpriteRenderer>().sprite = liftDoorOpenSprite;

                masterLiftPatientSpawnerHandler.ParamedicStretcherFadeIn();
            }
            else if (floorLiftHandler.GetLiftTaskDone())
            {
                lift.GetComponent<Animator>().enabled = false;

                lift.GetComponent<SpriteRenderer>().sprite = liftDoorOpenSprite;

                // Alpha 0 hides the floor box and its label without deactivating them; the
                // PopFloorBoxPopDone branch restores alpha 1.
                floorBox.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                floorText.color = new Color(0f, 0f, 0f, 0f);

                masterLiftPatientSpawnerHandler.ParamedicStretcherFadeOut();
            }
        }
        else if (message.Equals("PopFloorBoxPopDone"))
        {
            // Stops the stretcher Animator and brings the floor box and floor text back to full
            // opacity. A message matching none of the three strings does nothing.
            paramedicStretcherAnimator.enabled = false;

            floorBox.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            floorText.color = new Color(0f, 0f, 0f, 1f);
        }
    }
}
