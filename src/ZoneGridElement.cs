using UnityEngine;
using System;
using System.Collections.Generic;
using BVModels;

[System.Serializable]
public class ZoneGridElement : IComparable {
// Public Variables ////////////////////////
public Vector3							position;		// This is used for both game objects and grid indexing
public DigStateEnum						digState;

[System.NonSerialized]
public bool 							allowFilling = true;
public bool								isPretty;

// hacks for hiding floor/walls/tunnel (for when a block is in a pretty state, re: fill)////////////
private bool _allowDigging;
public bool allowDigging 
   { 
   get { return _allowDigging; }
   set { 
         // Compare before assigning so the row refresh only fires on an actual change, not on
         // every write.
         var changed = _allowDigging != value;
         _allowDigging = value;
         if(changed)
            MonoSingleton<GridSelectManager>.instance.UpdateRow((int)position.y);
       }
   }

private bool _isPrettyWall;
public bool isPrettyWall
   {
   get { return _isPrettyWall; }
   set { 
         _isPrettyWall = value;
         // Clearing a pretty flag also drops its item definition, so a false flag never keeps a
         // stale def.
         if (!_isPrettyWall)
             prettyWallDef = null;
       }
    }

private bool _isPrettyFloor;
public bool isPrettyFloor
   {
   get { return _isPrettyFloor; }
   set { 
         _isPrettyFloor = value;
         if (!_isPrettyFloor)
             prettyFloorDef = null;
       }
    }

private bool _isPrettyTunnel;
public bool isPrettyTunnel
   { 
   get { return _isPrettyTunnel; }
   set { 
         _isPrettyTunnel = value;
         if (!_isPrettyTunnel)
             prettyTunnelDef = null;
       }
    }

// END hacks for "pretty" blocks /////////////
[System.NonSerialized]
public int? 							closestBunnyIndex;
[System.NonSerialized]
public List<ZoneGridElement>			closestBunnyPath;
public float 							hp = 1.0f;				// current block hit points
public float 							maxHP = 1.0f;		    // max block hit points
public InventoryItemDef					prettyWallDef;
public InventoryItemDef					prettyFloorDef;
public InventoryItemDef					prettyTunnelDef;
public int 								bunnyCount;
public int 								bunnyShuffleCount;
public int								bugCount;
public int								furnitureCount;

// Some Manual Links.
public GameObject						tileObject;
public GameObject						tileObjectPretty;

public ZoneTile							zoneTile;
public ZoneTile							zoneTilePretty;

public GameObject [] 					objects;				// generic multi-purpose list? used by furniture, etc.
public TileType							cTileType;

public bool 							tileIsDirty = true;

// Digging Visuals
public bool								tag_Dig;
public bool                             tag_Fill;
private static Color                    RED_TILE_COLOR = new Color(1.0f, 0.0f, 0.0f, 0.70f);
private static Color                    GREEN_TILE_COLOR = new Color(0.0f, 1.0f, 0.0f, 0.70f);
private GameObject						tagInst;
private GameObject						crackInst;
private ParticleSystem					fxDiggingInst;

// A-Star Path Finding
public bool								aStarObstacle;
/// <summary>
/// Starts at 1 so an unvisited cell already carries the base step cost.
/// </summary>
public float 							aStarCostSoFar = 1.0f;
public float							aStarEstimatedTotalCost;
public ZoneGridElement					aStarParent;
public TileCollisionType				collisionType;

public bool								isBeingWorkedOn;
public int guid = -1;

public DeltaRemoteSerializable<ZoneGridState> serializer;

///////////////////////////////////////////////
// Constructor.
public ZoneGridElement() {}

///////////////////////////////////////////////
// To be visible by multiple components, we no longer hide this in the ZoneTile object 
public void SetFXDigging(bool inEnable)
   {
   if(inEnable)
      {
      if(fxDiggingInst == null)
         {
         // Create It
         GameObject fxObject = (GameObject)UnityEngine.Object.Instantiate(
                              Zone.instance.fxDiggingPrefab
                              , new Vector3(position.x, -1*position.y, -0.3f)
                              , Quaternion.identity
                              );
         fxDiggingInst = fxObject.GetComponent<ParticleSystem>();
         }
    
      ParticleSystem.EmissionModule emissionModule = fxDiggingInst.emission;
      emissionModule.enabled = true;      
      }
   else
      {
        if (fxDiggingInst != null)
            {
            var mod = fxDiggingInst.emission;
            mod.enabled = false;

            // Added a destroy object after a seconds since we want the particles to keep going a bit.
            UnityEngine.Object.Destroy(fxDiggingInst.gameObject, 3f);
            fxDiggingInst = null;
            }
      }
   }

///////////////////////////////////////////////
// Update the dig crack.
public void UpdateCrack(ZoneTileDirection inZoneTileDirection = ZoneTileDirection.Up)
   {
   // Dig State
   if ( digState == DigStateEnum.Rough && hp < maxHP)
      {
       // A crack shows only while the block is rough and damaged; any other state falls through to
       // destroying it.
       if(crackInst == null)
          {
         // Create the object on demand.
         crackInst = (GameObject)UnityEngine.Object.Instantiate(
                      Zone.instance.crackPrefab
                      , new Vector3(position.x, -1*position.y, -0.1f) // -0.1 to get rendered above the wall tile
                      , Quaternion.identity
                      );
         crackInst.transform.parent = Zone.instance.hudGroup; // keep them better organized
          }
 
         // Fraction of damage taken picks the crack stage, e.g. hp 0.3 of maxHP 1.0 gives 0.7,
         // times 4 truncates to stage 2; stages run 0 to 3 while hp is above zero and below maxHP.
         float percentDone = 1.0f - ( hp / maxHP );
         int index = (int)(percentDone * 4.0f);

         crackInst.GetComponent<Renderer>().material.SetFloat("_TileNum", index);
      }
   else
      {
      // cleanup
      if (crackInst != null && (hp >= maxHP || hp == -1))
         {
         GameObject.Destroy(crackInst);
         crackInst = null;
         }
      else if (crackInst != null)
         {
         GameObject.Destroy(crackInst);
         crackInst = null;
         }
      }
   }

///////////////////////////////////////////////
// Red vs. Green Targeting Crosshairs.
public void SetDigSiteColor(bool shouldMark, bool isValid)
{
    // quick hack to create the object
    if (shouldMark && tagInst == null)
    {
        // Create the object on demand.
        // Set the object's parent to the hudGroup of the zone.
        tagInst = (GameObject)UnityEngine.Object.Instantiate(
                     Zone.instance.tagPrefab
                     , new Vector3(position.x, -1 * position.y, -0.1f) // -0.1 to get rendered above the wall tile
                     , Quaternion.identity
                     );
        tagInst.transform.parent = Zone.instance.hudGroup; // keep them better organized
        tagInst.GetComponent<Renderer>().material.shader = Zone.instance.shader_Tag_Dig;

    }

    // Destroy
    if (!shouldMark)
    {
        if (tagInst != null)
        {
            UnityEngine.Object.Destroy(tagInst);
            tagInst = null;
        }
        // Returning here keeps the colour step below from touching a null tagInst.
        return;
    }
    Color newColor;
    // Until the whole tutorial is completed the marker is always green, whatever isValid says.
    if(MonoSingleton<TutorialManager>.instance.IsEntireTutorialCompleted()) {
       newColor = (isValid ? GREEN_TILE_COLOR : RED_TILE_COLOR);
    } else {
       // Only allow digging on the select digging area during the tutorial.
       newColor = GREEN_TILE_COLOR;
    }
    
    tagInst.GetComponent<Renderer>().material.SetColor("_MainColor", newColor);
}

/// <summary>
/// Zero hp marks the block as fully dug.
/// </summary>
public void setToRoughDugState()
{
    digState = DigStateEnum.Rough;
    hp = 0;
}
///////////////////////////////////////////////
public void Init() {
   // Generate Remote Serializer
   if (guid < 1)
       guid = MonoSingletonNoCreate<NetworkControl>.instance.guidControl.requestGUID("zoneGrid");

   // The serializer must exist before the element is published in the lookup.
   serializer = new DeltaRemoteSerializable<ZoneGridState>(this);
   // Indexer assignment overwrites any earlier element with the same guid instead of throwing.
   ZoneGrid.zoneLookupByGuid[guid] = this;
}


///////////////////////////////////////////////
public int CompareTo(object obj)
{
    ZoneGridElement other = (ZoneGridElement)obj;
    if (aStarEstimatedTotalCost < other.aStarEstimatedTotalCost)
        return -1;
    if (aStarEstimatedTotalCost > other.aStarEstimatedTotalCost)
        return 1;

    return 0;
}

}
