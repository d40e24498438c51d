/*
 * Serializable record of one bunny's tile position, name and ID string.
 */
using System;
using UnityEngine;

[Serializable]
public class BunnySpawn
{
    public Vector2 tilePos;
    public string name;
    public string bunnyID;
}
