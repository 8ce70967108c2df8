using UnityEngine;

using FMODUnity;

using FMOD.Studio;

/// <summary>
/// Serializable wrapper around one FMOD event instance; Init must run before the play, stop or
/// parameter calls.
/// </summary>
[System.Serializable]
public class FMOD_Event
{
    [SerializeField] EventReference eventsRef;

    EventInstance eventInstance;

    public EventInstance EventInstance { get => eventInstance; }

    public void Init()
    {
        // Each call creates a new instance and overwrites the field; the previous instance is not
        // released here.
        eventInstance = RuntimeManager.CreateInstance(eventsRef); //Create an event
    }

    public void SetEventInstance(EventInstance _eventInstance)
    {
        eventInstance = _eventInstance;
    }

    public void StartSound()
    {
        eventInstance.start(); //Start sound
    }

    public void StopSound(FMOD.Studio.STOP_MODE mode)
    {
        eventInstance.stop(mode);//Stop Sound
    }

    public bool IsPlaying() // return true if the sound is playing
    {
        FMOD.Studio.PLAYBACK_STATE playbackState;
        eventInstance.getPlaybackState(out playbackState);

        // Any state other than STOPPED counts as playing, including starting and stopping.
        if (playbackState != FMOD.Studio.PLAYBACK_STATE.STOPPED)
        {
            return true;
        }

        return false;
    }

    public void PlaySOundIfNotPlaying() //Start sound if actually sound not already play
    {
        FMOD.Studio.PLAYBACK_STATE playbackState;
        eventInstance.getPlaybackState(out playbackState);

        // Restarts only from STOPPED, so a sound still fading out is not retriggered.
        if (playbackState == FMOD.Studio.PLAYBACK_STATE.STOPPED)
        {
            eventInstance.start();
        }
    }

    public void SetParam(string name, int value) //Set a Parameter Int 
    {
        // FMOD parameters are floats, so the int is widened before being sent.
        eventInstance.setParameterByName(name, value);
    }

    public void SetParam(string name, float value) //Set a Parameter Float 
    {
        eventInstance.setParameterByName(name, value);
    }
}
