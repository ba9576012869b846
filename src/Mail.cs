/*
 * Serializable bundle of reward amounts: money, gems, a named blueprint with its count, and
 * blueprint and staff ticket counts.
 */
using UnityEngine;

[System.Serializable]
public class Mail
{
    public int moneyAmount;
    public int gemAmount;
    public string blueprintName;
    public int blueprintAmount;
    public int blueprintTicketAmount;
    public int staffTicketAmount;

    /// <summary>
    /// Leaves every amount at zero and the blueprint name null.
    /// </summary>
    public Mail()
    {

    }

    public Mail(int newMoneyAmount, int newGemAmount, string newBlueprintName, int newBlueprintAmount, int newBlueprintTicketAmount,
        int newStaffTicketAmount)
    {
        moneyAmount = newMoneyAmount;
        gemAmount = newGemAmount;
        blueprintName = newBlueprintName;
        blueprintAmount = newBlueprintAmount;
        blueprintTicketAmount = newBlueprintTicketAmount;
        staffTicketAmount = newStaffTicketAmount;
    }
}
