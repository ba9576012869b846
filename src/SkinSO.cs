using UnityEngine;

/// <summary>
/// Skin definition asset, loaded into SOCacheLoader.skinsSoCache.
/// </summary>
[CreateAssetMenu(fileName = "New Skin", menuName = "Skin")]
public class SkinSO : ScriptableObject
{
}
