/*
 * Builds the object tree the code looks up by name: a ListenerFrame root holding the NormalRun
 * window with three buttons, the hidden DeviceRun window, the NormalRunScene model objects and the
 * ButtonAudio sounds. Each button carries both an Interactable and a PressableButtonHoloLens2, so
 * pointer and finger input both reach it, plus Image children for its looks. Nothing is started
 * here; the caller must call Start on the returned component.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;

/// <summary>
/// Builds the scene that the engine would load: blank objects named as the code looks them up,
/// in their starting states.
/// </summary>
public static class Scene
{
    public static ListenerFrameComponent Build()
    {
        var root = new GameObject("ListenerFrame");
        var frame = root.AddComponent<ListenerFrameComponent>();
        var normalRun = Add(root, "NormalRun");
        normalRun.AddComponent<NormalRun>();
        normalRun.AddComponent<BaseWindowGenerateScripts>();
        foreach (var button in new[] { "Return", "EnterGas", "EnterWater" })
        {
            var obj = Add(normalRun, button);
            obj.AddComponent<Interactable>();
            obj.AddComponent<PressableButtonHoloLens2>();
            Add(obj, button + "NoSelect").AddComponent<Image>();
            // Return gets only NoSelect and Select looks, with no Click child; the other two
            // buttons get all three.
            if (button != "Return") Add(obj, button + "Click").AddComponent<Image>();
            Add(obj, button + "Select", false).AddComponent<Image>();
        }
        // DeviceRun starts inactive, but ShowView still finds it because it searches inactive
        // windows too.
        var deviceRun = Add(root, "DeviceRun", false);
        deviceRun.AddComponent<DeviceRun>();
        deviceRun.AddComponent<BaseWindowGenerateScripts>();

        var model = Add(root, "NormalRunScene");
        model.AddComponent<NormalRunSceneComponent>();
        Add(model, "TypeOfModelA", false);
        Add(model, "TypeOfModelB");
        Add(model, "TypeOfModelBTarget");
        Add(model, "LHC_chjA");
        var tx1 = Add(model, "tx1", false);
        // tx1 holds four Animator children, tx1_1 to tx1_4, and starts hidden along with them.
        for (var i = 1; i <= 4; i++) Add(tx1, "tx1_" + i).AddComponent<Animator>();
        Add(Add(model, "tx2", false), "tx2_1").AddComponent<ParticleSystem>();
        // tx3 to tx6 are created inactive, so each stays hidden until something activates it.
        for (var i = 3; i <= 6; i++) Add(model, "tx" + i, false);

        var audio = Add(root, "ButtonAudio");
        audio.AddComponent<ButtonAudioSceneComponent>();
        Add(audio, "ButtonPressAudio").AddComponent<AudioSource>();
        Add(audio, "ButtonUnpressAudio").AddComponent<AudioSource>();
        return frame;
    }

    /// <summary>
    /// Creates a named child under parent; passing false leaves it inactive, which also hides its
    /// own children from active-only searches.
    /// </summary>
    private static GameObject Add(GameObject parent, string name, bool isActive = true)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        obj.SetActive(isActive);
        return obj;
    }
}
