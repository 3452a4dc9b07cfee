// Stand-in for Unity's UnityEngine.LayerMask (engine not available here).
using System;
using System.ComponentModel;
using System.Globalization;

namespace UnityEngine
{
    /// A set of layers as bits. The layer names stand in for the project's settings: Unity's
    /// built-in ones, and the names the code asks for, in slots that keep clear of the layer
    /// numbers the code uses directly (9 debris, 10 walls, 18 shields, 27 objectives), with
    /// Terrain inside the enemy gun's obstacle mask (layers 10, 13, 19, 20).
    [Serializable]
    [TypeConverter(typeof(LayerMaskConverter))]
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[11] = "Ally";
            names[13] = "Terrain";
        }

        [SerializeField] int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Mask = intVal };
        }

        /// -1 for a name that is not a layer.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }

        /// "" for an unnamed layer.
        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    /// Lets a data file give a LayerMask as a plain number (its bits).
    internal sealed class LayerMaskConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(long) || sourceType == typeof(int) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is long || value is int)
            {
                return (LayerMask)System.Convert.ToInt32(value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
