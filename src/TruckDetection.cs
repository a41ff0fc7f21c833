/*
 * Waits for an object tagged "truck". It snaps that object and the separate backTruck onto two
 * anchor transforms and makes both kinematic. Two seconds later it sets isLevelFinish on the
 * MainCamera's GameSetup.
 */
using UnityEngine;
using System.Collections;

public class TruckDetection : MonoBehaviour {

    public GameObject parkingPoint;
    public GameObject backParkingPoint;
    public GameObject backTruck;
    AudioSource audioSource;
    public AudioClip truckParkedAudio;
    // Use this for initialization
    void Start () {
        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();

        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider colInfo)
    {
        if(colInfo.gameObject.tag=="truck")
        {
            // The coroutine only starts counting here, while the snapping below happens in this
            // same call.
            StartCoroutine(FinishDelay(2f));
            colInfo.gameObject.transform.position = parkingPoint.transform.position;
            colInfo.gameObject.transform.rotation = parkingPoint.transform.rotation;

            backTruck.transform.rotation = backParkingPoint.transform.rotation;
            backTruck.transform.position = backParkingPoint.transform.position;

            // Kinematic bodies stop physics from moving the snapped truck and trailer off their
            // anchors.
            colInfo.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            backTruck.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    IEnumerator FinishDelay(float time)
    {
        // Scaled time is used, so pausing lengthens this delay.
        yield return new WaitForSeconds(time);
        GameObject.Find("MainCamera").GetComponent<GameSetup>().isLevelFinish = true;
    }
}
