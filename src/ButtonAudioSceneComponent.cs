using VallezaFramework;
using UnityEngine;

/// <summary>
/// Plays the sounds that every button makes when it is pressed and released.
/// </summary>
public class ButtonAudioSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
    }

    public void PlayButtonPressAudio()
    {
        GetEntity<AudioSource>("ButtonPressAudio").Play();
    }

    public void PlayButtonUnpressAudio()
    {
        GetEntity<AudioSource>("ButtonUnpressAudio").Play();
    }

    public override void EndComponent()
    {
    }
}
