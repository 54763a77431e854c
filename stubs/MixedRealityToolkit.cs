// Stand-in for the Mixed Reality Toolkit's buttons and the HoloLens 2 input that drives them:
// pointer focus and air-tap on Interactable, finger touch, push and let go on
// PressableButtonHoloLens2.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    public class InteractableOnFocusReceiver
    {
        public readonly UnityEvent OnFocusOn = new UnityEvent();
        public readonly UnityEvent OnFocusOff = new UnityEvent();
    }

    public class InteractableOnPressReceiver
    {
        public readonly UnityEvent OnPress = new UnityEvent();
        public readonly UnityEvent OnRelease = new UnityEvent();
    }

    public class InteractableEvent
    {
        public object Receiver;
    }

    public class Interactable : MonoBehaviour
    {
        private readonly InteractableOnFocusReceiver focus = new InteractableOnFocusReceiver();
        private readonly InteractableOnPressReceiver press = new InteractableOnPressReceiver();

        public Interactable()
        {
            // This stub always fills InteractableEvents with a focus receiver followed by a press
            // receiver. In the real toolkit, the list is configured per button in the inspector
            // and can be empty or in another order.
            InteractableEvents = new List<InteractableEvent> { new InteractableEvent { Receiver = focus }, new InteractableEvent { Receiver = press } };
        }

        public List<InteractableEvent> InteractableEvents { get; }
        public bool HasFocus { get; private set; }

        public void FocusOn()
        {
            HasFocus = true;
            focus.OnFocusOn.Invoke();
        }

        public void FocusOff()
        {
            HasFocus = false;
            focus.OnFocusOff.Invoke();
        }

        public void AirTapPress() => press.OnPress.Invoke();
        public void AirTapRelease() => press.OnRelease.Invoke();
    }

    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public readonly UnityEvent ButtonPressed = new UnityEvent();
        public readonly UnityEvent ButtonReleased = new UnityEvent();
        public bool IsTouching { get; private set; }

        public void Touch() => IsTouching = true;
        public void Push() => ButtonPressed.Invoke();

        public void LetGo()
        {
            ButtonReleased.Invoke();
            IsTouching = false;
        }
    }
}
