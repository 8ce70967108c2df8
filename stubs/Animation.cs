// Stand-in for Unity's Animator and animation types: parameters and the host-set playing clip only, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
        public float weight;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>What the host hands to an animation-event method, as a clip would.</summary>
    public class AnimationEvent
    {
        public AnimatorClipInfo animatorClipInfo;
    }

    /// <summary>
    /// Keeps its parameters and layer weights. The host says which clip each layer is playing
    /// (SetPlayingClip) and how far it is (SetNormalizedTime); a trigger stays set until reset.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> m_triggers = new Dictionary<string, bool>();
        private readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimatorClipInfo> m_playingClips = new Dictionary<int, AnimatorClipInfo>();
        private readonly Dictionary<int, float> m_normalizedTimes = new Dictionary<int, float>();

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            m_ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            m_triggers[name] = true;
        }

        public void ResetTrigger(string name)
        {
            m_triggers.Remove(name);
        }

        /// <summary>Host-facing: whether the trigger was set and not reset since.</summary>
        public bool IsTriggerSet(string name)
        {
            return m_triggers.ContainsKey(name);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_layerWeights[layerIndex] = weight;
        }

        /// <summary>Layer 0 weighs 1 and the other layers 0 until set.</summary>
        public float GetLayerWeight(int layerIndex)
        {
            float weight;
            if (m_layerWeights.TryGetValue(layerIndex, out weight))
            {
                return weight;
            }
            return layerIndex == 0 ? 1f : 0f;
        }

        /// <summary>Host-facing: the clip a layer is playing now (null clears it).</summary>
        public void SetPlayingClip(int layerIndex, string clipName, float weight = 1f)
        {
            if (clipName == null)
            {
                m_playingClips.Remove(layerIndex);
                return;
            }
            AnimationClip clip = new AnimationClip();
            clip.name = clipName;
            AnimatorClipInfo info = new AnimatorClipInfo();
            info.clip = clip;
            info.weight = weight;
            m_playingClips[layerIndex] = info;
        }

        /// <summary>Host-facing: the progress of a layer's current state (1 = one loop).</summary>
        public void SetNormalizedTime(int layerIndex, float normalizedTime)
        {
            m_normalizedTimes[layerIndex] = normalizedTime;
        }

        /// <summary>The clip the host set for this layer, or an empty array.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimatorClipInfo info;
            if (m_playingClips.TryGetValue(layerIndex, out info))
            {
                return new AnimatorClipInfo[] { info };
            }
            return new AnimatorClipInfo[0];
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            float time;
            if (m_normalizedTimes.TryGetValue(layerIndex, out time))
            {
                info.normalizedTime = time;
            }
            return info;
        }
    }
}
