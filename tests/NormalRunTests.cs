/*
 * Checks the normal run through the stub input. Each test gets a fresh scene from xUnit's per-test
 * instance, clears the shared FrameLoop.Played record and starts the root. It then fires pointer
 * focus and air-tap or finger touch, push and let go, advances simulated time with FrameLoop.Run,
 * and asserts which objects are active and what was played.
 */
using System;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using VallezaFramework;
using Xunit;

public class NormalRunTests : IDisposable
{
    private readonly ListenerFrameComponent frame = Scene.Build();

    public NormalRunTests()
    {
        // Played is cleared before Start, so plays left over from earlier tests are dropped while
        // anything Start plays is kept.
        FrameLoop.Played.Clear();
        frame.Start();
    }

    public void Dispose() => frame.gameObject.SetActive(false);

    private GameObject Obj(string name) => frame.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    /// <summary>
    /// This reads activeSelf, so a child counts as shown even when one of its parents is inactive.
    /// </summary>
    private bool Shown(string name) => Obj(name).activeSelf;
    private Interactable Pointer(string button) => Obj(button).GetComponent<Interactable>();
    private PressableButtonHoloLens2 Finger(string button) => Obj(button).GetComponent<PressableButtonHoloLens2>();

    private void Click(string button)
    {
        Pointer(button).FocusOn();
        Pointer(button).AirTapPress();
        Pointer(button).AirTapRelease();
    }

    private void Push(string button)
    {
        Finger(button).Touch();
        Finger(button).Push();
        Finger(button).LetGo();
    }

    [Fact]
    public void OpenShowsModelAAndBlinksTheGasButton()
    {
        Assert.True(Shown("TypeOfModelA") && Shown("EnterGas"));
        Assert.False(Shown("TypeOfModelB") || Shown("TypeOfModelBTarget") || Shown("EnterWater"));
        // After 0.26 s the Click look must have flipped and NoSelect must hold Click's earlier
        // state; for example, if Click starts shown, it ends hidden and NoSelect ends shown.
        var click = Shown("EnterGasClick");
        FrameLoop.Run(0.26f);
        Assert.NotEqual(click, Shown("EnterGasClick"));
        Assert.Equal(click, Shown("EnterGasNoSelect"));
    }

    [Fact]
    public void HoverShowsTheSelectedLookAndStopsTheBlink()
    {
        Pointer("EnterGas").FocusOn();
        FrameLoop.Run(0.3f);
        Assert.True(Shown("EnterGasSelect"));
        Assert.False(Shown("EnterGasClick"));
        Pointer("EnterGas").FocusOff();
        Assert.False(Shown("EnterGasSelect"));
        FrameLoop.Run(0.26f);
        Assert.True(Shown("EnterGasClick"));
    }

    [Fact]
    public void GasStepRunsItsEffectsThenOffersWater()
    {
        Click("EnterGas");
        Assert.Equal(new[] { "ButtonPressAudio", "ButtonUnpressAudio" }, FrameLoop.Played);
        // Times add up from the click: tx2 appears between 0.2 and 0.26 s, tx3 to tx5 by 3.26 s,
        // tx6 by 17.06 s, and EnterWater only between 17.06 and 17.26 s.
        FrameLoop.Run(0.2f);
        Assert.False(Shown("tx2"));
        FrameLoop.Run(0.06f);
        Assert.True(Shown("tx2") && FrameLoop.Played.Contains("tx2_1"));
        Assert.False(Shown("EnterGas") || Shown("tx3"));
        FrameLoop.Run(3);
        Assert.True(Shown("tx3") && Shown("tx4") && Shown("tx5"));
        Assert.False(Shown("LHC_chjA") || Shown("tx6"));
        FrameLoop.Run(13.8f);
        Assert.True(Shown("tx6"));
        Assert.False(Shown("EnterWater"));
        FrameLoop.Run(0.2f);
        Assert.True(Shown("EnterWater"));
    }

    [Fact]
    public void WaterStepByFingerPlaysTheAnimators()
    {
        Click("EnterGas");
        // 17.5 s passes the 17.26 s point at which EnterWater becomes shown, so the push below
        // reaches a visible button.
        FrameLoop.Run(17.5f);
        FrameLoop.Played.Clear();
        Push("EnterWater");
        FrameLoop.Run(0.3f);
        Assert.True(Shown("tx1"));
        Assert.False(Shown("EnterWater"));
        // The record must match in this exact order: both button sounds first, then the four tx1
        // animator entries.
        Assert.Equal(new[] { "ButtonPressAudio", "ButtonUnpressAudio", "tx1_1:1", "tx1_2:1 2", "tx1_3:1 1", "tx1_4:1 2" }, FrameLoop.Played);
    }

    [Fact]
    public void ReturnMidGasStepOpensTheDeviceMenuAndCancelsTheGasTasks()
    {
        Click("EnterGas");
        // Return comes 1.5 s into the gas step. Running a further 20 s without tx5 or tx6
        // appearing shows that the gas step's pending timers were stopped, not merely hidden.
        FrameLoop.Run(1.5f);
        Click("Return");
        FrameLoop.Run(0.3f);
        Assert.False(Shown("NormalRun") || Shown("TypeOfModelA") || Shown("tx2") || Shown("tx4"));
        Assert.True(Shown("DeviceRun") && Shown("TypeOfModelB") && Shown("TypeOfModelBTarget"));
        FrameLoop.Run(20);
        Assert.False(Shown("tx5") || Shown("tx6"));
        Assert.True(Shown("LHC_chjA"));
    }

    [Theory]
    [InlineData("Return")]
    [InlineData("EnterGas")]
    [InlineData("EnterWater")]
    public void ReleaseCountsOnlyWithFocusOrFingerTouch(string button)
    {
        Pointer(button).FocusOn();
        Pointer(button).AirTapPress();
        // Focus leaves between press and release, so the release must be ignored: only the press
        // sound plays and no step starts. A finger push on the same button afterwards must still
        // play the release sound.
        Pointer(button).FocusOff();
        Pointer(button).AirTapRelease();
        FrameLoop.Run(0.5f);
        Assert.Equal(new[] { "ButtonPressAudio" }, FrameLoop.Played);
        Assert.True(Shown("NormalRun"));
        Assert.False(Shown("tx1") || Shown("tx2"));
        Push(button);
        FrameLoop.Run(0.3f);
        Assert.Contains("ButtonUnpressAudio", FrameLoop.Played);
    }

    [Fact]
    public void ShowingNormalRunAgainAttachesEachHandlerOnce()
    {
        Click("Return");
        FrameLoop.Run(0.3f);
        // Shows NormalRun a second time after Return. One air-tap press and one finger push must
        // then yield exactly one press sound each, proving the handlers were not attached twice.
        frame.normalRun.ShowView(typeof(NormalRun));
        FrameLoop.Played.Clear();
        Pointer("Return").AirTapPress();
        Finger("EnterGas").Push();
        Assert.Equal(new[] { "ButtonPressAudio", "ButtonPressAudio" }, FrameLoop.Played);
    }
}
