/*
 * Walks a delivery sprite from its spawn to a furniture spot on a floor of either a mini hospital
 * or a patients ward, leaves a box with a DeliveryBoxHandler there, then walks back and fades out.
 * Callers set the public fields and SetHopsitalType before Start, which tints the sprite grey when
 * the floor's saved staff slots are both 0 and starts a fade coroutine kept in fading.
 * UpdateMovement picks the direction until the job is done, TurnRight and TurnLeft detect arrival
 * and call ProcessJobDone, and Update ends the trip once x is back at spawnPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeliveryManMovementController : MonoBehaviour
{
    private float animCounter;
    private SpriteRenderer spr;
    [SerializeField] private Sprite standingSprite;
    [SerializeField] private Sprite noBoxStandingSprite;
    [SerializeField] private GameObject deliveryBox;
    private Animator anim;
    public Vector2 furniturePosition;
    public GameObject furnitureGO;
    private int frame;

    [Header("Movement")]
    [SerializeField] private bool isFading = true;
    [SerializeField] private float movementSpeed;
    /// <summary>
    /// Holds the running fade so StopCoroutine can end it; each SetFadingValue call replaces it.
    /// </summary>
    IEnumerator fading;
    private HospitalType hospitalType;
    private bool isExitingFloor;
    private bool isJobDone;
    public Vector2 spawnPosition;
    public int floorToDeliver;
    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;
    public GameObject deliveryManHolder;
    /// <summary>
    /// Makes the staff check in Start run only once.
    /// </summary>
    private bool floorChecked;
    private Vector3 MovingDirection;
    void Start()
    {
        if (!floorChecked)
        {
            // Stays {0, 0} for any other hospital type, which gives the grey tint.
            int[] staffIDArray = new int[2];
            if (hospitalType == HospitalType.MiniHospital)
            {
                staffIDArray = saveLoadData.playerData.floors[floorToDeliver].room.staffID;
            }
            else if (hospitalType == HospitalType.PatientsWard)
            {
                staffIDArray = wardSaveLoadData.wardData.wards[floorToDeliver].staffID;
            }
            // The three-argument Color constructor sets alpha to 1, so either tint leaves the
            // sprite fully opaque.
            if (staffIDArray[0] == 0 && staffIDArray[1] == 0) { GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f); }
            else { GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f); }
            floorChecked = true;
        }

        // Builds and starts the fade-in coroutine; UpdateMovement waits for it to reach 0.95.
        SetFadingValue(1f, 1f);
        InitializeDeliveryManMovementComponent();
    }
    private void InitializeDeliveryManMovementComponent()
    {
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
    }
    private void SetFadingValue(float aValue, float aTime)
    {
        fading = FadeTo(aValue, aTime);
        StartCoroutine(fading);
    }
    void Update()
    {
        UpdateMovement();
        if (isJobDone)
        {
            // Arrival back at spawn is accepted within 0.01 on x; isExitingFloor makes the exit
            // fade start only once.
            if (transform.position.x <= (spawnPosition.x + 0.01f) && transform.position.x >= (spawnPosition.x - 0.01f) && !isExitingFloor)
            {
                MovingDirection = Vector3.zero;
                anim.SetBool("IsExit", true);
                isExitingFloor = true;
                SetFadingValue(0f, 1f);
            }
        }
        if (isExitingFloor)
        {
            // The exit fade runs from alpha 1 to 0 over 1 second, so the object is destroyed about
            // half a second in, once alpha reaches 0.5.
            if (GetComponent<SpriteRenderer>().color.a <= 0.5f)
            {
                StopCoroutine(fading);
                Destroy(gameObject);
            }
        }
    }
    private void UpdateMovement()
    {
        // Walking only begins once the fade-in reaches 0.95 alpha.
        if (GetComponent<SpriteRenderer>().color.a >= 0.95f)
        {
            if (!isJobDone)
            {
                // Stopped every frame while heading to the furniture, so no fade keeps writing the
                // colour.
                StopCoroutine(fading);
                anim.SetBool("WalkBox", true);

                if (transform.position.x < furniturePosition.x)
                {
                    TurnRight();
                }
                else if (transform.position.x > furniturePosition.x)
                {
                    TurnLeft();
                }
            }
            // Also runs after the job is done, carrying the courier back along the direction set
            // when the box was dropped.
            transform.Translate(MovingDirection * Time.smoothDeltaTime);
        }
    }
    private void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (hospitalType == HospitalType.MiniHospital)
        {
            // Within 0.01 of the furniture x the box is dropped; ProcessJobDone sets isJobDone
            // before TurnLeft is called, so TurnLeft's own drop check cannot fire again.
            if (transform.position.x >= (furniturePosition.x - 0.01f) && !isJobDone)
            {
                ProcessJobDone();
                TurnLeft();
            }
        }
        else if (hospitalType == HospitalType.PatientsWard)
        {
            if (transform.position.x >= (furniturePosition.x - 0.01f) && !isJobDone)
            {
                ProcessJobDone();
                TurnLeft();
            }
        }
    }
    private void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0f, 0f);
        transform.localScale = new Vector3(-1f, 1f, 1f);
        if (hospitalType == HospitalType.MiniHospital)
        {
            // Walking left, the drop happens at a fixed x window, -1.58 to -1.50 in a mini
            // hospital and -6.28 to -6.26 in a ward, not at furniturePosition.
            if (transform.position.x >= -1.58f)
            {
                if (transform.position.x <= -1.50f && !isJobDone)
                {
                    ProcessJobDone();
                    TurnRight();
                }
            }
        }
        else if (hospitalType == HospitalType.PatientsWard)
        {
            if (transform.position.x >= -6.28f)
            {
                if (transform.position.x <= -6.26f && !isJobDone)
                {
                    ProcessJobDone();
                    TurnRight();
                }
            }
        }
    }
    private void ProcessJobDone()
    {
        standingSprite = noBoxStandingSprite;
        isJobDone = true;
        // The box's y is the floor index times the floor height offset minus 3.46, so floor 0 puts
        // it at y = -3.46.
        float floorPos = floorToDeliver * ConstVariable._newFloorYOffset - 3.46f;
        Vector2 spawnPos = new Vector2(furniturePosition.x, floorPos);
        GameObject deliveryBoxGO = Instantiate(deliveryBox, spawnPos, Quaternion.identity);
        // The box is named by floor index and receives the same furniture, floor, save data and
        // hospital type references.
        deliveryBoxGO.name = floorToDeliver.ToString();
        deliveryBoxGO.transform.SetParent(deliveryManHolder.transform);
        DeliveryBoxHandler deliveryBoxHandler = deliveryBoxGO.GetComponent<DeliveryBoxHandler>();
        deliveryBoxHandler.furnitureGO = furnitureGO;
        deliveryBoxHandler.floorNumber = floorToDeliver;
        deliveryBoxHandler.saveLoadData = saveLoadData;
        deliveryBoxHandler.wardSaveLoadData = wardSaveLoadData;
        deliveryBoxHandler.hospitalType = hospitalType;
        anim.SetBool("WalkBox", false);
    }
    public void SetHopsitalType(HospitalType newHospitalType)
    {
        hospitalType = newHospitalType;
    }
    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = GetComponent<SpriteRenderer>().color.a;
        Color GOColor = GetComponent<SpriteRenderer>().color;
        // Only alpha is lerped; colour keeps its starting value, including the grey tint.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(GOColor.r, GOColor.g, GOColor.b, Mathf.Lerp(alpha, aValue, t));
            GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
    }
}
