/*
 * A trigger zone that waits for an object tagged "car". While the car is inside, the zone shows a
 * parking prompt. When the static VehicleControl.isParked flag is set, the zone freezes the car.
 * One second later it advances CarGamePlay.carReachCount, plays the pop-up, adds cash and, on the
 * last parking spot, marks the level finished on the MainCamera's GameSetup. The shared
 * carReachCount is what CarGamePlay uses to pick the next car and destination.
 */
using UnityEngine;
using System.Collections;

public class CarDetection : MonoBehaviour {

    public CarGamePlay carPlayScript;


    int reachCount;
   
    AudioSource audioSource;
    public AudioClip carParkedAudio;
    public GameObject popUp;
    public bool canPark;
    public TextMesh parkingText;
    public int maxParkingPoints;

    /// <summary>
    /// Set once a park has been accepted and cleared by IncrementDelay, so the prompt text is not
    /// rewritten during the one-second delay.
    /// </summary>
    bool isCarparked;
    // Use this for initialization
    void Start() {

        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();
           
        }
        canPark = false;
        isCarparked = false;

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void OnTriggerStay(Collider colInfo)
    {
        if (colInfo.gameObject.tag == "car")
        {
            canPark = true;
            if (!isCarparked)
            {
                parkingText.text = "Park your car here !";
            }

            // The static flag is consumed here and reset to false at once, so later OnTriggerStay
            // calls for the same park do not start more IncrementDelay coroutines.
            if (VehicleControl.isParked)
            {
                isCarparked = true;
                VehicleControl.isParked = false;
                
                // These lines switch off the car's components and make its Rigidbody kinematic.
                // CarGamePlay.Update turns control, GUI and damage back on for the car at index
                // carReachCount, so these stay off only once the count has moved past this car.
                colInfo.gameObject.GetComponent<VehicleControl>().enabled = false;
                colInfo.gameObject.GetComponent<VehicleGUI>().enabled = false;
                colInfo.gameObject.GetComponent<VehicleDamage>().enabled = false;
                colInfo.gameObject.GetComponent<CarDamage>().enabled = false;
                colInfo.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                StartCoroutine(IncrementDelay(1f));
               
            }
        }
    }
    void OnTriggerExit(Collider colInfo)
    {
        if(colInfo.gameObject.tag == "car")
        {
            canPark = false;
        }
        // The prompt is cleared when any collider leaves, not only a car.
        parkingText.text = string.Empty;
    }
    IEnumerator IncrementDelay(float time)
    {
        parkingText.text = string.Empty;
        yield return new WaitForSeconds(time);
        // Incrementing makes CarGamePlay.Update activate the next car, destination and icon on its
        // next frame.
        carPlayScript.carReachCount++;
        
        if (carPlayScript.carReachCount != maxParkingPoints)
        {
            isCarparked = false;
        }

        isCarparked = false;

        popUp.GetComponent<Animation>().Play("popUP");
        // Each park adds 50. For example, Cash 100 becomes 150; a missing key reads as 0.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 50);

       
        // For example, with maxParkingPoints 3, the third park brings the count to 3.
        // GameSetup.Update then shows the success dialog.
        if (carPlayScript.carReachCount == maxParkingPoints)
        {

            GameObject.Find("MainCamera").GetComponent<GameSetup>().isLevelFinish = true;
        }
    }
}
