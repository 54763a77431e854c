using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// The root of the scene: the windows and scene components below it reach one another through
    /// its Instance.
    /// </summary>
    public class ListenerFrameComponent : MonoBehaviour
    {
        public static ListenerFrameComponent Instance { get; private set; }
        public NormalRun normalRun;
        public NormalRunSceneComponent normalRunSceneComponent;
        public ButtonAudioSceneComponent buttonAudioSceneComponent;

        /// <summary>
        /// Called by the engine when the scene starts: finds the parts below, starts the scene
        /// components and shows the normal run.
        /// </summary>
        public void Start()
        {
            Instance = this;
            normalRun = GetComponentsInChildren<NormalRun>(true)[0];
            normalRunSceneComponent = GetComponentsInChildren<NormalRunSceneComponent>(true)[0];
            buttonAudioSceneComponent = GetComponentsInChildren<ButtonAudioSceneComponent>(true)[0];
            foreach (var sceneComponent in GetComponentsInChildren<SceneComponent>(true))
            {
                sceneComponent.StartComponent();
            }
            normalRun.ShowView(typeof(NormalRun));
        }
    }
}
