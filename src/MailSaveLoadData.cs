using UnityEngine;

/// <summary>
/// The mail save component of the game scene. The mail itself is the notification setting kept in
/// the player data.
/// </summary>
public class MailSaveLoadData : MonoBehaviour
{
}
