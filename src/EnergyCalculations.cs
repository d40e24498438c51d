/*
 * Computes how much energy a piece of furniture moves over a span of worked time, scaled by the
 * day cycle's time multiplier. The overloads that take a def ID string or a Furniture object look
 * up the item definition and pass it to the definition-based version. Per-second rates are kept in
 * a static dictionary keyed by definition ID, shared by all calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyCalculations
{
    private static Dictionary<string, float> cachedEnergyCalculations = new Dictionary<string, float>();
    public static float getEnergyExhaustedPerSecond(string furnitureId) => EnergyCalculations.getEnergyExhaustedPerSecond(MonoSingleton<ItemData>.instance.GetItemDefWithDefID(furnitureId));

    public static float getEnergyExhaustedPerSecond(Furniture furnitureObj) => EnergyCalculations.getEnergyExhaustedPerSecond(furnitureObj.itemDef);

    public static float getEnergyExhaustedPerSecond(InventoryItemDef furnitureItemDef)
    {
        // The one-second rate is stored only once the game is fully loaded, and later changes to
        // the time multiplier do not refresh a stored value.
        if (!EnergyCalculations.cachedEnergyCalculations.ContainsKey(furnitureItemDef.defID) && SceneControl.gameFullyLoaded)
            EnergyCalculations.cachedEnergyCalculations[furnitureItemDef.defID] = EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(1f, furnitureItemDef);
        return EnergyCalculations.cachedEnergyCalculations[furnitureItemDef.defID];
    }

    public static float calculateAmountOfEnergyTransferredFromSeconds(
      float timeWorked,
      string furnitureId,
      float standardGainPerMinute = 0)
    {
        return EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(timeWorked, MonoSingleton<ItemData>.instance.GetItemDefWithDefID(furnitureId), standardGainPerMinute);
    }

    public static float calculateAmountOfEnergyTransferredFromSeconds(
      float timeWorked,
      Furniture furnitureObj,
      float standardGainPerMinute = 0)
    {
        return EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(timeWorked, furnitureObj.itemDef, standardGainPerMinute);
    }

    public static float calculateAmountOfEnergyTransferredFromSeconds(
      float timeWorked,
      InventoryItemDef furnitureItemDef,
      float standardGainPerMinute = 0)
    {
        // A non-negative gem gain makes this the energy used, and standardGainPerMinute is
        // ignored; for example, 30 seconds at multiplier 2 with 60 used per minute gives 30 * 2 *
        // 1 = 60.
        if (furnitureItemDef.furnitureGemsGainedPerMinute >= 0.0)
            return timeWorked * MonoSingleton<DayCycleManager>.instance.timeMultiplier * (furnitureItemDef.furnitureEnergyUsedPerMinute / 60f);
        // Otherwise, a non-negative energy gain has the standard per-minute gain added to it,
        // while negative values for both gem gain and energy gain give 0.
        if (furnitureItemDef.furnitureEnergyGainedPerMinute >= 0.0)
            return timeWorked * MonoSingleton<DayCycleManager>.instance.timeMultiplier * (furnitureItemDef.furnitureEnergyGainedPerMinute / 60f + standardGainPerMinute / 60f);
        return 0;
    }
}
