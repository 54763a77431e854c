using VallezaFramework;
using UnityEngine;

/// <summary>
/// The device menu that the normal run returns to. Its buttons belong to the rest of the app.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceRun : BaseWindow
{
    public override void Init()
    {
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
    }
}
