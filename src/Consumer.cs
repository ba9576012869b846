/*
 * Serializable patient record holding a name, an assigned room, a floor number and a VIP flag.
 */
using UnityEngine;

//Patient Code

[System.Serializable]
public class Consumer
{
    public string consumerName;
    public string roomName;
    public int floorNumber;
    public bool isVIP;

    public Consumer() { }
    public Consumer(string newName)
    {
        consumerName = newName;
    }
}
