/*
 * Holds one GlobalState together with the numeric state id and timestamp cached alongside it; the
 * constructor only stores its three arguments, and the id and timestamp default to 0 when they are
 * omitted.
 */
using UnityEngine;



// ===================================================================================
// CachedGlobalStateSaveData - Wrapper with meta data around GlobalState
// ===================================================================================
public class CachedGlobalStateSaveData {
  public BVModels.GlobalState globalState = null;   // This is converted client-side from json string
  public int stateId;
  public double lastStateTs;

  public CachedGlobalStateSaveData(BVModels.GlobalState _globalState, int _stateId=0, double _lastTs=0) {
    globalState = _globalState;
    stateId = _stateId;
    lastStateTs = _lastTs;
    return;
  }
}
