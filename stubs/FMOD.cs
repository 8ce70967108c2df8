// Stand-in for FMOD for Unity (FMOD, FMOD.Studio, FMODUnity): state only, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    // What one event instance holds; every copy of its EventInstance handle points at it.
    public class EventInstanceState
    {
        public string Path;
        public PLAYBACK_STATE PlaybackState = PLAYBACK_STATE.STOPPED;
        public int StartCount;
        public bool Released;
        public Transform AttachedTransform;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
    }

    // A handle, like FMOD's: a default (never created) instance is invalid and its calls do nothing.
    public struct EventInstance
    {
        [NonSerialized] private EventInstanceState state;

        public EventInstance(EventInstanceState state)
        {
            this.state = state;
        }

        public EventInstanceState Data => state;

        public bool isValid()
        {
            return state != null && !state.Released;
        }

        public RESULT start()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.PlaybackState = PLAYBACK_STATE.PLAYING;
            state.StartCount++;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            // No audio runs here, so a fade-out ends at once.
            state.PlaybackState = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Released = true;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
        {
            if (!isValid())
            {
                playbackState = PLAYBACK_STATE.STOPPED;
                return RESULT.ERR_INVALID_HANDLE;
            }
            playbackState = state.PlaybackState;
            return RESULT.OK;
        }

        /// <summary>
        /// Any parameter name is stored here. FMOD returns an error for a name the event does not
        /// have.
        /// </summary>
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Parameters[name] = value;
            return RESULT.OK;
        }
    }

    public class BusState
    {
        public float Volume = 1f;
    }

    // A handle to a mixer bus; RuntimeManager.GetBus hands out handles to one shared state per path.
    public struct Bus
    {
        [NonSerialized] private BusState state;

        public Bus(BusState state)
        {
            this.state = state;
        }

        public float Volume => state == null ? 0f : state.Volume;

        public RESULT setVolume(float volume)
        {
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Volume = volume;
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    [Serializable]
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        private static readonly Dictionary<string, Bus> buses = new Dictionary<string, Bus>();

        /// <summary>
        /// Any path gives a valid instance here. FMOD for Unity throws EventNotFoundException for
        /// an event it cannot find.
        /// </summary>
        public static EventInstance CreateInstance(EventReference eventReference)
        {
            EventInstanceState state = new EventInstanceState();
            state.Path = eventReference.Path;
            return new EventInstance(state);
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
        {
            if (instance.Data == null)
            {
                return;
            }
            instance.Data.AttachedTransform = transform;
        }

        /// <summary>
        /// An unknown path makes a new bus at volume 1 here, while FMOD for Unity throws
        /// BusNotFoundException. Later calls with that path share the same state.
        /// </summary>
        public static Bus GetBus(string path)
        {
            Bus bus;
            if (!buses.TryGetValue(path, out bus))
            {
                BusState state = new BusState();
                bus = new Bus(state);
                buses[path] = bus;
            }
            return bus;
        }
    }
}
