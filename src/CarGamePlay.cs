/*
 * Runs a level in which the cars in car[] are parked one after another, with carReachCount
 * selecting the live car. Each frame, Update enables only that car's control and points the
 * joysticks at it, then shows only the matching destination and icon. SwitchControl toggles
 * between driving and flying by playing the wing animation forwards or backwards. WingsAnimDelay
 * allows the next toggle once the clip's length has elapsed. The static isCarFly and
 * isShifingControl flags are also read by GameSetup to choose which controls to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class CarGamePlay : MonoBehaviour {
    
    /// <summary>
    /// car, destination and carIcons are all indexed by carReachCount. carIcons is read with
    /// destination's indices, so it needs at least as many entries.
    /// </summary>
    public GameObject[] car;
    public GameObject[] destination;
    public GameObject[] carIcons;
    public int carReachCount;

    public static bool isCarFly;
    public static bool isShifingControl;
  

    public GameObject carControls;
    public GameObject joysticks;
    public GameObject flyBtn;
    public GameObject joyStickLeft;
    public GameObject joyStickRight;
    GameObject currentCar;
    Animation currentCarAnimation;
    public Slider gearSlider;
    bool canSwitchControl;
    /// <summary>
    /// The start poses are captured in Start, one per car, for CarReset.
    /// </summary>
    Vector3[] carResetPositions;
    Vector3[] carResetRotation;
    // Use this for initialization
    void Start () {
        carResetPositions = new Vector3[car.Length];
        carResetRotation = new Vector3[car.Length];
        for (int i = 0; i < car.Length; i++)
        {
            carResetPositions[i] = car[i].transform.position;
            carResetRotation[i] = car[i].transform.eulerAngles;
        }
        carReachCount = 0;
        canSwitchControl = true;
        isShifingControl = false;
        isCarFly = false;
	}
	
	// Update is called once per frame
	void Update () {


        for(int i = 0; i < car.Length; i++)
        {
            // The current car is also sent to the else branch while paused or flying, so every car
            // then has its controls disabled and gravity off. Once carReachCount equals
            // car.Length, no car matches.
            if(i == carReachCount && !GameSetup.pauseActive && !isCarFly)
            {
                currentCar = car[i];
                // Each car needs a child named "wings" with an Animation, or this lookup fails.
                currentCarAnimation = car[i].transform.FindChild("wings").GetComponent<Animation>();
                car[i].GetComponent<VehicleControl>().enabled = true;
                car[i].GetComponent<VehicleGUI>().enabled = true;
                car[i].GetComponent<CarDamage>().enabled = true;
                car[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                car[i].GetComponent<Rigidbody>().useGravity = true;
                joyStickLeft.GetComponent<EasyJoystick>().XAxisTransform = currentCar.transform;
                joyStickLeft.GetComponent<EasyJoystick>().YAxisTransform = currentCar.transform;
                joyStickRight.GetComponent<EasyJoystick>().YAxisTransform = currentCar.transform;

           
            }

            else
            {

                car[i].GetComponent<VehicleControl>().enabled = false;
                car[i].GetComponent<VehicleGUI>().enabled = false;
                car[i].GetComponent<VehicleDamage>().enabled = false;
                car[i].GetComponent<CarDamage>().enabled = false;
                car[i].GetComponent<Rigidbody>().useGravity = false;
            }
        }

        // During the transition into flight, the car rises 0.5 units per second. For example, a
        // 2-second wing clip lifts it 1 unit. The Rigidbody is kinematic meanwhile, so physics
        // does not fight the move.
        if(isShifingControl && isCarFly)
        {
            currentCar.transform.position = new Vector3(currentCar.transform.position.x, currentCar.transform.position.y + 0.5f * Time.deltaTime, currentCar.transform.position.z);
        }

        for (int i = 0; i < destination.Length; i++)
        {
            // When carReachCount passes the last destination, every destination and icon is
            // hidden.
            if (i == carReachCount)
            {
                destination[i].SetActive(true);
                carIcons[i].SetActive(true);
            }
            else
            {
                destination[i].SetActive(false);
                carIcons[i].SetActive(false);
            }
        }
    }

    public void SwitchControl()
    {
        // canSwitchControl blocks a second toggle until WingsAnimDelay restores it, so the wing
        // clip cannot be reversed halfway.
        if(canSwitchControl)
        {
            isCarFly = !isCarFly;
            canSwitchControl = false;
            isShifingControl = true;
            // The fly button is hidden here and is not shown again by this class.
            flyBtn.SetActive(false);
            

            if (isCarFly)
            {

                carControls.SetActive(false);
                joysticks.SetActive(true);
                
                gearSlider.value = 2;

                currentCarAnimation["CarWings"].speed = 1;
                currentCarAnimation.CrossFade("CarWings");
                currentCar.gameObject.GetComponent<Rigidbody>().isKinematic = true;
              


                StartCoroutine(WingsAnimDelay(currentCarAnimation["CarWings"].length));
            }

            else if(!isCarFly)
            {
                carControls.SetActive(true);
               
                joysticks.SetActive(false);
               
                gearSlider.value = 2;

                // Negative speed starting from the clip's end plays the wings backwards, folding
                // them for driving.
                currentCarAnimation["CarWings"].speed = -1;
                currentCarAnimation["CarWings"].time = currentCarAnimation["CarWings"].length;

                currentCarAnimation.CrossFade("CarWings");

                
               

                StartCoroutine(WingsAnimDelay(currentCarAnimation["CarWings"].length));



            }
        }


    }

    IEnumerator WingsAnimDelay(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        canSwitchControl = true;
        isShifingControl = false;
        // Physics is restored after either transition. In flight mode, Update keeps gravity off
        // for the car.
        currentCar.gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Only the current car's position and rotation are restored; its Rigidbody velocity is left
    /// unchanged.
    /// </summary>
    public void CarReset()
    {
        car[carReachCount].transform.position = carResetPositions[carReachCount];
        car[carReachCount].transform.eulerAngles = carResetRotation[carReachCount];
        gearSlider.value = 2;
    }
}
