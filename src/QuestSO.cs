/*
 * Editor-created quest asset holding a name, a long description, an item sprite and a room name.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New Quest" , menuName = "Quest")]
public class QuestSO : ScriptableObject
{
    public string questName;
    [TextArea (15 , 20)]
    public string questDescription;
    public Sprite questItem;
    public string roomName;
}
