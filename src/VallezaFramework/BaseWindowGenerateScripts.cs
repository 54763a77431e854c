using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// The component that sits beside every window.
    /// </summary>
    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }
}
