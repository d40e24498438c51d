/*
 * Serializable record pairing a furniture ID string with a tile position.
 */
using System;
using UnityEngine;

[Serializable]
public class FurnitureSpawn
{
    public Vector2 tilePos;
    public string furnitureID;
}
