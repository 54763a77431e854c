using System;

namespace VallezaFramework
{
    /// <summary>
    /// Marks a method that other parts call through ListenerFrameComponent.Instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }
}
