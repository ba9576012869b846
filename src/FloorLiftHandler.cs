using TMPro;
using UnityEngine;

/// <summary>
/// The lift page and the lift: a waiting stretcher patient is sent to the floor the player picks.
/// The lift opens for the stretcher, closes and moves to that floor, opens to let it out and
/// closes again; the animation events come back through AnimationObserver.
/// </summary>
public class FloorLiftHandler : MonoBehaviour
{
    [SerializeField] private MasterLiftPatientSpawnerHandler masterLiftPatientSpawnerHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private GameObject lift;
    [SerializeField] private GameObject liftMenuCanvas;
    [SerializeField] private TextMeshProUGUI liftStatusText;
    [SerializeField] private TextMeshProUGUI floorText;

    private Vector3 liftInitialPosition;
    private int targetFloor;
    private bool hasPatient;

    private void Start()
    {
        liftInitialPosition = lift.transform.position;
    }

    public void TurnOnLiftMenu()
    {
        liftMenuCanvas.SetActive(true);
        liftStatusText.text = masterLiftPatientSpawnerHandler.isPatientWaiting ? "A patient is waiting for the lift" : "No patient waiting";
    }

    public void TurnOffLiftMenuAfterTaskDone()
    {
        liftMenuCanvas.SetActive(false);
        overallMenuControlHandler.ResetLiftButtonAnimation();
    }

    /// <summary>
    /// Sends the waiting patient to a floor; the lift opens for the stretcher.
    /// </summary>
    public void SendLiftToFloorButton(int floorNumber)
    {
        soundManager.PlayLiftButtonSFX();
        masterLiftPatientSpawnerHandler.isPatientWaiting = false;
        hasPatient = true;
        targetFloor = floorNumber;
        floorText.text = floorNumber.ToString();
        lift.GetComponent<Animator>().enabled = true;
        lift.GetComponent<Animator>().SetTrigger("LiftOpen");
    }

    /// <summary>
    /// Once the stretcher has faded in or out; the close event moves or resets the lift.
    /// </summary>
    public void CloseLift()
    {
        lift.GetComponent<Animator>().enabled = true;
        lift.GetComponent<Animator>().SetTrigger("LiftClose");
    }

    /// <summary>
    /// Idle once the patient has been delivered.
    /// </summary>
    public bool GetLiftTaskDone()
    {
        return !hasPatient;
    }

    public void CallMoveLift()
    {
        lift.transform.position = new Vector2(lift.transform.position.x, liftInitialPosition.y + targetFloor * ConstVariable._newFloorYOffset);
        hasPatient = false;
        soundManager.PlayLiftArriveSFX();
        lift.GetComponent<Animator>().enabled = true;
        lift.GetComponent<Animator>().SetTrigger("LiftOpen");
    }

    public void ResetLiftPositionToInitial()
    {
        lift.transform.position = liftInitialPosition;
    }
}
