/*
 * Builds in code the objects of the level scene and wires them to one another, so the level's
 * scripts can run through Engine frames. The constructor loads scene 2 first, then fills
 * GameSetup's object and text fields by reflection. It links CarGamePlay, three cars and three
 * parking spots through shared arrays, and adds the truck, trailer, truck spot, arrow and marker.
 * No Start runs until the first Engine.Frame. StayInSpot replays a car resting in its spot, one
 * trigger message per frame.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out one level in code as its scene would hold it: scene 2, so it reads "LEVEL 1".
/// </summary>
public class Level {

    public GameSetup setup;
    public CarGamePlay carPlay;
    public GameObject[] cars = new GameObject[3];
    public CarDetection[] spots = new CarDetection[3];
    public GameObject truck;
    public GameObject trailer;
    public TruckDetection truckSpot;
    public ObjectRotation marker;

    public Level()
    {
        // Loading must come before any object is made: it clears GameObject.scene and
        // Engine.routines, so anything built earlier would drop out of the frame loop and
        // GameObject.Find.
        Application.LoadLevel(2);
        GameObject camera = new GameObject("MainCamera");
        setup = camera.AddComponent<GameSetup>();
        camera.AddComponent<AudioSource>();
        // Every dialogue, button and text of the level gets an object; all start hidden.
        foreach (FieldInfo field in typeof(GameSetup).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                GameObject shown = new GameObject(field.Name);
                shown.SetActive(false);
                field.SetValue(setup, shown);
            }
            else if (field.FieldType == typeof(TextMesh))
            {
                field.SetValue(setup, new GameObject(field.Name).AddComponent<TextMesh>());
            }
        }
        // This has to follow the loop, which is what creates these three objects; before it the
        // array would hold nulls.
        setup.GamePlayBtn = new[] { setup.pauseButton, setup.lightButton, setup.cameraSwitchBtn };
        setup.maxTime = 60;
        // With truckColor 2 the tests expect the second texture on truckMaterial, and with 0 none.
        setup.truckTextures = new[] { new Texture { name = "red" }, new Texture { name = "blue" } };
        setup.truckMaterial = new Material();

        carPlay = new GameObject("CarGamePlay").AddComponent<CarGamePlay>();
        setup.carPlayScript = carPlay;
        // setup and carPlay hold the same array object, which the loop below fills, so both see
        // the cars without being set again.
        setup.cars = cars;
        carPlay.car = cars;
        carPlay.destination = new GameObject[3];
        carPlay.carIcons = new GameObject[3];
        carPlay.carControls = setup.carControls;
        carPlay.joysticks = setup.joySticks;
        carPlay.flyBtn = setup.switchControlBn;
        carPlay.joyStickLeft = new GameObject("joyStickLeft");
        carPlay.joyStickLeft.AddComponent<EasyJoystick>();
        carPlay.joyStickRight = new GameObject("joyStickRight");
        carPlay.joyStickRight.AddComponent<EasyJoystick>();
        carPlay.gearSlider = new GameObject("gear").AddComponent<Slider>();
        GameObject popUp = new GameObject("popUp");
        popUp.AddComponent<Animation>().AddClip("popUP", 1);

        for (int i = 0; i < 3; i++)
        {
            cars[i] = new GameObject("car" + (i + 1));
            cars[i].tag = "car";
            // Cars stand 4 units apart on x, at (0,0,0), (4,0,0) and (8,0,0); each one's spot is
            // 30 units ahead at the same x.
            cars[i].transform.position = new Vector3(4 * i, 0, 0);
            cars[i].AddComponent<Collider>();
            // Every car starts frozen; the tests expect the active car's constraints to be None
            // once play starts.
            cars[i].AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            cars[i].AddComponent<VehicleControl>();
            cars[i].AddComponent<VehicleGUI>();
            cars[i].AddComponent<VehicleDamage>();
            cars[i].AddComponent<CarDamage>();
            GameObject wings = new GameObject("wings");
            wings.transform.parent = cars[i].transform;
            // Parenting does not move the wings with the car; the tests expect flying to play this
            // 1.5 s clip forward from 0 and landing to play it at speed -1 from 1.5.
            wings.AddComponent<Animation>().AddClip("CarWings", 1.5f);

            carPlay.destination[i] = new GameObject("destination" + (i + 1));
            carPlay.destination[i].transform.position = new Vector3(4 * i, 0, 30);
            spots[i] = carPlay.destination[i].AddComponent<CarDetection>();
            spots[i].carPlayScript = carPlay;
            spots[i].maxParkingPoints = 3;
            spots[i].popUp = popUp;
            spots[i].parkingText = new GameObject("parkingText" + (i + 1)).AddComponent<TextMesh>();
            carPlay.carIcons[i] = new GameObject("carIcon" + (i + 1));
        }

        truck = new GameObject("truck");
        truck.tag = "truck";
        truck.AddComponent<Collider>();
        truck.AddComponent<Rigidbody>();
        setup.transport = truck;
        trailer = new GameObject("trailer");
        trailer.AddComponent<Rigidbody>();
        truckSpot = new GameObject("truckSpot").AddComponent<TruckDetection>();
        truckSpot.parkingPoint = new GameObject("parkingPoint");
        // Turned 90 degrees about y, the spot faces +x, so the back point at x 14 sits 6 units
        // behind the front point at x 20.
        truckSpot.parkingPoint.transform.position = new Vector3(20, 0, 30);
        truckSpot.parkingPoint.transform.eulerAngles = new Vector3(0, 90, 0);
        truckSpot.backParkingPoint = new GameObject("backParkingPoint");
        truckSpot.backParkingPoint.transform.position = new Vector3(14, 0, 30);
        truckSpot.backParkingPoint.transform.eulerAngles = new Vector3(0, 90, 0);
        truckSpot.backTruck = trailer;

        // The loop above left the arrow inactive, and inactive objects get no Start or Update, so
        // it is turned on here.
        setup.arrow.SetActive(true);
        setup.arrow.transform.position = new Vector3(0, 5, 0);
        setup.arrow.AddComponent<LookAtTarget>().target = carPlay.destination[0].transform;
        marker = new GameObject("marker").AddComponent<ObjectRotation>();
        // At 90 degrees a second about y, the tests read 45 after four frames of 0.125 s.
        marker.speed = 90;
        marker.y = true;
    }

    /// <summary>
    /// Frames for the given seconds while car i stays inside its spot's trigger.
    /// </summary>
    public void StayInSpot(int i, float seconds)
    {
        // Each pass sends the stay message before its frame, so 1 second gives eight messages and
        // eight frames, 0.125 gives one, and 0 gives none.
        for (float passed = 0; passed < seconds; passed += 0.125f)
        {
            spots[i].gameObject.SendMessage("OnTriggerStay", cars[i].GetComponent<Collider>());
            Engine.Frame();
        }
    }
}
