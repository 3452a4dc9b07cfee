// Stand-in for Unity's UnityEngine.Gradient and its keys (engine not available here).
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    // Colour and alpha keys are interpolated separately; a new gradient is white and opaque.
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys;
        [SerializeField] GradientAlphaKey[] m_AlphaKeys;
        [SerializeField] GradientMode m_Mode;

        public Gradient()
        {
            m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public GradientColorKey[] colorKeys
        {
            get { return m_ColorKeys == null ? new GradientColorKey[0] : (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return m_AlphaKeys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sorted(value); }
        }

        public GradientMode mode { get { return m_Mode; } set { m_Mode = value; } }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            GradientColorKey[] ck = Sorted(m_ColorKeys);
            GradientAlphaKey[] ak = Sorted(m_AlphaKeys);
            Color c = Color.white;
            if (ck.Length > 0)
            {
                int i = 0;
                while (i < ck.Length && ck[i].time < time)
                    i++;
                if (i == 0)
                    c = ck[0].color;
                else if (i == ck.Length)
                    c = ck[ck.Length - 1].color;
                else if (m_Mode == GradientMode.Fixed)
                    c = ck[i].color;
                else
                    c = Color.LerpUnclamped(ck[i - 1].color, ck[i].color, Fraction(ck[i - 1].time, ck[i].time, time));
            }
            float a = 1f;
            if (ak.Length > 0)
            {
                int i = 0;
                while (i < ak.Length && ak[i].time < time)
                    i++;
                if (i == 0)
                    a = ak[0].alpha;
                else if (i == ak.Length)
                    a = ak[ak.Length - 1].alpha;
                else if (m_Mode == GradientMode.Fixed)
                    a = ak[i].alpha;
                else
                    a = Mathf.LerpUnclamped(ak[i - 1].alpha, ak[i].alpha, Fraction(ak[i - 1].time, ak[i].time, time));
            }
            c.a = a;
            return c;
        }

        static float Fraction(float t0, float t1, float t)
        {
            return t1 > t0 ? (t - t0) / (t1 - t0) : 1f;
        }

        static GradientColorKey[] Sorted(GradientColorKey[] keys)
        {
            GradientColorKey[] k = keys == null ? new GradientColorKey[0] : (GradientColorKey[])keys.Clone();
            Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            return k;
        }

        static GradientAlphaKey[] Sorted(GradientAlphaKey[] keys)
        {
            GradientAlphaKey[] k = keys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])keys.Clone();
            Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            return k;
        }
    }
}
