// ZoneGrid - All the map grid stuff.
//
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the cell array for one zone, indexed as [x, y].
/// </summary>
[System.Serializable]
public class ZoneGrid {
// Public Variables ////////////////////////
public static Dictionary<int, ZoneGridElement> zoneLookupByGuid;

// Getters/Setters /////////////////////////
public ZoneGridElement[,] grid
   {
    get { return _grid; }
   }

// Private Variables ///////////////////////
private ZoneGridElement[,] _grid;

// Memeber Functions ///////////////////////

// Constructor
public ZoneGrid(int gridSizeX, int gridSizeY)
   {
    // The lookup is static, so building a new grid discards every guid registration made by
    // elements of the previous one.
    zoneLookupByGuid = new Dictionary<int, ZoneGridElement>();
    _grid = new ZoneGridElement[gridSizeX, gridSizeY];
   }

}
