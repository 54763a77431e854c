/*
 * Drives a HoloLens menu view with a Return button and two step buttons, gas and water, each built
 * from an MRTK Interactable and a PressableButtonHoloLens2. Init wires the focus, press and
 * release handlers, then starts the scene side through normalRunSceneComponent.OnInit, which calls
 * SetWaterHighLightState and SetGasHighLightState on ListenerFrameComponent's normalRun. A step
 * button blinks while it waits to be used, switches to its selected image on focus, and on release
 * runs its scene step and hides itself. OnViewHide removes the same registrations and ends the
 * scene component.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity adds a BaseWindowGenerateScripts component to the object when this one is added, and keeps
/// it there.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class NormalRun : BaseWindow
{
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;
    private Image _enterGasSelect;
    private Image _enterGasNoSelect;
    private Image _enterGasClick;
    private GameObject _enterGas;
    private Interactable _enterGasInteractable;
    private PressableButtonHoloLens2 _enterGasPressableButtonHoloLens2;
    private Image _enterWaterSelect;
    private Image _enterWaterNoSelect;
    private Image _enterWaterClick;
    private GameObject _enterWater;
    private Interactable _enterWaterInteractable;
    private PressableButtonHoloLens2 _enterWaterPressableButtonHoloLens2;
    private bool feedSelected;
    private bool steamSelected;
    private bool refluxSelected;

    public override void Init()
    {
        // Both step buttons send their press to OnReturnPressed, so all three buttons play the
        // same press sound. The delegates passed here must match those passed to RemoveListener in
        // OnViewHide, or the handlers stay attached.
        MRTKButtonListener.AddListener(_enterGasInteractable, _enterGasPressableButtonHoloLens2,
            EnterGasEnter, EnterGasExit,
            OnReturnPressed, EnterGasRelease);
        MRTKButtonListener.AddListener(_enterWaterInteractable, _enterWaterPressableButtonHoloLens2,
            EnterWaterEnter, EnterWaterExit,
            OnReturnPressed, EnterWaterRelease);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.AddListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnReturnRelease);
        // With the receiver handlers above, the Return button answers both focus and press through
        // the Interactable and direct touch through the pressable button. The casts above expect
        // event 0 to be a focus receiver and event 1 a press receiver, and throw
        // InvalidCastException otherwise.
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);
        // The scene's OnInit calls SetWaterHighLightState(false) and then
        // SetGasHighLightState(true), so the view opens with only the gas button shown and
        // blinking.
        ListenerFrameComponent.Instance.normalRunSceneComponent.OnInit();
    }

    protected override void InitView()
    {
        // Fields bound under one name (Return, EnterGas, EnterWater) take a GameObject and two
        // components from that same named element. The Select, NoSelect and Click images are
        // separate elements.
        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _enterGasSelect, "EnterGasSelect");
        BindUi(ref _enterGasNoSelect, "EnterGasNoSelect");
        BindUi(ref _enterGasClick, "EnterGasClick");
        BindUi(ref _enterGas, "EnterGas");
        BindUi(ref _enterGasInteractable, "EnterGas");
        BindUi(ref _enterGasPressableButtonHoloLens2, "EnterGas");
        BindUi(ref _enterWaterSelect, "EnterWaterSelect");
        BindUi(ref _enterWaterNoSelect, "EnterWaterNoSelect");
        BindUi(ref _enterWaterClick, "EnterWaterClick");
        BindUi(ref _enterWater, "EnterWater");
        BindUi(ref _enterWaterInteractable, "EnterWater");
        BindUi(ref _enterWaterPressableButtonHoloLens2, "EnterWater");
    }

    /// <summary>
    /// Empty because all listeners are attached in Init.
    /// </summary>
    protected override void InitListener()
    {
    }

    #region ReturnButton
    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }
    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }
    /// <summary>
    /// Shared press handler for all three buttons: it only plays the press sound, and each button's
    /// action waits for release.
    /// </summary>
    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnReturnRelease()
    {
        // Acts only if the pointer still has focus or a finger still touches the button, so a
        // release after moving off the button does nothing.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The 245 ms wait lets the unpress sound be heard before this view is hidden and DeviceRun
        // is shown.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(DeviceRun));
    }
    #endregion

    public override void OnViewHide()
    {
        base.OnViewHide();
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOn.RemoveListener(OnReturnEnter);
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver).OnFocusOff.RemoveListener(OnReturnExit);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnPress.RemoveListener(OnReturnPressed);
        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver).OnRelease.RemoveListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);

        // Must pass the same delegates as Init so that each handler is detached.
        MRTKButtonListener.RemoveListener(
            _enterGasInteractable, _enterGasPressableButtonHoloLens2,
            EnterGasEnter, EnterGasExit,
            OnReturnPressed, EnterGasRelease);

        MRTKButtonListener.RemoveListener(
            _enterWaterInteractable, _enterWaterPressableButtonHoloLens2,
            EnterWaterEnter, EnterWaterExit,
            OnReturnPressed, EnterWaterRelease);
        // Restores the scene models and deletes the queued EnterGasStep tasks.
        ListenerFrameComponent.Instance.normalRunSceneComponent.OnEnd();
        StopCoroutine(nameof(SetGasHotHighLightTask));
        StopCoroutine(nameof(SetWaterHotHighLightTask));
    }

    #region UI
    /// <summary>
    /// Resets both step buttons to their idle look: NoSelect and Click shown, Select hidden.
    /// </summary>
    private void NormalUiIdle()
    {
        DisPlayObj(false, _enterGasSelect);
        DisPlayObj(true, _enterGasNoSelect);
        DisPlayObj(true, _enterGasClick);
        DisPlayObj(false, _enterWaterSelect);
        DisPlayObj(true, _enterWaterNoSelect);
        DisPlayObj(true, _enterWaterClick);
    }

    /// <summary>
    /// Handles of the current blink for each button. Each SetXHotHighLightTask stops the handle
    /// held here when it starts, so at most one blink per button runs.
    /// </summary>
    private Coroutine waterHotCoroutine;
    private Coroutine gasHotCoroutine;

    private void ExitUiIdle()
    {
        StopCoroutine(waterHotCoroutine);
        StopCoroutine(gasHotCoroutine);
    }


    #region GasButton
    private void EnterGasEnter()
    {
        // Focus stops the blink through SetGasHotHighLightTask(false) and shows the selected image
        // in place of the Click and NoSelect images.
        DisPlayObj(false, _enterGasClick);
        DisPlayObj(true, _enterGasSelect);
        DisPlayObj(false, _enterGasNoSelect);
        gasHotCoroutine = StartCoroutine(SetGasHotHighLightTask(false));
    }
    private void EnterGasExit()
    {
        DisPlayObj(false, _enterGasSelect);
        DisPlayObj(true, _enterGasNoSelect);
        // Losing focus restarts the blink, which replaces any gas blink already running.
        gasHotCoroutine = StartCoroutine(SetGasHotHighLightTask(true));
    }
    private async void EnterGasRelease()
    {
        // Same focus-or-touch check as OnReturnRelease.
        if (!_enterGasInteractable.HasFocus && !_enterGasPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Starts the scene's gas sequence, then hides the button and its selected image so the
        // step is not offered again.
        ListenerFrameComponent.Instance.normalRunSceneComponent.EnterGasStep();
        DisPlayObj(false, _enterGasPressableButtonHoloLens2.gameObject);
        DisPlayObj(false, _enterGasSelect);
    }
    #endregion

    #region WaterButton
    private void EnterWaterEnter()
    {
        DisPlayObj(false, _enterWaterClick);
        DisPlayObj(true, _enterWaterSelect);
        DisPlayObj(false, _enterWaterNoSelect);
        waterHotCoroutine = StartCoroutine(SetWaterHotHighLightTask(false));
    }
    private void EnterWaterExit()
    {
        DisPlayObj(false, _enterWaterSelect);
        DisPlayObj(true, _enterWaterNoSelect);
        waterHotCoroutine = StartCoroutine(SetWaterHotHighLightTask(true));
    }
    private async void EnterWaterRelease()
    {
        if (!_enterWaterInteractable.HasFocus && !_enterWaterPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Starts the water animations in the scene, then hides the water button.
        ListenerFrameComponent.Instance.normalRunSceneComponent.EnterWaterStep();
        DisPlayObj(false, _enterWaterPressableButtonHoloLens2.gameObject);
        DisPlayObj(false, _enterWaterSelect.gameObject);
    }
    #endregion

    /// <summary>
    /// Starts both buttons blinking.
    /// </summary>
    private void StartHotHighLights()
    {
        waterHotCoroutine = StartCoroutine(SetWaterHotHighLightTask(true));
        gasHotCoroutine = StartCoroutine(SetGasHotHighLightTask(true));
    }

    [AddListenerEvent]
    public void SetWaterHighLightState(bool isOn)
    {
        // Starting a new water task also ends any water blink already running, because the task
        // stops the previous handle.
        waterHotCoroutine = StartCoroutine(SetWaterHotHighLightTask(isOn));
        DisPlayObj(isOn, _enterWaterPressableButtonHoloLens2.gameObject);
        // Turning water on stops the gas blink. Turning it off leaves the gas blink that
        // SetGasHighLightState has just started.
        if (isOn)
        {
            gasHotCoroutine = StartCoroutine(SetGasHotHighLightTask(false));
        }
    }

    [AddListenerEvent]
    public void SetGasHighLightState(bool isOn)
    {
        // Trace for isOn = true: the buttons are swapped so only gas shows, gas starts blinking,
        // and SetWaterHighLightState(false) then sets the water images to idle and hides the water
        // button. For isOn = false, the gas blink stops, the gas button is hidden, and the water
        // button is hidden too.
        if (isOn)
        {
            DisPlayObj(false, _enterWaterPressableButtonHoloLens2.gameObject);
            DisPlayObj(true, _enterGasPressableButtonHoloLens2.gameObject);
        }
        gasHotCoroutine = StartCoroutine(SetGasHotHighLightTask(isOn));
        DisPlayObj(isOn, _enterGasPressableButtonHoloLens2.gameObject);
        SetWaterHighLightState(false);
    }

    private IEnumerator SetWaterHotHighLightTask(bool isOn)
    {
        // This part runs synchronously inside StartCoroutine, before waterHotCoroutine is
        // reassigned. The field therefore still holds the previous blink, which is stopped here.
        // On the first call it is null and is skipped.
        if (waterHotCoroutine != null)
        {
            StopCoroutine(waterHotCoroutine);
        }
        if (isOn)
        {
            // Loops until stopped from outside. Each cycle shows NoSelect for 0.25 s and then
            // Click for 0.25 s, so the button flashes twice per second.
            while (true)
            {
                DisPlayObj(false, _enterWaterClick);
                DisPlayObj(true, _enterWaterNoSelect);
                yield return new WaitForSeconds(0.25f);
                DisPlayObj(true, _enterWaterClick);
                DisPlayObj(false, _enterWaterNoSelect);
                yield return new WaitForSeconds(0.25f);
            }
        }
        else
        {
            // Off: leaves NoSelect shown and Click hidden, then ends.
            DisPlayObj(false, _enterWaterClick);
            DisPlayObj(true, _enterWaterNoSelect);
            yield break;
        }
    }
    private IEnumerator SetGasHotHighLightTask(bool isOn)
    {
        // Same stop-then-run rule as SetWaterHotHighLightTask, applied to the gas handle.
        if (gasHotCoroutine != null)
        {
            StopCoroutine(gasHotCoroutine);
        }
        if (isOn)
        {
            while (true)
            {
                DisPlayObj(false, _enterGasClick);
                DisPlayObj(true, _enterGasNoSelect);
                yield return new WaitForSeconds(0.25f);
                DisPlayObj(true, _enterGasClick);
                DisPlayObj(false, _enterGasNoSelect);
                yield return new WaitForSeconds(0.25f);
            }
        }
        else
        {
            DisPlayObj(false, _enterGasClick);
            DisPlayObj(true, _enterGasNoSelect);
            yield break;
        }
    }

    #endregion
}
