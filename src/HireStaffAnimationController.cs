/*
 * Each card gets the hired staff member's name, job title and star sprite, and the flag turns true
 * revealSeconds after the canvas opens. Every card is hidden first, so cards left from a larger
 * earlier hire do not stay visible.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals newly hired staff over the hire canvas, one card each. Once the reveal has run,
/// animationIsFinished lets a tap close the canvas.
/// </summary>
public class HireStaffAnimationController : MonoBehaviour
{
    [SerializeField] private GameObject hireStaffCanvas;
    [SerializeField] private GameObject staffCardHolder;
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private float revealSeconds = 1f;

    public bool animationIsFinished;

    public void PlayHireAnimation(List<Staff> hiredStaff)
    {
        ResetAnimationGO();
        // Cleared before the canvas opens, so a tap cannot close it while the new cards are still
        // being revealed.
        animationIsFinished = false;
        hireStaffCanvas.SetActive(true);
        soundManager.PlayMagicPoofSFX();

        for (int i = 0; i < hiredStaff.Count; i++)
        {
            // Card i is child i of the holder, so the holder needs at least as many children as
            // there are hired staff.
            Transform staffCard = staffCardHolder.transform.GetChild(i);
            staffCard.gameObject.SetActive(true);
            staffCard.GetChild(0).GetComponent<TextMeshProUGUI>().text = hiredStaff[i].staffName;
            staffCard.GetChild(1).GetComponent<TextMeshProUGUI>().text = hiredStaff[i].jobTitle.ToString();
            staffCard.GetChild(2).GetComponent<Image>().sprite = GetStarSprite(staffDataHandler.GetStaffStar(hiredStaff[i]));
        }
        StartCoroutine(FinishAnimation());
    }

    private IEnumerator FinishAnimation()
    {
        yield return new WaitForSeconds(revealSeconds);
        animationIsFinished = true;
    }

    /// <summary>
    /// Hides every card, ready for the next hire.
    /// </summary>
    public void ResetAnimationGO()
    {
        for (int i = 0; i < staffCardHolder.transform.childCount; i++)
        {
            staffCardHolder.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A star of 3 gives threeStar and 2 gives twoStar; any other value, such as 0 or 4, falls to
    /// oneStar.
    /// </summary>
    private Sprite GetStarSprite(int star)
    {
        switch (star)
        {
            case 3:
                return staffDataHandler.threeStar;

            case 2:
                return staffDataHandler.twoStar;

            default:
                return staffDataHandler.oneStar;
        }
    }
}
