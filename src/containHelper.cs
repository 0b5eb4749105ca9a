using UnityEngine;

/// <summary>
/// Serializable so an int array can be edited as one element of an outer array in the inspector.
/// </summary>
[System.Serializable]
public class containHelper {

    public int[] elems;

}
