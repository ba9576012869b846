using UnityEngine;

/// <summary>
/// Parent of the escalator riders; hands them the asset caches for their sprites.
/// </summary>
public class EscalatorHoomanMaster : MonoBehaviour
{
    [SerializeField] private SOCacheLoader soCacheLoader;

    public SOCacheLoader GetSOCacheLoader()
    {
        return soCacheLoader;
    }
}
