/*
 * Drives a visitor sprite on one floor through three phases chosen each frame in Update: random
 * wandering between x = -1.6 and 1.3 with a six-frame walk cycle, a walk toward x = -1 once the
 * visit timer runs out, and a fade-out after touching a spawn-point trigger, ending in Destroy.
 * The visit timer and the flags consumerMovingToExit and isExitingFloor are the shared state that
 * picks the phase. When the walk to the exit begins, the visit is paid once through
 * CurrencyManager and StaffDataHandler, based on the staff IDs saved for the floor's room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsumerMovementController : MonoBehaviour
{
    private SaveLoadData saveLoadData;
    private float animCounter;
    /// <summary>
    /// Together with firstPlayed, these flags act as a one-hot cursor: the single flag left false
    /// names the walking frame to show next.
    /// </summary>
    private bool secondPlayed;
    private bool thirdPlayed;
    private bool fourthPlayed;
    private bool fifthPlayed;
    private bool sixthPlayed;
    private SpriteRenderer spr;
    private Sprite standingSprite;
    [SerializeField] private float animationSpeed = 0.1f;
    [SerializeField] private Sprite[] walkingSprites;
    private int frame;
    /// <summary>
    /// Set after the first payment check, so each consumer goes through that check at most once.
    /// </summary>
    private bool staffIsPaid;

    [Header("Movement")]
    [SerializeField] public float movementSpeed;
    private float moveCounter;
    private bool firstPlayed = true;
    private bool moveOrNot = true;
    /// <summary>
    /// Seconds between walk-or-stand rolls.
    /// </summary>
    private float moveCounterCache = 2f;
    private Vector3 MovingDirection;

    [Header("Consumer")]
    public bool consumerMovingToExit;
    public int floorNumber;
    private bool toBeDestroy = true;
    private bool isExitingFloor;
    /// <summary>
    /// Seconds the visit timer is reset to after it first runs out.
    /// </summary>
    private float toBeDestroyCounter = 100f;
    /// <summary>
    /// Counts down from 30; reaching zero starts the walk to the exit.
    /// </summary>
    public float toExitHospitalCounter = 30f;
    public string roomName;
    [SerializeField] private StaffDataHandler staffDataHandler;
    void Start()
    {
        InitializeConsumerComponent();
        animCounter = animationSpeed;
        // Zero makes the first UpdateMovement roll walk-or-stand at once instead of waiting 2
        // seconds.
        moveCounter = 0f;
        saveLoadData = FindObjectOfType<SaveLoadData>();
    }
    private void InitializeConsumerComponent()
    {
        staffDataHandler = FindObjectOfType<StaffDataHandler>();
        spr = GetComponent<SpriteRenderer>();
        // Sprites come from the consumerSO on ConsumerDataHolder, so that component must be on the
        // same object before Start runs.
        spr.sprite = GetComponent<ConsumerDataHolder>().consumerSO.sprite;
        standingSprite = GetComponent<ConsumerDataHolder>().consumerSO.sprite;
        walkingSprites = GetComponent<ConsumerDataHolder>().consumerSO.walkingSprite;
        // Every consumer starts heading right.
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
    }
    void Update()
    {
        if (!consumerMovingToExit && !isExitingFloor)
        {
            UpdateMovement();
            // A missing sprite array would throw here; the catch only logs, so the timer and
            // payment below still run this frame.
            try
            {
                ProcessWalkingAnimation();
            }
            catch
            {
                print(gameObject.name + "Warning: Walking animation required attention!");
            }
        }
        else if (consumerMovingToExit) { ProcessWalkingToExit(); }
        else if (!consumerMovingToExit && isExitingFloor) { FadeOutAndDestroyConsumer(); }
        if (toBeDestroy)
        {
            // The timer runs in every phase, not only while wandering.
            toExitHospitalCounter -= Time.deltaTime;
            if (toExitHospitalCounter <= 0f)
            {
                consumerMovingToExit = true;
                // Reset to 100 rather than stopped, so the flag is raised again every 100 seconds
                // for as long as the object lives.
                toExitHospitalCounter = toBeDestroyCounter;
            }
        }
        if (consumerMovingToExit && !staffIsPaid && toBeDestroy)
        {
            ConsumerDataHolder consumerDataHolder = GetComponent<ConsumerDataHolder>();
            int[] staffIDForCalculate = saveLoadData.playerData.floors[floorNumber].room.staffID;
            // Payment needs at least one filled staff slot: staffID {3, 0} pays with
            // isBothStaffWorking false, {3, 7} pays with it true, and {0, 0} pays nothing.
            if (staffIDForCalculate[0] != 0 || staffIDForCalculate[1] != 0)
            {
                if (staffIDForCalculate[0] != 0 && staffIDForCalculate[1] != 0)
                {
                    consumerDataHolder.isBothStaffWorking = true;
                }
                else { consumerDataHolder.isBothStaffWorking = false; }
                int bonusMoney = FindObjectOfType<CurrencyManager>().AddMoneyAfterVisitng(floorNumber, consumerDataHolder.isVIP);
                consumerDataHolder.SpawnBonusIcon(bonusMoney);
                staffDataHandler.ProcessStaffStamina(floorNumber);
            }
            // Set even when no staff was present, so an empty room is not checked again later.
            staffIsPaid = true;
        }
    }
    /// <summary>
    /// Called every frame while isExitingFloor is set, so a new FadeTo starts each frame, each
    /// lerping from the colour it read when it began.
    /// </summary>
    private void FadeOutAndDestroyConsumer()
    {
        StartCoroutine(FadeTo(0, 1f));
        if (transform.childCount >= 1 && transform.GetChild(0).name == "VIPTag")
        {
            StartCoroutine(VIPFadeTo(transform.GetChild(0).GetComponent<SpriteRenderer>(), 0, 1f));
        }
        // FadeTo ends once t reaches 1 without writing the exact target, so alpha is tested
        // against 0.01 rather than 0; faded children are also required before Destroy.
        if (GetComponent<SpriteRenderer>().color.a <= 0.01f && toBeDestroy && CheckIfChildAnimationIsFinished())
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Returns true when there are no children, or when every child not named TextBox has alpha at
    /// or below 0.01; each such child is expected to carry a SpriteRenderer.
    /// </summary>
    private bool CheckIfChildAnimationIsFinished()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if ((transform.GetChild(i).name != "TextBox"))
                {
                    if ((transform.GetChild(i).GetComponent<SpriteRenderer>().color.a <= 0.01f)) { continue; }
                    else { return false; }
                }
            }
            return true;
        }
        return true;
    }
    private void ProcessWalkingAnimation()
    {
        if (moveOrNot)
        {
            animCounter -= Time.deltaTime;
            if (transform.childCount >= 1)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    // Children copy the parent's scale so tags and icons flip with the facing.
                    transform.GetChild(i).localScale = transform.localScale;
                }
            }
            // Frames advance only when exactly six walking sprites are set; with any other count
            // the current sprite stays. Each frame is held for animationSpeed seconds, 0.1 by
            // default, so a full cycle takes 0.6 seconds.
            if (animCounter <= 0 && walkingSprites.Length == 6)
            {
                // From the starting state (firstPlayed true, the rest false) index 1 is shown
                // first, then 2, 3, 4, 5, 0, 1 and so on; frame 5 clears firstPlayed to wrap round
                // to 0.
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
            // Standing restores the starting state, so the next walk again begins on frame index
            // 1.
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
        // Every moveCounterCache seconds, 2 here, the walk-or-stand choice is rolled again.
        if (moveCounter <= 0f)
        {
            CalculateMoveOrNot();
            moveCounter = moveCounterCache;
        }
        if (moveOrNot)
        {
            // Bounds are checked before moving, so a consumer past x = 1.3 or below -1.6 is turned
            // back toward the middle of the floor.
            if (transform.position.x > 1.3f)
            {
                TurnLeft();
            }
            else if (transform.position.x < -1.6f)
            {
                TurnRight();
            }
            transform.Translate(MovingDirection * Time.smoothDeltaTime);
        }
    }
    /// <summary>
    /// Sets direction and facing together and copies the scale to children; TurnLeft mirrors it
    /// with negative speed and x scale -1.
    /// </summary>
    private void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (transform.childCount >= 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localScale = transform.localScale;
            }
        }
    }
    private void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0f, 0f);
        transform.localScale = new Vector3(-1f, 1f, 1f);
        if (transform.childCount >= 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localScale = transform.localScale;
            }
        }
    }
    private void CalculateMoveOrNot()
    {
        // The int overload excludes the maximum, so rolls are 0 to 99: 50 of them walk and 50
        // stand.
        int randomNum = Random.Range(0, 100);
        if (randomNum < 50)
        {
            moveOrNot = true;
            int turnRoll = Random.Range(0, 100);
            // Rolls 0 to 10, 11 of 100, reverse the facing, about 5.5% of all rolls; facing is
            // read from localScale.x, which the turning code sets to exactly 1 or -1.
            if (turnRoll <= 10)
            {
                if (transform.localScale.x == 1)
                {
                    TurnLeft();
                }
                else if (transform.localScale.x == -1)
                {
                    TurnRight();
                }
            }
        }
        else if (randomNum >= 50)
        {
            moveOrNot = false;
        }
    }
    private void ProcessWalkingToExit()
    {
        // Forcing moveOrNot true makes ProcessWalkingAnimation run the walk cycle instead of
        // showing the standing sprite.
        moveOrNot = true;
        ProcessWalkingAnimation();
        // Steers toward x = -1 from either side: at or right of it the consumer walks left, left
        // of it walks right, until a HoomanSpawnPoint trigger clears consumerMovingToExit.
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
        else { MovingDirection = new Vector3(0f, 0f, 0f); }
        transform.Translate(MovingDirection * Time.smoothDeltaTime);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "HoomanSpawnPoint" && consumerMovingToExit)
        {
            consumerMovingToExit = false;
            isExitingFloor = true;
        }
    }
    /// <summary>
    /// Stay as well as Enter catches a consumer that already overlaps the spawn point when its walk
    /// to the exit begins.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "HoomanSpawnPoint" && consumerMovingToExit)
        {
            consumerMovingToExit = false;
            isExitingFloor = true;
        }
    }
    /// <summary>
    /// Lerps the colour channels as well as alpha toward aValue, so with 0 the sprite darkens while
    /// it fades; t grows by deltaTime / aTime, about 0.017 per frame at 60 fps with aTime 1.
    /// </summary>
    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = GetComponent<SpriteRenderer>().color.a;
        Color GOColor = GetComponent<SpriteRenderer>().color;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(Mathf.Lerp(GOColor.r, aValue, t), Mathf.Lerp(GOColor.g, aValue, t), Mathf.Lerp(GOColor.b, aValue, t), Mathf.Lerp(alpha, aValue, t));
            GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
    }
    IEnumerator VIPFadeTo(SpriteRenderer spriteColor, float aValue, float aTime)
    {
        Color GOColor = spriteColor.color;
        float alpha = GOColor.a;
        // The tag takes the parent's scale so it stays flipped with the consumer while fading.
        spriteColor.GetComponent<Transform>().localScale = transform.localScale;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(Mathf.Lerp(GOColor.r, aValue, t), Mathf.Lerp(GOColor.g, aValue, t), Mathf.Lerp(GOColor.b, aValue, t), Mathf.Lerp(alpha, aValue, t));
            spriteColor.color = newColor;
            yield return null;
        }
    }
}
