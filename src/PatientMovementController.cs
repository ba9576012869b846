/*
 * Drives a patient sprite through wandering, walking back to the spawn point, fading out, moving
 * to its assigned floor, fading in and finally leaving. Update picks one branch per frame from
 * patientMovingToExit, isExitingFloor and isTransitioning. AssignPatientFloorHandler starts the
 * sequence by setting patientMovingToExit, floorToMove, roomName and toExitHospitalCounter.
 * Reaching a HoomanSpawnPoint trigger renames the object to its floor number and starts the
 * fade-out, after which the patient is destroyed if the floor has no staff, or is moved up and
 * faded in. After the fade-in, a countdown sends it back to the spawn point, pays out once when
 * staff are present, and destroys it after a second fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PatientMovementController : MonoBehaviour
{
    #region Patient Variables

    [Header("Patient")]
    public bool patientMovingToExit;

    public int floorToMove;
    private float animCounter;
    [SerializeField] private float animationSpeed = 0.1f;
    /// <summary>
    /// The six flags act as one cursor: the single false flag marks the walking frame shown next,
    /// so with these starting values walkingSprites[1] is drawn first.
    /// </summary>
    private bool firstPlayed = true;
    private bool secondPlayed;
    private bool thirdPlayed;
    private bool fourthPlayed;
    private bool fifthPlayed;
    private bool sixthPlayed;
    private SpriteRenderer spr;
    private Sprite standingSprite;
    [SerializeField] private Sprite[] walkingSprites;
    private int frame;

    /// <summary>
    /// Keeps the payout in Update to once per patient.
    /// </summary>
    private bool staffIsPaid = false;

    private bool isExitingFloor = false;
    private bool isTransitioning = false;

    /// <summary>
    /// Set after the fade-in on the new floor; from then on the exit countdown runs and the next
    /// fade-out destroys the patient instead of moving it.
    /// </summary>
    private bool toBeDestroy = false;

    /// <summary>
    /// Set by AssignPatientFloorHandler; counts down only while toBeDestroy is set.
    /// </summary>
    public float toExitHospitalCounter;
    /// <summary>
    /// Given to toExitHospitalCounter once it runs out, so the countdown does not fire again soon.
    /// </summary>
    private float toBeDestroyCounter = 100f;

    public string roomName;

    [SerializeField] private StaffDataHandler staffDataHandler;

    

    #endregion

    #region Movement Variables

    [Header("Movement")]
    [SerializeField] private bool isFading = true;

    ///moveOrNor = fungsi untuk decide apakah Patient bergerak atau tidak
    private bool moveOrNot = true;

    /// <summary>
    /// Seconds between rerolls of moveOrNot.
    /// </summary>
    private float moveCounterCache = 2f;

    public float movementSpeed;
    private float moveCounter;
    /// <summary>
    /// Set only at start and on turns, so a change to movementSpeed takes effect at the next turn.
    /// </summary>
    private Vector3 MovingDirection;


    #endregion

    private SaveLoadData saveLoadData;

    void Start()
    {
        InitializePatientComponent();
        animCounter = animationSpeed;
        moveCounter = 0f;
        saveLoadData = FindObjectOfType<SaveLoadData>();
    }

    private void InitializePatientComponent()
    {
        staffDataHandler = FindObjectOfType<StaffDataHandler>();

        spr = GetComponent<SpriteRenderer>();
        spr.sprite = GetComponent<PatientDataHolder>().patientSO.sprite;

        standingSprite = GetComponent<PatientDataHolder>().patientSO.sprite;
        walkingSprites = GetComponent<PatientDataHolder>().patientSO.walkingSprite;
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
    }

    void Update()
    {
        // Branch order matters: patientMovingToExit wins over isExitingFloor, and the fade-out
        // branch runs only while isTransitioning is false.
        if (!patientMovingToExit && !isExitingFloor)
        {
            UpdateMovement();

            // An exception from the animation step is printed with the object name instead of
            // stopping Update.
            try
            {
                ProcessWalkingAnimation();
            }
            catch
            {
                print(gameObject.name + "Warning: Walking animation required attention!");

            }
        }
        else if (this.patientMovingToExit)
        {
            ProcessWalkingToExit();
        }
        else if (!patientMovingToExit && isExitingFloor && !isTransitioning)
        {
            MoveToNewFloorAssignedOrTBD();
        }
        else if (isTransitioning)
        {
            SpriteFadingInAndOut();
        }

        // The countdown runs in every state once toBeDestroy is set, including while the patient
        // wanders on its new floor.
        if (toBeDestroy)
        {
            toExitHospitalCounter -= Time.deltaTime;
            if(toExitHospitalCounter <= 0)
            {
                patientMovingToExit = true;
                toExitHospitalCounter = toBeDestroyCounter;
            }
            
        }

        // Runs on the first frame of the final walk out, because toBeDestroy is already set by
        // then.
        if(patientMovingToExit && !staffIsPaid && toBeDestroy)
        {
            PatientDataHolder patientDataHolder = GetComponent<PatientDataHolder>();
            int[] staffIDs = saveLoadData.playerData.floors[floorToMove].room.staffID;

            ///will check if there is staff on the assigned floor or not
            if (staffIDs[0] != 0 || staffIDs[1] != 0)
            {
                // AddMoneyAfterVisitng returns the amount earned, which the bonus icon shows, and
                // VIP status is passed along.
                int earnedAmount = FindObjectOfType<CurrencyManager>().AddMoneyAfterVisitng(floorToMove, patientDataHolder.isVIP);

                // Both slots filled gives true; IDs {4, 0} give false.
                if (staffIDs[0] != 0 && staffIDs[1] != 0)
                {
                    patientDataHolder.isBothStaffWorking = true;
                }
                else
                {
                    patientDataHolder.isBothStaffWorking = false;
                }

                patientDataHolder.SpawnBonusIcon(earnedAmount);

                // Each paid visit also updates staff stamina for the floor, adds one event
                // currency and saves the event data.
                staffDataHandler.ProcessStaffStamina(floorToMove);

                EventSaveLoadData eventSaveLoadData = FindObjectOfType<EventSaveLoadData>();
                eventSaveLoadData.eventData.eventCurrency++;
                eventSaveLoadData.SaveEventData();
                patientDataHolder.SpawnEventBonus();
            }

            // Set even when no staff were present, so an unstaffed floor is never paid later.
            staffIsPaid = true;

        }



    }

    #region Patient

    /// <summary>
    /// A new FadeTo(1, 2) starts on every frame of this state, each moving from the color it sees
    /// at its start. Once alpha reaches 0.95 the transition ends and toBeDestroy starts the exit
    /// countdown.
    /// </summary>
    private void SpriteFadingInAndOut()
    {
        StartCoroutine(FadeTo(1f, 2f));

        // Only a first child named "VIPTag" fades along with the body.
        if (this.transform.childCount >= 1)
        {
            if (this.transform.GetChild(0).name == "VIPTag")
            {
                StartCoroutine(VIPFadeTo(this.transform.GetChild(0).GetComponent<SpriteRenderer>(), 1f, 2f));
            }
        }

        if (
            this.GetComponent<SpriteRenderer>().color.a >= (0.95f))
        {
            isExitingFloor = false;
            isTransitioning = false;
            toBeDestroy = true;
        }
    }

    /// <summary>
    /// Same per-frame fade as the fade-in, here toward zero over one second.
    /// </summary>
    private void MoveToNewFloorAssignedOrTBD()
    {
        StartCoroutine(FadeTo(0f, 1f));

        if (this.transform.childCount >= 1)
        {
            if (this.transform.GetChild(0).name == "VIPTag")
            {
                StartCoroutine(VIPFadeTo(this.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0f, 1f));
            }
        }

        // Near-zero alpha means the fade-out is done; the first fade-out decides the floor move,
        // and the second, after toBeDestroy, removes the patient.
        if(this.GetComponent<SpriteRenderer>().color.a <= 0.01f && !toBeDestroy)
        {
            int[] staffIDs = saveLoadData.playerData.floors[floorToMove].room.staffID;
            
            // With both staff slots empty, the patient is removed without reaching the floor.
            if (staffIDs[0] == 0 && staffIDs[1] == 0)
            {
                Destroy(gameObject);
            }
            else
            {
                // With floorToMove 2, y rises by twice ConstVariable._newFloorYOffset and x stays
                // the same.
                this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + ConstVariable._newFloorYOffset * floorToMove);
                // The fade-outs started on earlier frames stop here, so they don't fight the fade-in.
                StopAllCoroutines();
                isTransitioning = true;
            }
        }
        else if (this.GetComponent<SpriteRenderer>().color.a <= 0.01f && toBeDestroy)
        {
            // Destruction waits until every child sprite other than "TextBox" has faded too.
            if (!CheckIfChildAnimationIsFinished())
            {
                return;
            }
            else
            {
                Destroy(gameObject);
            }
        }

    }

    /// <summary>
    /// Returns true when there are no children; every child not named "TextBox" needs a
    /// SpriteRenderer, or the lookup throws.
    /// </summary>
    private bool CheckIfChildAnimationIsFinished()
    {

        if (this.transform.childCount > 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).name != "TextBox")
                {
                    if (this.transform.GetChild(i).GetComponent<SpriteRenderer>().color.a <= 0.01f)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            
        }
        return true;

    }

    void ProcessWalkingAnimation()
    {
        if (moveOrNot)
        {
            // animCounter counts down only while walking, and the frame changes when it reaches
            // zero.
            animCounter -= Time.deltaTime;

            if (transform.childCount >= 1)
            {
                // Children copy the body's scale so tags and bubbles flip with the facing.
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).localScale = transform.localScale;
                }
            }

            // A sprite set of any size other than six never animates and keeps the current sprite.
            if (animCounter <= 0 && walkingSprites.Length == 6)
            {
                if (!firstPlayed)
                {
                    spr.sprite = walkingSprites[0];
                    animCounter = animationSpeed;
                    firstPlayed = true;
                    secondPlayed = false;
                    thirdPlayed = true;
                    fourthPlayed = true;
                    fifthPlayed = true;
                    sixthPlayed = true;
                }
                else if (!secondPlayed)
                {
                    spr.sprite = walkingSprites[1];
                    animCounter = animationSpeed;
                    firstPlayed = true;
                    secondPlayed = true;
                    thirdPlayed = false;
                    fourthPlayed = true;
                    fifthPlayed = true;
                    sixthPlayed = true;
                }
                else if (!thirdPlayed)
                {
                    spr.sprite = walkingSprites[2];
                    animCounter = animationSpeed;
                    firstPlayed = true;
                    secondPlayed = true;
                    thirdPlayed = true;
                    fourthPlayed = false;
                    fifthPlayed = true;
                    sixthPlayed = true;
                }
                else if (!fourthPlayed)
                {
                    spr.sprite = walkingSprites[3];
                    animCounter = animationSpeed;
                    firstPlayed = true;
                    secondPlayed = true;
                    thirdPlayed = true;
                    fourthPlayed = true;
                    fifthPlayed = false;
                    sixthPlayed = true;
                }
                else if (!fifthPlayed)
                {
                    spr.sprite = walkingSprites[4];
                    animCounter = animationSpeed;
                    firstPlayed = true;
                    secondPlayed = true;
                    thirdPlayed = true;
                    fourthPlayed = true;
                    fifthPlayed = true;
                    sixthPlayed = false;
                }
                else if (!sixthPlayed)
                {
                    spr.sprite = walkingSprites[5];
                    animCounter = animationSpeed;
                    // After the sixth frame firstPlayed is cleared, so the cycle wraps to
                    // walkingSprites[0].
                    firstPlayed = false;
                    secondPlayed = true;
                    thirdPlayed = true;
                    fourthPlayed = true;
                    fifthPlayed = true;
                    sixthPlayed = true;
                }
            }
        }

        else if (!moveOrNot)
        {
            // Standing resets the cursor, so the next walk restarts from walkingSprites[1].
            firstPlayed = true;
            secondPlayed = false;
            thirdPlayed = false;
            fourthPlayed = false;
            fifthPlayed = false;
            sixthPlayed = false;
            GetComponent<SpriteRenderer>().sprite = standingSprite;
        }

    }

    private void UpdateMovement()
    {
        // The counter starts at 0, so the first walk-or-stand roll happens on the first frame and
        // then every 2 seconds.
        moveCounter -= Time.deltaTime;
        if (moveCounter <= 0)
        {
            CalculateMoveOrNot();
            moveCounter = moveCounterCache;
        }

        if (moveOrNot)
        {
            // Outside x from -1.6 to 1.3 the patient turns back, after stepping past the edge for
            // one frame.
            if (this.transform.position.x > 1.3f)
            {
                TurnLeft();
            }
            else if (this.transform.position.x < -1.6f)
            {
                TurnRight();
            }
            // smoothDeltaTime keeps the step size steady across uneven frames.
            transform.Translate(MovingDirection * Time.smoothDeltaTime);
        }
    }

    private void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        SpawnTextBox();
    }

    private void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0f, 0f);
        this.transform.localScale = new Vector3(-1f, 1f, 1f);
        SpawnTextBox();
    }

    private void SpawnTextBox()
    {
        // Random.Range(0, 100) gives 0 to 99, so values 0 to 10 give an 11% chance of speech per
        // turn.
        int randomTextCalculation = Random.Range(0, 100);
        if (randomTextCalculation <= 10)
        {
            string speech = GeneratePatientSpeech();
            GetComponent<PatientDataHolder>().SpawnTextBox(speech);
        }

    }

    private string GeneratePatientSpeech()
    {
        // The integer Range excludes 19, so every result from 0 to 18 has a case and the empty
        // string is not returned.
        switch (Random.Range(0, 19))
        {
            case 0:
                return "Nice hospital!";
            case 1:
                return "I feel so sick";
            case 2:
                return "Wohooooooo";
            case 3:
                return "Yipeeeeeee";
            case 4:
                return "I've waited too long";
            case 5:
                return "Doctor, doctor!";
            case 6:
                return "*Cough*";
            case 7:
                return "*Ahhchooo!*";
            case 8:
                return "I'm going home";
            case 9:
                return "Where's the OT?";
            case 10:
                return "My head hurts";
            case 11:
                return "I'm tired";
            case 12:
                return "What's on the roof?";
            case 13:
                return "Where's my shoe?";
            case 14:
                return "I need botox";
            case 15:
                return "I love Mini Hospital";
            case 16:
                return "I'm so hungry";
            case 17:
                return "Where's the Vet?";
            case 18:
                return "I'm lost";
        }
        return string.Empty;
    }

    private void CalculateMoveOrNot()
    {
        // Rolls 0 to 49 walk, and of those a second roll of 10 or below also flips direction;
        // rolls 50 to 99 stand still.
        int activationOfPlayerMovement = Random.Range(0, 100);
        if (activationOfPlayerMovement < 50)
        {
            moveOrNot = true;
            int randomMoveCalculation = Random.Range(0, 100);
            if (randomMoveCalculation <= 10)
            {
                // Flips only when scale x is exactly 1 or -1, as the turn methods set it.
                if (transform.localScale.x == 1f)
                {
                    TurnLeft();
                }
                else if (transform.localScale.x == -1f)
                {
                    TurnRight();
                }
            }
        }
        else if (activationOfPlayerMovement >= 50)
        {
            moveOrNot = false;
        }
    }

    private void ProcessWalkingToExit()
    {
        // Forcing moveOrNot keeps the walking animation running during the exit walk.
        moveOrNot = true;
        ProcessWalkingAnimation();

        // The patient heads toward x = -1 from either side and keeps doing so until a spawn-point
        // trigger ends this state.
        if (transform.position.x >= -1f)
        {
            MovingDirection = new Vector3(-movementSpeed, 0f, 0f);
            transform.localScale = new Vector2(-1f, 1f);
        }

        else if (transform.position.x < -1f)
        {
            MovingDirection = new Vector3(movementSpeed, 0f, 0f);
            transform.localScale = new Vector2(1f, 1f);
        }

        else
        {
            MovingDirection = new Vector3(0f, 0f, 0f);
        }

        transform.Translate(MovingDirection * Time.smoothDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The floor-number name is what AssignPatientFloorHandler counts toward the floor's room
        // capacity.
        if (other.gameObject.tag == "HoomanSpawnPoint")
        {
            if (this.patientMovingToExit)
            {
                patientMovingToExit = false;
                isExitingFloor = true;
                gameObject.name = floorToMove.ToString();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Stay covers a patient already inside the trigger when patientMovingToExit is set, since
        // Enter does not fire again.
        if (other.gameObject.tag == "HoomanSpawnPoint")
        {
            if (this.patientMovingToExit)
            {
                patientMovingToExit = false;
                isExitingFloor = true;
                gameObject.name = floorToMove.ToString();
            }
        }
    }

    #endregion

    #region Fade In - Out
    /// <summary>
    /// Lerps r, g and b toward aValue as well as alpha, over aTime seconds. The loop stops before t
    /// reaches 1, so the last color is just short of aValue, and callers test against 0.01 and 0.95
    /// rather than exact values.
    /// </summary>
    IEnumerator FadeTo(float aValue, float aTime)
    {
        Color GOColor = GetComponent<SpriteRenderer>().color;
        float alpha = GOColor.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(
                                        Mathf.Lerp(GOColor.r, aValue, t),
                                        Mathf.Lerp(GOColor.g, aValue, t),
                                        Mathf.Lerp(GOColor.b, aValue, t),
                                        Mathf.Lerp(alpha, aValue, t));
            GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
    }

    IEnumerator VIPFadeTo(SpriteRenderer spriteColor, float aValue, float aTime)
    {
        Color GOColor = spriteColor.color;
        float alpha = GOColor.a;
        // Matches the tag's scale to the body before fading.
        spriteColor.GetComponent<Transform>().localScale = transform.localScale;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(
                                        Mathf.Lerp(GOColor.r, aValue, t),
                                        Mathf.Lerp(GOColor.g, aValue, t),
                                        Mathf.Lerp(GOColor.b, aValue, t),
                                        Mathf.Lerp(alpha, aValue, t));
            spriteColor.color = newColor;
            yield return null;
        }
    }

    #endregion
}
