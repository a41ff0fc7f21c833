// Stand-in for the vehicle asset: its behaviours, with no driving, GUI or damage of their own.
using UnityEngine;

public class VehicleControl : MonoBehaviour {

    // Set by the vehicle when the player parks it.
    public static bool isParked;
}

public class VehicleGUI : MonoBehaviour {
}

public class VehicleDamage : MonoBehaviour {
}

public class CarDamage : MonoBehaviour {
}
