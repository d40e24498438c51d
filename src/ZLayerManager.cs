/*
 * Keeps an array of ZLayerItem entries on a Unity component and finds one by name.
 */
using System;
using UnityEngine;

[Serializable]
public class ZLayerManager : MonoSingletonNoCreate<ZLayerManager>
{
    public ZLayerItem[] layers;

    public bool layersCollapsed;

    public void UpdateAllPositions()
    {
        print("ZLayer Manager - Update All Position");
    }

    public ZLayerItem GetLayerWithName(string inName)
    {
        if (layers!= null)
        foreach (ZLayerItem zItem in layers)
        {
            // Null slots are skipped; the first exact name match wins, and null is returned when
            // nothing matches or the array is null.
            if( zItem != null && zItem.name == inName)
            return zItem;
        }
        return null;
        
    }
}
