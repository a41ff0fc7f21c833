using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: lays out the level and plays it as a player would, printing what the player sees;
/// with the argument "truck" the truck is parked instead of the cars.
/// </summary>
public static class Program {

    static Level level;

    public static void Main(string[] args)
    {
        // The colour the player chose on the truck selection screen.
        excavatorselectionscript.truckColor = 2;
        level = new Level();
        // No ad settings can be fetched here, so the SDK reports the failure.
        level.setup.NetworkCallFailure("offline");
        Engine.Frame();
        Show("Level opens");
        level.setup.btn_Play();
        Engine.Run(2.5f);
        Show("Play");

        if (args.Contains("truck"))
        {
            level.truckSpot.gameObject.SendMessage("OnTriggerEnter", level.truck.GetComponent<Collider>());
            Engine.Run(2.5f);
            Console.WriteLine("Truck at " + level.truck.transform.position + ", trailer at " + level.trailer.transform.position);
            Show("Truck parked");
            return;
        }

        level.carPlay.SwitchControl();
        Engine.Run(2);
        Show("Flying, car at " + level.cars[0].transform.position);
        level.carPlay.SwitchControl();
        Engine.Run(2);
        Show("Landed");

        for (int i = 0; i < 3; i++)
        {
            level.StayInSpot(i, 1);
            Show("Car " + (i + 1) + " in its spot");
            VehicleControl.isParked = true;
            level.StayInSpot(i, 0.125f);
            Engine.Run(1.25f);
            Show("Car " + (i + 1) + " parked");
        }
        level.setup.btn_next();
    }

    static void Show(string step)
    {
        GameSetup setup = level.setup;
        string dialogues = string.Join(", ", typeof(GameSetup).GetFields()
            .Where(f => f.Name.EndsWith("Dialogue") && ((GameObject)f.GetValue(setup)).activeSelf).Select(f => f.Name));
        int reached = level.carPlay.carReachCount;
        Console.WriteLine("== " + step + ": time " + setup.timeText.text + ", " + setup.cashText.text + ", " + setup.levelText.text
            + ", parking text \"" + (reached < 3 ? level.spots[reached].parkingText.text : "") + "\", active car "
            + (reached < 3 ? level.cars[reached].name : "none") + ", dialogues: " + (dialogues == "" ? "none" : dialogues));
    }
}
