/*
 * Serializable base for an object placed inside something, holding its prefab, theme, local pose,
 * pool bounds and an id.
 */
using UnityEngine;
using System;

[Serializable]
public class InsideObjectBase
{ 
    public GameObject prefab;
    public TerrainTypes.Themes theme;
    public Vector3 localPosition;
    public Quaternion localRotation;

    [SerializeField]
    protected string id;

    public int minPool = 1;
    public int maxPool = 1;

    public InsideObjectBase()
    {
        // Each new instance gets its own id, and SerializeField keeps it across serialization.
        id = LanverenUtility.GenerateId();
    }

    public string ID 
    {
        get { return id; }
    }

    public virtual InsideObjectBase Clone()
    {
        return null;
    }
}
