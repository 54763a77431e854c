/*
 * Attaches or detaches one set of four handlers on both input paths of a button. Pointer focus
 * maps to onEnter and onExit, while an air-tap and a finger push both call the same onPressed and
 * onRelease. Because the finger path has no enter or exit event, only the pointer can drive hover
 * looks.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine.Events;

namespace VallezaFramework
{
    /// <summary>
    /// Wires one set of handlers to a button's pointer events (Interactable) and finger events
    /// (PressableButtonHoloLens2).
    /// </summary>
    public static class MRTKButtonListener
    {
        /// <summary>
        /// UnityEvent keeps duplicate listeners, so calling this twice with the same handlers makes
        /// each fire twice per event; each AddListener must be matched by a RemoveListener.
        /// </summary>
        public static void AddListener(Interactable interactable, PressableButtonHoloLens2 pressableButton,
            UnityAction onEnter, UnityAction onExit, UnityAction onPressed, UnityAction onRelease)
        {
            // The casts require the focus receiver at index 0 and the press receiver at index 1;
            // any other order throws InvalidCastException.
            var focus = (InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver;
            var press = (InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver;
            focus.OnFocusOn.AddListener(onEnter);
            focus.OnFocusOff.AddListener(onExit);
            press.OnPress.AddListener(onPressed);
            press.OnRelease.AddListener(onRelease);
            pressableButton.ButtonPressed.AddListener(onPressed);
            pressableButton.ButtonReleased.AddListener(onRelease);
        }

        /// <summary>
        /// Detaches what AddListener attached; the handlers must be the same.
        /// </summary>
        public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 pressableButton,
            UnityAction onEnter, UnityAction onExit, UnityAction onPressed, UnityAction onRelease)
        {
            // The six removals mirror the six additions exactly, so a handler attached to both the
            // pointer and finger press events is removed from both.
            var focus = (InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver;
            var press = (InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver;
            focus.OnFocusOn.RemoveListener(onEnter);
            focus.OnFocusOff.RemoveListener(onExit);
            press.OnPress.RemoveListener(onPressed);
            press.OnRelease.RemoveListener(onRelease);
            pressableButton.ButtonPressed.RemoveListener(onPressed);
            pressableButton.ButtonReleased.RemoveListener(onRelease);
        }
    }
}
