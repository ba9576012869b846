/*
 * Watches one floor's room-building animation. Start finds the tutorial and floor handlers, reads
 * the floor number from this object's name and hides that room's star holder. FinishBuilding then
 * reacts to a message string: the start message can prompt the tutorial, the finish message shows
 * the stars, prompts the tutorial and destroys this object, and a third message plays the
 * completion sound.
 */
using UnityEngine;

public class RoomBuildingAnimObserver : MonoBehaviour
{
    TutorialControlHandler tutorialControlHandler;
    FloorDataHandler floorDataHandler;
    GameObject starHolder;
    int thisFloorNumber;

    // Start is called before the first frame update
    void Start()
    {
        tutorialControlHandler = FindObjectOfType<TutorialControlHandler>();
        floorDataHandler = FindObjectOfType<FloorDataHandler>();
        // int.Parse throws unless the object name is a plain integer, such as "3".
        thisFloorNumber = int.Parse(gameObject.name);

        if(floorDataHandler != null)
        {
            starHolder = floorDataHandler.rooms[thisFloorNumber].transform.GetChild(4).transform.GetChild(1).gameObject;
            starHolder.SetActive(false);
        }
    }

    public void FinishBuilding(string message)
    {
        if (message.Equals("Start Building room"))
        {
            
            // Only floors 0 and 2 prompt the tutorial when building starts.
            if(FloorDataHandler.currentFloorSelected == 0)
            {
                tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
            }
            else if (FloorDataHandler.currentFloorSelected == 2)
            {
                tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
            }
        }
        else if(message.Equals("Finish building room"))
        {
            if (floorDataHandler != null)
            {
                starHolder.SetActive(true);
            }
            
            tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
            Destroy(gameObject);
        }
        else if(message.Equals("PlayCompleteBuildSFX"))
        {
            floorDataHandler.GetSoundManager().PlayBuildRoomCopmleteSFX();
        }
    }
}
