/* Stand-in for UnityEngine's Animator and (Unity 5 legacy) ParticleSystem: they hold their parameters and playing state; nothing moves or is drawn. */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            // A layer never set reads 0 here, even the base layer 0. Unity always reports the base
            // layer's weight as 1.
            return _layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0f;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
