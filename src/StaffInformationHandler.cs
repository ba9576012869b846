using UnityEngine;

/// <summary>
/// The staff passive canvas of the staff detail page: equips or unequips the shown staff member's
/// passives. A staff member equips at most as many passives as their star rating;
/// equipped passives raise their working stats.
/// </summary>
public class StaffInformationHandler : MonoBehaviour
{
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private StaffStatusHandler staffStatusHandler;
    [SerializeField] private StaffPassiveController staffPassiveController;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject staffPassiveCanvas;

    public void DisableStaffPassiveCanvas()
    {
        staffPassiveCanvas.SetActive(false);
    }

    /// <summary>
    /// Equips an unequipped passive while a star allows it, or unequips an equipped one.
    /// </summary>
    public void EquipPassiveButton(int passiveIndex)
    {
        Staff staff = GetSelectedStaff();
        StaffPassive passive = staff.staffPassives[passiveIndex];
        if (!passive.isEquipped && CountEquipped(staff) >= staffDataHandler.GetStaffStar(staff))
        {
            popupCanvasManager.ActivatePopupError("Staff passive slot is full");
            return;
        }

        passive.isEquipped = !passive.isEquipped;
        ApplyEquippedPassives(staff);
        staffSaveLoadData.SaveEmployeeData();
        staffStatusHandler.UpdateBuffStatsUI(staff);
        staffPassiveController.CheckForUnequipPassive();
    }

    private Staff GetSelectedStaff()
    {
        foreach (Staff staff in staffSaveLoadData.staffData.staff)
        {
            if (staff.staffID == StaffStatusHandler.staffIDSelectedInStaffCanvas)
            {
                return staff;
            }
        }
        return null;
    }

    private int CountEquipped(Staff staff)
    {
        int equipped = 0;
        foreach (StaffPassive passive in staff.staffPassives)
        {
            if (passive.isEquipped)
            {
                equipped++;
            }
        }
        return equipped;
    }

    /// <summary>
    /// Working stats are the main stats plus each equipped passive's percentage of them and its
    /// flat bonus.
    /// </summary>
    private void ApplyEquippedPassives(Staff staff)
    {
        StaffStats main = staff.staffMainStats;
        float knowledge = main.knowledge;
        float fame = main.fame;
        float maxStamina = main.maxStamina;

        foreach (StaffPassive passive in staff.staffPassives)
        {
            if (!passive.isEquipped)
            {
                continue;
            }
            knowledge += main.knowledge * passive.staffStatsPercentage.knowledge / 100f + passive.staffStatsRawAmount.knowledge;
            fame += main.fame * passive.staffStatsPercentage.fame / 100f + passive.staffStatsRawAmount.fame;
            maxStamina += main.maxStamina * passive.staffStatsPercentage.maxStamina / 100f + passive.staffStatsRawAmount.maxStamina;
        }

        staff.staffStats = new StaffStats(Mathf.RoundToInt(knowledge), Mathf.RoundToInt(fame), Mathf.RoundToInt(maxStamina));
        if (staff.stamina > staff.staffStats.maxStamina)
        {
            staff.stamina = staff.staffStats.maxStamina;
        }
    }
}
