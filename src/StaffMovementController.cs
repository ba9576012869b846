/*
 * Makes a staff sprite wander left and right within its hospital area, showing walking frames
 * while moving and a standing sprite while idle. Start reads the sprites and hospital type from
 * StaffDataHolder. Each Update rerolls the walk-or-stand choice every two seconds, moves the
 * sprite, then advances the frame cursor. The emote methods show or hide the first child object
 * with a given sprite.
 */
using UnityEngine;

public class StaffMovementController : MonoBehaviour
{
    #region Staff Animation Variables

    private float animCounter;
    [SerializeField]
    private float animationSpeed = 0.1f;
    /// <summary>
    /// The six flags form one frame cursor: the only false flag names the next frame, so with these
    /// starting values walkingSprites[1] is shown first.
    /// </summary>
    private bool firstPlayed = true;
    private bool secondPlayed;
    private bool thirdPlayed;
    private bool fourthPlayed;
    private bool fifthPlayed;
    private bool sixthPlayed;
    private SpriteRenderer spr;
    [SerializeField] private Sprite standingSprite;
    [SerializeField] private Sprite[] walkingSprites;
    private int frame;

    #endregion

    #region Movement variables

    [SerializeField]
    [Header("Movement")]
    private bool isFading = true;
    
    ///moveOrNor = fungsi untuk decide apakah Patient bergerak atau tidak
    private bool moveOrNot = true;
    
    private float moveCounterCache = 2f;

    public float movementSpeed;
    private float moveCounter;
    private Vector3 MovingDirection;

    #endregion

    /// <summary>
    /// Chooses the patrol bounds used in UpdateMovement.
    /// </summary>
    private HospitalType staffHospitalTypeLocation;


    // Start is called before the first frame update
    void Start()
    {
        InitializeStaffMovementComponent();

        animCounter = animationSpeed;
        // A zero counter makes the first walk-or-stand decision on the first frame.
        moveCounter = 0.0f;

        staffHospitalTypeLocation = GetComponent<StaffDataHolder>().staffHospitalType;

    }

    private void InitializeStaffMovementComponent()
    {
        spr = GetComponent<SpriteRenderer>();
        walkingSprites = GetComponent<StaffDataHolder>().staffSO.walkingSprite;
        spr.sprite = GetComponent<StaffDataHolder>().staffSO.sprite;
        standingSprite = GetComponent<StaffDataHolder>().staffSO.sprite;
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMovement();

        // Exceptions from the animation step are printed with the object name, after movement for
        // the frame has already run.
        try
        {
            ProcessWalkingAnimation();
        }
        catch
        {
            print(gameObject.name + "Warning: Walking animation required attention!");

        }
    }

    void ProcessWalkingAnimation()
    {
        if (moveOrNot)
        {
            animCounter -= Time.deltaTime;

            // Only sets of exactly six sprites animate.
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
                    // After the sixth frame the cursor wraps to walkingSprites[0].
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
            // Standing resets the cursor and shows the standing sprite, so the next walk starts at
            // walkingSprites[1].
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
        moveCounter -= Time.deltaTime;
        if (moveCounter <= 0)
        {
            CalculateMoveOrNot();
            moveCounter = moveCounterCache;
        }

        if (moveOrNot)
        {
            // MiniHospital staff turn back outside x -1.6 to 1.3 and PatientsWard staff outside
            // -6.3 to -3.4; any other type has no bounds and keeps its current direction.
            if (staffHospitalTypeLocation == HospitalType.MiniHospital)
            {
                if (this.transform.position.x > 1.3f)
                {
                    TurnLeft();
                }
                else if (this.transform.position.x < -1.6f)
                {
                    TurnRight();
                }
            }
            else if (staffHospitalTypeLocation == HospitalType.PatientsWard)
            {
                if (this.transform.position.x > -3.4f)
                {
                    TurnLeft();
                }
                else if (this.transform.position.x < -6.3f)
                {
                    TurnRight();
                }
            }
                // Translation runs for every hospital type while moving, using smoothDeltaTime for
                // a steady step.
                transform.Translate(MovingDirection * Time.smoothDeltaTime);
        }
    }

    private void CalculateMoveOrNot()
    {
        // Rolls 0 to 49 walk and 50 to 99 stand; a walker also flips direction when a second roll
        // is 10 or below, an 11% chance.
        int activationOfPlayerMovement = Random.Range(0, 100);
        if (activationOfPlayerMovement < 50)
        {
            moveOrNot = true;
            int randomMoveCalculation = Random.Range(0, 100);
            if (randomMoveCalculation <= 10)
            {
                // Only exact scales of 1 and -1 are flipped.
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

    /// <summary>
    /// Unlike patients, staff show no speech when turning.
    /// </summary>
    private void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
        this.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0f, 0f);
        this.transform.localScale = new Vector3(-1f, 1f, 1f);
    }

    public void ActivateEmote(Sprite emoteSprite)
    {
        // Expects the first child to be the emote object, whose own first child holds the
        // SpriteRenderer for the emote image.
        GameObject emoteInstance = gameObject.transform.GetChild(0).gameObject;
        emoteInstance.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = emoteSprite;
        // The sprite is set before activation, so the emote appears already showing the new image.
        emoteInstance.SetActive(true);
    }

    public void DeactivateEmote()
    {
        GameObject emoteInstance = gameObject.transform.GetChild(0).gameObject;
        // Hides the emote object and leaves its last sprite in place.
        emoteInstance.SetActive(false);
    }
}
