// Stand-in for EZCameraShake (camera shake library): fading noise offsets on the camera's local pose.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        class Shake
        {
            public float mag, rough, fadeIn, fadeOut, age;
            public Vector3 pos, rot;
        }

        readonly List<Shake> shakes = new List<Shake>();
        Vector3 restPos;
        Quaternion restRot;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime,
            Vector3 posInfluence, Vector3 rotInfluence)
        {
            if (shakes.Count == 0)
            {
                restPos = transform.localPosition;
                restRot = transform.localRotation;
            }
            shakes.Add(new Shake { mag = magnitude, rough = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime,
                pos = posInfluence, rot = rotInfluence });
        }

        void Update()
        {
            if (shakes.Count == 0)
            {
                return;
            }
            shakes.RemoveAll(s => (s.age += Time.deltaTime) >= s.fadeIn + s.fadeOut);
            Vector3 p = Vector3.zero, r = Vector3.zero;
            foreach (Shake s in shakes)
            {
                float t = s.age * s.rough, k = s.age < s.fadeIn ? s.age / s.fadeIn : 1f - (s.age - s.fadeIn) / s.fadeOut;
                Vector3 n = new Vector3(Mathf.Sin(t), Mathf.Sin(t * 1.3f + 2f), Mathf.Sin(t * 0.7f + 4f)) * (s.mag * k);
                p += Vector3.Scale(n, s.pos);
                r += Vector3.Scale(n, s.rot);
            }
            transform.localPosition = restPos + p; // back at rest once no shake is left
            transform.localRotation = restRot * Quaternion.Euler(r);
        }
    }
}
