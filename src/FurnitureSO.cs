/*
 * Inspector data for one furniture piece: position slot, name, spawn point and sprite.
 */
using UnityEngine;

[System.Serializable]
public class FurnitureSO
{
    public FurniturePosition furniturePosition;
    public string name;
    public Vector2 spawnPoint;
    public Sprite furnitureSprite;
    public FurnitureSO()
    {

    }
}
