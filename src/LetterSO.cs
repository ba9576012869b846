/*
 * Editor-created asset storing a letter name and a long multi-line description.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Letter", menuName = "Letter")]
public class LetterSO : ScriptableObject
{
    public string letterName;
    [TextArea(15, 20)]
    public string description;
}
