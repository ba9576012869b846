/*
 * Moves one figure diagonally along an escalator on a random timer and puts it back at the start
 * when it reaches an exit trigger. FixedUpdate counts down a random 10 to 29 second wait, then
 * translates the object each step until OnTriggerEnter2D sees EscalatorExitPoint; after 0.1
 * seconds a new staff walking sprite is taken from the parent EscalatorHoomanMaster's cache and
 * the start position is set from the floor index in the object's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EscalatorMovementController : MonoBehaviour
{
    private float moveCounter;
    private bool isMoving;
    public bool isUp;
    private bool isAvailable = true;

    void Start()
    {
        moveCounter = ResetMoveCounter();

    }
    void FixedUpdate()
    {
        moveCounter -= Time.deltaTime;
        // isAvailable blocks a new ride while one runs; the counter keeps falling, so a ride
        // longer than the wait leads straight into the next one after the reset.
        if (moveCounter <= 0 && isAvailable)
        {
            isMoving = true;
            moveCounter = ResetMoveCounter();
        }
        if (isMoving)
        {
            isAvailable = false;
            // Inside FixedUpdate deltaTime is the fixed step, so the ride speed does not follow the
            // frame rate.
            if (isUp) { transform.Translate(new Vector3(-0.1725f, 0.1725f, 0f) * Time.deltaTime); }
            else if (!isUp) { transform.Translate(new Vector3(-0.1725f, -0.1725f, 0f) * Time.deltaTime); }


        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "EscalatorExitPoint")
        {
            StartCoroutine(StopMovementAndResetPosition());
        }
    }
    private float ResetMoveCounter()
    {
        // The int overload excludes 30, so waits are whole seconds from 10 to 29.
        return Random.Range(10, 30);
    }
    private IEnumerator StopMovementAndResetPosition()
    {
        transform.Translate(new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.1f);
        ResetGameobjectToOriginalPosition();
    }
    private void ResetGameobjectToOriginalPosition()
    {
        StaffSO[] allStaffSO = GetComponentInParent<EscalatorHoomanMaster>().GetSOCacheLoader().allSoCache;
        GetComponent<SpriteRenderer>().sprite = allStaffSO[Random.Range(0, allStaffSO.Length)].walkingSprite[0];

        isAvailable = true;
        isMoving = false;
        // The object's name must parse as an integer floor index; up-riders start at y -3.55 and
        // down-riders at -1.15, each plus that floor's offset.
        if (isUp) { gameObject.transform.localPosition = new Vector2(-1.9f, -3.55f + int.Parse(gameObject.name) * ConstVariable._newFloorYOffset); }
        else if (!isUp) { gameObject.transform.localPosition = new Vector2(-1.9f, -1.15f + int.Parse(gameObject.name) * ConstVariable._newFloorYOffset); }
    }
}
