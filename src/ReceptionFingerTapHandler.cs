/*
 * Drives a tutorial hint image each frame from milestone state: once the basic tutorial is saved
 * as done the object destroys itself, and until then the image is shown only on floor 0 while the
 * camera is in the menu and the "New Hire" milestone is achieved; in every other case its alpha is
 * zeroed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReceptionFingerTapHandler : MonoBehaviour
{
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;
    
    void Update()
    {
        if(milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            Destroy(this.gameObject);
        }
        else if(FloorDataHandler.currentFloorSelected == 0 && CameraHandler.isInMenu)
        {
            var milestones = milestoneSaveLoadData.milestoneData.milestones;
            for (var milestoneCounter = 0; milestoneCounter < milestones.Count; milestoneCounter++)
            {
                // If no milestone has this name, the loop finds nothing and the color stays as it
                // was on the last frame.
                if (milestones[milestoneCounter].milestoneName == "New Hire")
                {
                    if (milestones[milestoneCounter].isAchieved)
                    {
                        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    }
                    break;
                }
            }
        }
        else
        {
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }
}
