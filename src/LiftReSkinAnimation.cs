using UnityEngine;

/// <summary>
/// The lift's re-skin animation; AnimationObserver switches it off when the idle lift is reset.
/// </summary>
public class LiftReSkinAnimation : MonoBehaviour
{
}
