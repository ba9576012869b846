/*
 * Waits each frame until this object's sprite has faded to an alpha of 0.05 or less. It then reads
 * the two staff ID slots for its floor from whichever save data matches hospitalType, tints the
 * furniture grey if both slots are zero or white otherwise, fires the furniture's spawn trigger
 * and destroys itself.
 */
using UnityEngine;

public class DeliveryBoxHandler : MonoBehaviour
{
    public GameObject furnitureGO;
    public int floorNumber;

    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;

    public HospitalType hospitalType;

    bool floorChecked;

    void Update()
    {
        if (GetComponent<SpriteRenderer>().color.a <= 0.05f && !floorChecked)
        {
            // For any other hospitalType this array of two zeros is kept, so the furniture ends up
            // grey.
            int[] staffIDData = new int[2];
            
            if (hospitalType == HospitalType.MiniHospital)
            {
                staffIDData = saveLoadData.playerData.floors[floorNumber].room.staffID;
            }
            else if (hospitalType == HospitalType.PatientsWard)
            {
                staffIDData = wardSaveLoadData.wardData.wards[floorNumber].staffID;
            }

            if(staffIDData[0] == 0 && staffIDData[1] == 0)
            {
                furnitureGO.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            } else
            {
                furnitureGO.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            }

            // Set before Destroy so the block cannot run a second time while the object still
            // exists this frame.
            floorChecked = true;
            furnitureGO.GetComponent<Animator>().SetTrigger("SpawnFurniture");
            Destroy(gameObject);
        }
    }

}
