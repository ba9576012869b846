/*
 * Plays the game's sound: the public Play methods either fire a dedicated AudioSource or swap a
 * clip into the shared AudioSource on this GameObject. Start picks the first music track, applies
 * the saved volumes and starts a background music coroutine that restarts itself after each track.
 * The SFX volume reaches the shared source and each dedicated SFX source, while the BGM volume
 * reaches only the music player. Ambient volumes are set on their own by
 * ProcessAmbientSoundEffect, from a count of staff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    private AudioSource hospitalAmbientSound;
    [SerializeField]
    private AudioSource airAmbientSound;

    [Header("Audio Clip")]
    [SerializeField]
    private AudioClip acceptQuest;
    [SerializeField]
    private AudioClip openRoomStatus;
    [SerializeField]
    private AudioClip collectQuestItem;
    [SerializeField]
    private AudioClip openStaffSelection;
    [SerializeField]
    private AudioClip closeStaffSelection;
    [SerializeField]
    private AudioClip openQuestAcceptance;
    [SerializeField]
    private AudioClip declineQuestAcceptance;
    [SerializeField]
    private AudioClip confirmMenuSelection;
    [SerializeField]
    private AudioClip liftButton;
    [SerializeField]
    private AudioClip[] BGMTracks;

    [Header("Audio Source")]
    [SerializeField]
    private AudioSource completeQuest;
    [SerializeField]
    private AudioSource selectMenu;
    [SerializeField]
    private AudioSource cancelMenu;
    [SerializeField]
    private AudioSource destroyRoom;
    [SerializeField]
    private AudioSource upgradeRoom;
    [SerializeField]
    private AudioSource questPop;
    [SerializeField]
    private AudioSource buildRoom;
    [SerializeField]
    private AudioSource buildRoomComplete;
    [SerializeField]
    private AudioSource extendFloor;
    [SerializeField]
    private AudioSource liftArrived;
    [SerializeField]
    private AudioSource liftMoving;
    [SerializeField]
    private AudioSource openLiftDoor;
    [SerializeField]
    private AudioSource milestoneAchieved;
    [SerializeField]
    private AudioSource BGMPlayer;
    [SerializeField]
    private AudioSource tapRoom;
    [SerializeField]
    private AudioSource newspaperFlip;
    [SerializeField]
    private AudioSource magicPoof;
    [SerializeField]
    private AudioSource stamp;

    /// <summary>
    /// Shared source for the clip-based effects; it holds one clip at a time, so each
    /// PlaySoundEffect call replaces the clip it holds.
    /// </summary>
    private AudioSource audioSource;
    private int bgmTrackCounter;
    /// <summary>
    /// Completed plays of the current track; PlayBGM switches track when this reaches 2, so each
    /// chosen track plays twice in a row.
    /// </summary>
    private int bgmPlayCounter;
    /// <summary>
    /// Track numbers into BGMTracks not yet used in this cycle; an entry is removed after its two
    /// plays and the list is refilled with 0, 1, 2 once empty, so BGMTracks needs at least three
    /// clips.
    /// </summary>
    private List<int> bgmTrackList = new List<int>() { 0, 1, 2 };
    /// <summary>
    /// Index into bgmTrackList, not into BGMTracks.
    /// </summary>
    private int bgmTrackChosen;

    // Start is called before the first frame update
    void Start()
    {
        // Must be set before UpdateSoundVolume, because AdjustSFXVolume writes to this source's
        // volume.
        audioSource = GetComponent<AudioSource>();
        // The int overload of Random.Range excludes the upper bound, so with the full list this is
        // 0, 1 or 2.
        bgmTrackChosen = Random.Range(0, bgmTrackList.Count);
        UpdateSoundVolume();
        StartCoroutine(PlayBGM());
    }

    public void PlayCompleteQuestSFX()
    {
        completeQuest.Play();
    }

    public void PlaySelectMenuSFX()
    {
        selectMenu.Play();
    }

    public void PlayCancelMenuSFX()
    {
        cancelMenu.Play();
    }

    public void PlayDestroyRoomSFX()
    {
        destroyRoom.Play();
    }

    public void PlayUpgradeRoomSFX()
    {
        upgradeRoom.Play();
    }

    public void PlayQuestPopSFX()
    {
        questPop.Play();
    }

    public void PlayBuildRoomSFX()
    {
        buildRoom.Play();
    }

    public void PlayBuildRoomCopmleteSFX()
    {
        buildRoomComplete.Play();
    }

    public void PlayExtendFloorSFX()
    {
        extendFloor.Play();
    }

    public void PlayLiftArriveSFX()
    {
        liftArrived.Play();
    }

    public void PlayOpenLiftDoorSFX()
    {
        openLiftDoor.Play();
    }

    public void PlayMilestoneAchievedSFX()
    {
        milestoneAchieved.Play();
    }

    public void PlayTapRoomSFX()
    {
        tapRoom.Play();
    }

    public void PlayNewspaperFlipSFX()
    {
        newspaperFlip.Play();
    }

    public void PlayMagicPoofSFX()
    {
        magicPoof.Play();
    }

    public void PlayStampSFX()
    {
        stamp.Play();
    }

    public void PlayAccepQuestSFX()
    {
        PlaySoundEffect(acceptQuest);
    }

    public void PlayOpenRoomStatusMenuSFX()
    {
        PlaySoundEffect(openRoomStatus);
    }

    public void PlayCollectQuestItemSFX()
    {
        PlaySoundEffect(collectQuestItem);
    }

    public void PlayOpenStaffSelectionSFX()
    {
    }

    public void PlayCloseStaffSelectionSFX()
    {
    }

    public void PlayOpenQuestAcceptanceSFX()
    {
        PlaySoundEffect(openQuestAcceptance);
    }

    public void PlayDeclineQuestAcceptanceSFX()
    {
        PlaySoundEffect(declineQuestAcceptance);
    }

    public void PlayConfirmMenuSelectionSFX()
    {
        PlaySoundEffect(confirmMenuSelection);
    }

    public void PlayLiftButtonSFX()
    {
        PlaySoundEffect(liftButton);
    }

    /// <summary>
    /// Reassigns the shared source's clip and plays it, so a second call while one is playing
    /// switches the source to the new clip instead of layering the two.
    /// </summary>
    void PlaySoundEffect(AudioClip SFXClip)
    {
        audioSource.clip = SFXClip;
        audioSource.Play();
    }

    public void ProcessAmbientSoundEffect()
    {
        // Counts staff whose floorNumber is anything other than 999; that count picks the
        // crossfade below.
        var staffOnDuty = 0;
        var staffData = staffSaveLoadData.staffData.staff;
        for(var counter = 0;counter<staffData.Count;counter++)
        {
            if (staffData[counter].floorNumber != 999)
            {
                staffOnDuty++;
            }
        }
        // Air ambience falls by 0.05 per counted staff from 0.5 while hospital ambience rises by
        // 0.05 per staff up to 0.3, reached at 6; from 8 to 10 air stays at 0.1, and above 10 it
        // is silent. Example: 3 staff gives air 0.35 and hospital 0.15.
        switch (staffOnDuty)
        {
            case 0:
                airAmbientSound.volume = 0.5f;
                hospitalAmbientSound.volume = 0.0f;
                break;
            case 1:
                airAmbientSound.volume = 0.45f;
                hospitalAmbientSound.volume = 0.05f;
                break;
            case 2:
                airAmbientSound.volume = 0.4f;
                hospitalAmbientSound.volume = 0.1f;
                break;
            case 3:
                airAmbientSound.volume = 0.35f;
                hospitalAmbientSound.volume = 0.15f;
                break;
            case 4:
                airAmbientSound.volume = 0.3f;
                hospitalAmbientSound.volume = 0.2f;
                break;
            case 5:
                airAmbientSound.volume = 0.25f;
                hospitalAmbientSound.volume = 0.25f;
                break;
            case 6:
                airAmbientSound.volume = 0.2f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 7:
                airAmbientSound.volume = 0.15f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 8:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 9:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 10:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            default:
                airAmbientSound.volume = 0.0f;
                hospitalAmbientSound.volume = 0.3f;
                break;
        }
    }

    IEnumerator PlayBGM()
    {
        // After the current track has played twice, its entry is dropped so it is not picked again
        // until the other tracks have had their turn, then a new index is drawn from what remains.
        if (bgmPlayCounter == 2)
        {
            bgmTrackList.RemoveAt(bgmTrackChosen);
            // Refills once the cycle is used up; the next random pick may land on the track that
            // was just removed.
            if(bgmTrackList.Count == 0)
            {
                bgmTrackList.Add(0);
                bgmTrackList.Add(1);
                bgmTrackList.Add(2);
            }
            bgmTrackChosen = Random.Range(0, bgmTrackList.Count);
            bgmPlayCounter = 0;
        }
        BGMPlayer.clip = BGMTracks[bgmTrackList[bgmTrackChosen]];
        BGMPlayer.Play();
        // Waits for the clip's length, then counts the play and starts a fresh coroutine for the
        // next play, so the loop goes on with no outside caller. Example: list {0,1,2} with index
        // 1 plays track 1 twice, then the list becomes {0,2} and the next index picks track 0 or
        // 2.
        yield return new WaitForSeconds(BGMPlayer.clip.length);
        bgmPlayCounter++;
        StartCoroutine(PlayBGM());
    }

    /// <summary>
    /// Sets the shared source and each dedicated SFX source, including liftMoving, which has no
    /// Play method here; the music player and both ambient sources are left alone.
    /// </summary>
    public void AdjustSFXVolume(float sfxVolume)
    {
        audioSource.volume = sfxVolume;
        completeQuest.volume = sfxVolume;
        selectMenu.volume = sfxVolume;
        cancelMenu.volume = sfxVolume;
        destroyRoom.volume = sfxVolume;
        upgradeRoom.volume = sfxVolume;
        questPop.volume = sfxVolume;
        buildRoom.volume = sfxVolume;
        buildRoomComplete.volume = sfxVolume;
        extendFloor.volume = sfxVolume;
        liftArrived.volume = sfxVolume;
        openLiftDoor.volume = sfxVolume;
        milestoneAchieved.volume = sfxVolume;
        tapRoom.volume = sfxVolume;
        liftMoving.volume = sfxVolume;
        newspaperFlip.volume = sfxVolume;
        magicPoof.volume = sfxVolume;
        stamp.volume = sfxVolume;
    }

    public void AdjustBGMVolume(float bgmVolume)
    {
        BGMPlayer.volume = bgmVolume;
    }

    /// <summary>
    /// Applies the volumes saved in playerData; its only caller here is Start.
    /// </summary>
    void UpdateSoundVolume()
    {
        AdjustSFXVolume(saveLoadData.playerData.sfxVolume);
        AdjustBGMVolume(saveLoadData.playerData.bgmVolume);
    }
}
