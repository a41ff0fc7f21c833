// Stand-in for the touch joystick asset: the transforms a joystick would move, and no input.
using UnityEngine;

public class EasyJoystick : MonoBehaviour {

    public Transform XAxisTransform;
    public Transform YAxisTransform;
}
