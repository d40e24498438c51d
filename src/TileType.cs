/*
 * Serializable description of one tile kind, bundling its pattern entries, prefabs, zone tiles,
 * rotation, direction, pathfinding and collision settings.
 */
using System;
using UnityEngine;

[Serializable]
public class TileType
{
    public string name;
    public PatternEntry[] patternEntries;
    public GameObject prefab;
    /// <summary>
    /// Each prefab here and below has a matching LQ field, and the plain and pretty sets each have
    /// one.
    /// </summary>
    public GameObject prefabLQ;
    public GameObject prettyPrefab;
    public GameObject prettyPrefabLQ;
    public ZoneTile zoneTile;
    public ZoneTile zoneTilePretty;
    public float zRot;
    public ZoneTileDirection direction;
    public bool needDiagonal;
    public bool aStarObstacle;
    public TileCollisionType collisionType;
    public bool createsCollision;
    public ZoneTileDirection[] collisions;
    public TileRoomType roomType;
}
