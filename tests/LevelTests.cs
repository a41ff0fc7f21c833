/*
 * Checks the level's behaviour through its public fields, the console log and PlayerPrefs. Each
 * test gets a new instance, whose constructor resets shared state, sends console output to a
 * buffer and opens the level with one frame. Play presses play and runs two seconds. Said counts
 * logged lines that start with a given prefix, which is how sounds, animations and ad requests are
 * checked. Frames default to 0.125 s, eight to a second, and the run lengths below are counted in
 * those frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the level does, laid out by the example's Level, then the rules it
/// rests on.
/// </summary>
public class LevelTests {

    Level level;
    GameSetup setup;
    StringWriter console = new StringWriter();

    public LevelTests()
    {
        // PlayerPrefs and isParked are static and outlive each test, so without this a Cash or
        // LevelOpen value would leak into the next test.
        PlayerPrefs.DeleteAll();
        VehicleControl.isParked = false;
        excavatorselectionscript.truckColor = 2;
        // The output is redirected before Open, so the ad request made in the opening frame is
        // counted.
        Console.SetOut(console);
        Open();
    }

    void Open()
    {
        level = new Level();
        setup = level.setup;
        // This frame runs every Start and then one Update, which leaves the paused state the first
        // test checks.
        Engine.Frame();
    }

    void Play()
    {
        setup.btn_Play();
        // Sixteen frames; afterwards the tests read the timer as 58 of 60.
        Engine.Run(2);
    }

    int Said(string line)
    {
        // Matching is by prefix per line: "Ad GamePlay asked for" does not count "Ad GamePlay1
        // asked for", since the twelfth character differs. The count covers everything logged
        // since the constructor.
        return console.ToString().Split('\n').Count(l => l.StartsWith(line));
    }

    [Fact]
    public void LevelOpensPausedBehindTheMissionDialogue()
    {
        Assert.True(GameSetup.pauseActive);
        Assert.True(setup.missionStatementDialogue.activeSelf);
        Assert.False(setup.pauseButton.activeSelf || setup.timeBar.activeSelf);
        Assert.Equal(1, Said("Ad GamePlay1 asked for"));
        Assert.Equal("complete fail button", setup.levelComplete.name + " " + setup.levelFail.name + " " + setup.buttonSound.name);
        Assert.Same(setup.truckTextures[1], setup.truckMaterial.mainTexture);

        // Reopening with no colour chosen leaves the material without a texture.
        excavatorselectionscript.truckColor = 0;
        Open();
        Assert.Null(setup.truckMaterial.mainTexture);
    }

    [Fact]
    public void PlayShowsTheLevelDialogueAndTheGameplayControls()
    {
        // Three seconds spent behind the mission dialogue do not count: the timer still reads 60
        // right after play.
        Engine.Run(3);
        setup.btn_Play();
        Assert.Equal(1, Said("Sound button"));
        Assert.Equal(60, setup.timePassed);
        Assert.False(setup.missionStatementDialogue.activeSelf);
        // The level dialogue shows one frame after play and is gone within two more seconds.
        Engine.Frame();
        Assert.True(setup.levelDialogue.activeSelf);
        Assert.True(setup.GamePlayBtn.All(b => b.activeSelf) && setup.carControls.activeSelf && setup.switchControlBn.activeSelf && setup.timeBar.activeSelf);
        Engine.Run(2);
        Assert.False(setup.levelDialogue.activeSelf);
    }

    [Fact]
    public void HudShowsTimeCashAndLevel()
    {
        PlayerPrefs.SetInt("Cash", 120);
        Play();
        Assert.Equal("058/060", setup.timeText.text);
        Assert.Equal("$ 120", setup.cashText.text);
        Assert.Equal("LEVEL 1", setup.levelText.text);
    }

    [Fact]
    public void PauseStopsTheTimerUntilResume()
    {
        // Play leaves 58; a paused second keeps it there, and a resumed second takes it to 57.
        Play();
        setup.btn_Pause();
        Engine.Run(1);
        Assert.Equal(58, setup.timePassed);
        Assert.True(setup.pauseDialogue.activeSelf && GameSetup.pauseActive);
        Assert.Equal(1, Said("Ad Pause asked for"));

        setup.btn_Resume();
        Engine.Run(1);
        Assert.Equal(57, setup.timePassed);
        Assert.False(setup.pauseDialogue.activeSelf);

        // The key counts as pressed only during this frame's Updates; Escape pauses again, with
        // the time scale at 0.
        Engine.Frame(0.125f, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(setup.pauseDialogue.activeSelf);
    }

    [Fact]
    public void TimeUpFailsTheLevelOnce()
    {
        Play();
        // With 58 left, 465 frames bring the count to its end and one more second runs past it;
        // the fail sound and the ad still come only once.
        Engine.Run(58.125f);
        Engine.Run(1);
        Assert.True(setup.timeUpDialogue.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Said("Sound fail"));
        Assert.Equal(1, Said("Ad GamePlay asked for"));
    }

    [Fact]
    public void CrashWinsOverGameOverAndSuccessInTheSameFrame()
    {
        Play();
        // When all three outcomes are raised in one frame, only the crash dialogue shows and no
        // success sound plays.
        setup.isCrashed = setup.gameOver = setup.isLevelFinish = true;
        Engine.Frame();
        Assert.True(setup.crashDialogue.activeSelf);
        Assert.False(setup.gameOverDialogue.activeSelf || setup.successDialogue.activeSelf);
        Assert.Equal(0, Said("Sound complete"));
    }

    [Fact]
    public void GameOverWinsOverTimeUp()
    {
        Play();
        // 57.875 s after the 58 left, the next frame is the one where time would run out, so game
        // over and time up fall in the same frame.
        Engine.Run(57.875f);
        setup.gameOver = true;
        Engine.Frame();
        Assert.True(setup.gameOverDialogue.activeSelf);
        Assert.False(setup.timeUpDialogue.activeSelf);
    }

    [Fact]
    public void SuccessRaisesLevelOpenButNeverLowersIt()
    {
        Play();
        setup.isLevelFinish = true;
        Engine.Frame();
        Assert.True(setup.successDialogue.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Said("Sound complete"));
        Assert.Equal(1, Said("Ad GamePlay asked for"));
        // From 0 the stored level becomes 2; a stored 5 stays after a second finish.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOpen"));

        PlayerPrefs.SetInt("LevelOpen", 5);
        Open();
        Play();
        setup.isLevelFinish = true;
        Engine.Frame();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelOpen"));
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        // Each button loads its scene at once, and loading clears the scene list, so Find no
        // longer sees the camera.
        setup.btn_restart();
        Assert.Equal(2, Application.loadedLevel);
        setup.btn_next();
        Assert.Equal(3, Application.loadedLevel);
        setup.btn_main();
        Assert.Equal(0, Application.loadedLevel);
        Assert.Null(GameObject.Find("MainCamera"));
    }

    [Fact]
    public void AdSettingsReachTheSdk()
    {
        // The failure path hands the SDK null, which is logged as "null".
        setup.NetworkCallSuccess("settings");
        setup.NetworkCallFailure("offline");
        Assert.Equal(1, Said("Ads init with settings"));
        Assert.Equal(1, Said("Ads init with null"));
    }

    [Fact]
    public void OnlyTheActiveCarIsDrivable()
    {
        Play();
        GameObject car = level.cars[0];
        // After play only the first car is drivable: its behaviours and gravity are on, it is
        // unfrozen and bound to both joysticks, while the second car stays off.
        Assert.True(car.GetComponent<VehicleControl>().enabled && car.GetComponent<VehicleGUI>().enabled && car.GetComponent<CarDamage>().enabled);
        Assert.True(car.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
        EasyJoystick left = level.carPlay.joyStickLeft.GetComponent<EasyJoystick>();
        Assert.True(left.XAxisTransform == car.transform && left.YAxisTransform == car.transform);
        Assert.Same(car.transform, level.carPlay.joyStickRight.GetComponent<EasyJoystick>().YAxisTransform);
        Assert.False(level.cars[1].GetComponent<VehicleControl>().enabled || level.cars[1].GetComponent<Rigidbody>().useGravity);
        Assert.Equal(new[] { true, false, false }, level.carPlay.destination.Select(d => d.activeSelf));
        Assert.Equal(new[] { true, false, false }, level.carPlay.carIcons.Select(d => d.activeSelf));
    }

    [Fact]
    public void CarFliesAndLandsAfterTheWingsClip()
    {
        Play();
        Rigidbody body = level.cars[0].GetComponent<Rigidbody>();
        // The first switch opens the wings forward from 0, makes the body kinematic, shows the
        // joysticks and sets the gear to 2; one second later the car has risen to y 0.5.
        level.carPlay.SwitchControl();
        Assert.Equal(1, Said("Animation CarWings plays at speed 1 from 0"));
        Assert.True(body.isKinematic && setup.joySticks.activeSelf);
        Assert.Equal(2, level.carPlay.gearSlider.value);
        Engine.Run(1);
        Assert.Equal(0.5f, level.cars[0].transform.position.y);
        // A switch made before the 1.5 s wing clip has ended does not land the car.
        level.carPlay.SwitchControl();
        Assert.True(CarGamePlay.isCarFly);

        // Once the clip length has passed, the body is no longer kinematic, and the next switch
        // lands: the wings play backward from 1.5 s and the car controls replace the joysticks.
        Engine.Run(0.5f);
        Assert.False(body.isKinematic);
        level.carPlay.SwitchControl();
        Assert.Equal(1, Said("Animation CarWings plays at speed -1 from 1.5"));
        Assert.True(setup.carControls.activeSelf);
        Assert.False(setup.joySticks.activeSelf);
    }

    [Fact]
    public void CarResetReturnsTheActiveCarToItsStart()
    {
        Play();
        Transform car = level.cars[0].transform;
        car.position = new Vector3(5, 1, 5);
        car.eulerAngles = new Vector3(0, 45, 0);
        level.carPlay.gearSlider.value = 4;
        // Reset puts the active car back at its start (0,0,0) with yaw 0, and the gear back at 2.
        level.carPlay.CarReset();
        Assert.Equal(new Vector3(0, 0, 0), car.position);
        Assert.Equal(0, car.eulerAngles.y, 3);
        Assert.Equal(2, level.carPlay.gearSlider.value);
    }

    [Fact]
    public void ParkingEachCarPaysAndTheLastFinishesTheLevel()
    {
        Play();
        level.StayInSpot(0, 0.125f);
        // One stay while the car is not parked only shows the prompt.
        Assert.Equal("Park your car here !", level.spots[0].parkingText.text);
        VehicleControl.isParked = true;
        GameObject car = level.cars[0];
        // A stay after parking freezes the car at once and turns off its four behaviours; the
        // count, the popUP clip and the 50 cash follow within a second.
        level.spots[0].gameObject.SendMessage("OnTriggerStay", car.GetComponent<Collider>());
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(car.GetComponent<VehicleControl>().enabled || car.GetComponent<VehicleGUI>().enabled || car.GetComponent<VehicleDamage>().enabled || car.GetComponent<CarDamage>().enabled);
        Engine.Run(1);
        Assert.Equal(1, level.carPlay.carReachCount);
        Assert.Equal(1, Said("Animation popUP"));
        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
        Assert.False(setup.isLevelFinish);

        // Parking the other two cars adds 50 each, to 150, and the third finishes the level.
        for (int i = 1; i < 3; i++)
        {
            VehicleControl.isParked = true;
            level.StayInSpot(i, 0.125f);
            Engine.Run(1.125f);
        }
        Assert.Equal(150, PlayerPrefs.GetInt("Cash"));
        Assert.True(setup.successDialogue.activeSelf);
    }

    [Fact]
    public void ParkIsCountedByOneSpotOnly()
    {
        Play();
        VehicleControl.isParked = true;
        Collider car = level.cars[0].GetComponent<Collider>();
        // The same car reported by two spots counts once and pays once.
        level.spots[0].gameObject.SendMessage("OnTriggerStay", car);
        level.spots[1].gameObject.SendMessage("OnTriggerStay", car);
        Engine.Run(1.5f);
        Assert.Equal(1, level.carPlay.carReachCount);
        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void AnythingLeavingTheSpotClearsItsText()
    {
        Play();
        level.StayInSpot(0, 0.125f);
        // Any collider leaving, even the truck's, clears the text and lets the spot accept a park
        // again.
        level.spots[0].gameObject.SendMessage("OnTriggerExit", level.truck.GetComponent<Collider>());
        Assert.Equal("", level.spots[0].parkingText.text);
        Assert.True(level.spots[0].canPark);
    }

    [Fact]
    public void TruckSnapsIntoItsSpotAndFinishesTheLevel()
    {
        Play();
        // Entering snaps the truck and trailer to the spot's two points and freezes both; success
        // has not shown after 15 frames but has by 17.
        level.truckSpot.gameObject.SendMessage("OnTriggerEnter", level.truck.GetComponent<Collider>());
        Assert.Equal(level.truckSpot.parkingPoint.transform.position, level.truck.transform.position);
        Assert.Equal(level.truckSpot.parkingPoint.transform.rotation, level.truck.transform.rotation);
        Assert.Equal(level.truckSpot.backParkingPoint.transform.position, level.trailer.transform.position);
        Assert.True(level.truck.GetComponent<Rigidbody>().isKinematic && level.trailer.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(1.875f);
        Assert.False(setup.successDialogue.activeSelf);
        Engine.Frame();
        Engine.Frame();
        Assert.True(setup.successDialogue.activeSelf);
    }

    [Fact]
    public void ArrowFacesItsTarget()
    {
        // With the arrow at (30,0,30) and its target at (0,0,30), the direction is -x:
        // atan2(-30,0) is -90 degrees, reported as 270.
        setup.arrow.transform.position = new Vector3(30, 0, 30);
        Engine.Frame();
        Assert.Equal(270, setup.arrow.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void MarkerSpinsAndABulletSpinsAt500()
    {
        // The opening frame plus three more make 0.5 s, which at 90 degrees a second is 45.
        Engine.Run(0.375f);
        Assert.Equal(45, level.marker.transform.eulerAngles.y, 3);

        ObjectRotation bullet = new GameObject("Bullet").AddComponent<ObjectRotation>();
        bullet.speed = 10;
        bullet.x = true;
        // One frame turning 62.5 degrees is 500 a second for an object named Bullet, not the speed
        // of 10 set above.
        Engine.Frame();
        Assert.Equal(62.5f, bullet.transform.eulerAngles.x, 3);

        // Turned objects spinning about one axis are back in their pose after a whole turn.
        level.marker.transform.eulerAngles = new Vector3(30, 0, 0);
        ObjectRotation wheel = new GameObject("wheel").AddComponent<ObjectRotation>();
        wheel.transform.eulerAngles = new Vector3(0, 90, 0);
        wheel.speed = 90;
        wheel.z = true;
        // Thirty-two frames at 90 a second make 360 degrees, a full turn about each object's own
        // axis, so the set x of 30 and y of 90 read back.
        Engine.Run(4);
        Assert.Equal(30, level.marker.transform.eulerAngles.x, 3);
        Assert.Equal(90, wheel.transform.eulerAngles.y, 3);
    }
}
