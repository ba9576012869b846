/*
 * Serializable ward save data: a floor price and a list of wards.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WardData
{
    public int floorPrice;

    public List<Ward> wards = new List<Ward>();

}
