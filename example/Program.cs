// The example: plays the level from commands on standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;

// Makes Number read "0.5" with a dot, and makes the show line print its floats with a dot,
// whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level level = new Level();
// This first step runs every Awake and Start, which get the rigidbody, the managers and the
// cameras, before any command is read.
Engine.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    Console.WriteLine("> " + line);
    switch (words[0])
    {
        case "move":
            // An axis stays held until the next move command. For example, "move 1 0" walks right
            // on every following frame.
            Input.SetAxis("Horizontal", Number(words[1]));
            Input.SetAxis("Vertical", Number(words[2]));
            break;
        case "jump":
        case "dash":
            // A press lasts a single frame, because Input.EndFrame clears it at the end of Step.
            // This step is the frame that sees it.
            Input.PressButton(words[0] == "jump" ? "Jump" : "Dash");
            Engine.Step();
            break;
        case "wait":
            // Waiting runs whole frames of 1/60 second. For example, "wait 0.5" runs round(0.5 *
            // 60) = 30 steps.
            Engine.Play(Number(words[1]));
            break;
        case "volume":
            // As the slider's UI event does when its value changes.
            level.slider.value = Number(words[1]);
            // Setting value alone raises no event, so the handler is called here.
            level.audioParamater.HandleChangeValue();
            break;
        case "show":
            // A spirit is counted as banked when its GameObject is inactive.
            Console.WriteLine(
                $"player {level.player.transform.position} keys {level.inventory.Keys.Count} spirits banked {level.spirits.Count(s => !s.gameObject.activeSelf)}"
                + $" door {(level.wall.activeSelf ? "shut" : "open")} sign {(level.sign.showSign.activeSelf ? "open" : "closed")}"
                + $" victory {(level.victoryCanvas.activeSelf ? "shown" : "hidden")} camera {level.cameraManager.currentCamera.name} size {level.cameraManager.cameraCineMachine.m_Lens.OrthographicSize}"
                + $" music volume {level.audio.musicSource_LODH_8Bit.volume} pitch {level.audio.musicSource_LODH_8Bit.pitch} blocks {level.blocReference.distance.x:0.##}");
            break;
        default:
            Console.WriteLine("Unknown command, skipped: " + line);
            break;
    }
}

static float Number(string text) => float.Parse(text);
