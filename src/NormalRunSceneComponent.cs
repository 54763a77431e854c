/*
 * Scene-side counterpart of NormalRun: it shows and hides named scene entities and plays their
 * effects as the view's buttons are used. OnInit sets the starting models and the button
 * highlights, EnterGasStep and EnterWaterStep run each step, and OnEnd puts the models back and
 * deletes the named tasks that EnterGasStep queued.
 */
using VallezaFramework;
using UnityEngine;
using UnityEngine.Events;

public class NormalRunSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
    }

    [AddListenerEvent]
    public async void OnInit()
    {
        DisplayEntity(false, "TypeOfModelB", "TypeOfModelBTarget");
        DisplayEntity(true, "TypeOfModelA");
        ListenerFrameComponent.Instance.normalRun.SetWaterHighLightState(false);
        ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(true);
    }
    [AddListenerEvent]
    public void EnterGasStep()
    {
        DisplayEntity(true, "tx2");
        GetEntity<ParticleSystem>("tx2_1").Play();
        // Each later stage is queued as a named task so that OnEnd can delete it by that name. The
        // last stage shows the water button and, through SetWaterHighLightState(true), stops the
        // gas blink.
        AddTask("EnterGasStep2", 0.5f, 1, null, null, () =>
        {
            DisplayEntity(true, "tx3");
        });
        AddTask("EnterGasStep3", 1, 1, null, null, () =>
        {
            DisplayEntity(true, "tx4");
        });
        AddTask("EnterGasStep4", 3, 1, null, null, () =>
        {
            DisplayEntity(false, "LHC_chjA");
            DisplayEntity(true, "tx5");
        });
        AddTask("EnterGasStep5", 6, 1, null, null, () =>
        {
            DisplayEntity(true, "tx6");
        });
        AddTask("EnterGasStep6", 17, 1, null, null, () =>
        {
            ListenerFrameComponent.Instance.normalRun.SetWaterHighLightState(true);
        });
    }
    [AddListenerEvent]
    public void EnterWaterStep()
    {
        DisplayEntity(true, "tx1");
        // Each Animator plays a state by name, and each name must match a state in that Animator's
        // controller.
        GetEntity<Animator>("tx1_1").Play("1");
        GetEntity<Animator>("tx1_2").Play("1 2");
        GetEntity<Animator>("tx1_3").Play("1 1");
        GetEntity<Animator>("tx1_4").Play("1 2");
    }
    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    public void OnEnd()
    {
        // LHC_chjA is shown again because EnterGasStep4 hides it. Deleting the tasks keeps a
        // queued stage from firing after the view has ended.
        DisplayEntity(true, "TypeOfModelB", "TypeOfModelBTarget", "LHC_chjA");
        DisplayEntity(false, "TypeOfModelA", "tx1", "tx2", "tx3", "tx4", "tx5", "tx6");
        DeleteTask("EnterGasStep2");
        DeleteTask("EnterGasStep3");
        DeleteTask("EnterGasStep4");
        DeleteTask("EnterGasStep5");
        DeleteTask("EnterGasStep6");
    }
}
