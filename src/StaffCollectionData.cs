/*
 * Serializable list of staff collection entries for saving.
 */
using System.Collections.Generic;

[System.Serializable]
public class StaffCollectionData
{
    public List<StaffCollection> staffCollections;
}
