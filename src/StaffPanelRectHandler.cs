/*
 * Resets the staff slot panel's position and allows vertical scrolling only for 17 or more staff,
 * which matches the 16-slot layout threshold in StaffPanelHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaffPanelRectHandler : MonoBehaviour
{
    [SerializeField]
    private ScrollRect staffPanelScrollRect;
    [SerializeField]
    private GameObject staffSlotPanel;

    public void UpdateStaffPanelRect(int totalStaff)
    {
        staffSlotPanel.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);

        if (totalStaff < 17)
        {
            staffPanelScrollRect.vertical = false;
        }
        else
        {
            staffPanelScrollRect.vertical = true;
        }

        // Needs StaffPanelHandler on this GameObject; the coroutine starts only while it is active
        // and enabled.
        if (GetComponent<StaffPanelHandler>().isActiveAndEnabled)
        {
            StartCoroutine(RefreshScrollRectInertia());
        }
    }

    IEnumerator RefreshScrollRectInertia()
    {
        yield return new WaitForEndOfFrame();
    }
}
