using UnityEngine;

/// <summary>
/// Truck selection screen; truckColor is the colour chosen there, 1-based, and 0 until one is.
/// </summary>
public class excavatorselectionscript : MonoBehaviour {

    public static int truckColor;
}
