/*
 * ProcessMilestone finds the first unachieved saved entry with the given name and marks it
 * achieved. It raises the player or staff level depending on which asset cache holds that name,
 * then saves the milestone file before anything else happens. Then it refreshes the library icons,
 * grants the reward found in the asset caches, plays the sound and refreshes the menu buttons. The
 * reward is saved apart from the milestone file, through the player data.
 */
using UnityEngine;

/// <summary>
/// Marks milestones achieved by name and grants their rewards. Each milestone counts once; a name
/// already achieved, or one with no saved entry, changes nothing.
/// </summary>
public class MilestoneDataHandler : MonoBehaviour
{
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private LibraryMenuControlHandler libraryMenuControlHandler;

    public void ProcessMilestone(string milestoneName)
    {
        MilestoneData milestoneData = milestoneSaveLoadData.milestoneData;

        for (int i = 0; i < milestoneData.milestones.Count; i++)
        {
            // Names are compared exactly, including case. If two saved entries share a name, each
            // call marks only the next unachieved one.
            if (milestoneData.milestones[i].milestoneName == milestoneName && !milestoneData.milestones[i].isAchieved)
            {
                milestoneData.milestones[i].isAchieved = true;

                // Player and staff milestones each raise their own level; the menu locks and the
                // staff milestones read those levels.
                if (FindMilestone(soCacheLoader.playerMilestoneSoCache, milestoneName) != null)
                {
                    // The player cache is checked first, so a name found in both caches counts
                    // only as a player milestone. Room and patient milestones raise no level.
                    milestoneData.playerLevel++;
                }
                else if (FindMilestone(soCacheLoader.staffMilestoneSoCache, milestoneName) != null)
                {
                    milestoneData.staffLevel++;
                }

                milestoneSaveLoadData.SaveMilestoneData();
                libraryMenuControlHandler.UpdateMilestoneAchievementIcon();
                GrantReward(GetMilestoneSO(milestoneName));
                soundManager.PlayMilestoneAchievedSFX();
                overallMenuControlHandler.DisableOrEnableMenuButtons();
                // Stops at the first match, so one call achieves at most one milestone and grants
                // one reward.
                return;
            }
        }
    }

    private MilestoneSO GetMilestoneSO(string milestoneName)
    {
        // The caches are searched in the order player, room, staff, patient, and the first asset
        // with a matching name is used.
        MilestoneSO[][] milestoneSoCaches = { soCacheLoader.playerMilestoneSoCache, soCacheLoader.roomMilestoneSoCache, soCacheLoader.staffMilestoneSoCache, soCacheLoader.patientMilestoneSoCache };
        for (int i = 0; i < milestoneSoCaches.Length; i++)
        {
            MilestoneSO milestoneSO = FindMilestone(milestoneSoCaches[i], milestoneName);
            if (milestoneSO != null)
            {
                return milestoneSO;
            }
        }
        return null;
    }

    private MilestoneSO FindMilestone(MilestoneSO[] milestoneSOs, string milestoneName)
    {
        for (int i = 0; i < milestoneSOs.Length; i++)
        {
            if (milestoneSOs[i].milestoneName == milestoneName)
            {
                return milestoneSOs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Every non-zero part of the reward is given; each currency call saves the player data.
    /// </summary>
    private void GrantReward(MilestoneSO milestoneSO)
    {
        Reward reward = milestoneSO.reward;

        // The amount is added to the first owned blueprint with the reward's name. For example, a
        // reward of 3 on an owned amount of 2 gives 5. If no owned blueprint has that name,
        // nothing is added.
        if (reward.blueprint.blueprintAmount != 0)
        {
            foreach (RoomBlueprint roomBlueprint in saveLoadData.playerData.roomBlueprint)
            {
                if (roomBlueprint.blueprintName == reward.blueprint.blueprintName)
                {
                    roomBlueprint.blueprintAmount += reward.blueprint.blueprintAmount;
                    saveLoadData.SaveData();
                    break;
                }
            }
        }
        // Only zero is skipped, so any other amount, negative ones included, is passed to the
        // currency manager.
        if (reward.blueprintTicket != 0)
        {
            currencyManager.AddBlueprintTicket(reward.blueprintTicket);
        }
        if (reward.staffTicket != 0)
        {
            currencyManager.AddStaffTicket(reward.staffTicket);
        }
        if (reward.money != 0)
        {
            currencyManager.AddMoney(reward.money);
        }
        if (reward.gem != 0)
        {
            currencyManager.AddGem(reward.gem);
        }
    }
}
