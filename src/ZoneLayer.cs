/*
 * Serializable grouping of a named texture and material with left and right renderers.
 */
using System;
using UnityEngine;

[Serializable]
public class ZoneLayer
{
    public string name;
    public Texture tex;
    public Material mat;
    public Renderer leftRenderer;
    public Renderer rightRenderer;
}
