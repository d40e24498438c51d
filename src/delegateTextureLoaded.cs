/*
 * Callback that receives one Texture2D and returns nothing.
 */
using UnityEngine;

public delegate void delegateTextureLoaded(Texture2D texture);
