/*
 * Empty singleton component with no fields or methods.
 */
using UnityEngine;


public class StoreKitControl : MonoSingleton<StoreKitControl> {
}
