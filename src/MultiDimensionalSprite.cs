using UnityEngine;

/// <summary>
/// Serializable so a sprite array can be edited as one element of an outer array in the inspector.
/// </summary>
[System.Serializable]
public class MultiDimensionalSprite
{
    public Sprite[] spriteArray;
}
