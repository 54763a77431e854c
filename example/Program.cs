/*
 * Runs a scripted walkthrough of one trainee against the built scene. It starts the root, then
 * drives pointer focus, air-tap and finger events on the buttons, and advances simulated time with
 * FrameLoop.Run between steps. After each step, Print reports the active objects and the recorded
 * plays, then clears that record so each report shows only what happened since the previous one.
 */
using System;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;

// Plays the engine's part: loads the scene, starts it, and runs one trainee's walkthrough.
var frame = Scene.Build();
frame.Start();
Print("Open the normal run");
FrameLoop.Run(0.25f);
Print("0.25 s later (gas blink)");

var returnButton = Button<Interactable>("Return");
returnButton.FocusOn();
Print("Pointer on Return");
returnButton.FocusOff();
Print("Pointer off Return");

var gas = Button<Interactable>("EnterGas");
gas.FocusOn();
Print("Pointer on EnterGas");
gas.AirTapPress();
gas.FocusOff();
gas.AirTapRelease();
FrameLoop.Run(0.5f);
Print("EnterGas pressed, pointer slid off, released");

gas.FocusOn();
gas.AirTapPress();
gas.AirTapRelease();
FrameLoop.Run(0.3f);
Print("EnterGas clicked, 0.3 s later");
// Counted from the click, the reports fall at 0.8, 1.3, 3.3, 6.3 and 17.3 s, which spans the whole
// gas step.
foreach (var seconds in new[] { 0.5f, 0.5f, 2f, 3f, 11f })
{
    FrameLoop.Run(seconds);
    Print($"{seconds} s later");
}

var water = Button<PressableButtonHoloLens2>("EnterWater");
water.Touch();
water.Push();
water.LetGo();
FrameLoop.Run(0.3f);
Print("EnterWater pushed by finger, 0.3 s later");

returnButton.FocusOn();
returnButton.AirTapPress();
returnButton.AirTapRelease();
FrameLoop.Run(0.3f);
Print("Return clicked, 0.3 s later");

T Button<T>(string name) where T : Component => frame.GetComponentsInChildren<T>(true).First(b => b.name == name);

void Print(string step)
{
    // Passing false lists only objects that are active in the hierarchy, so children of hidden
    // parents drop out; Skip(1) drops the root's own Transform, which Unity returns first.
    var visible = frame.GetComponentsInChildren<Transform>(false).Skip(1).Select(t => t.name);
    Console.WriteLine($"{step} (t = {Time.time:0.00} s)\n  visible: {string.Join(", ", visible)}\n  played: {string.Join(", ", FrameLoop.Played)}");
    FrameLoop.Played.Clear();
}
