/*
 * Describes how an auxiliary line is drawn: width, color, one of four patterns, and optional dash
 * and wave settings. The dash and wave settings are nullable structs, so they stay null unless
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public struct AuxLineStyle
    {
        public double Width;

        private PartColor color;

        public PartColor Color { get => color; set => color = value; }

        public AuxLineStyle.Pattern LinePattern;

        public AuxLineStyle.DashInfo? LineDashInfo;

        public AuxLineStyle.WaveInfo? LineWaveInfo;


        /// <summary>
        /// Delegates to the default ValueType hash, which is derived from the struct's field
        /// contents.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [Serializable]
        public enum Pattern
        {
            Thin,
            Thick,
            Dashed,
            Wave
        }

        [Serializable]
        public struct DashInfo
        {
            /// <summary>
            /// Holds the dash sequence as ordered pairs of visible and invisible lengths. In a
            /// default-constructed DashInfo this list is null.
            /// </summary>
            public List<AuxLineStyle.DashInfoItem> DashInfoItems;
        }
        [Serializable]
        public struct DashInfoItem
        {
            public double VisibleLength;
            public double InvisibleLength;
        }

        [Serializable]
        public struct WaveInfo
        {
            public AuxLineStyle.WaveInfo.Type WaveType;
            public int Number;
            public double Length;
            public double Height;


            [Serializable]
            public enum Type
            {
                ByNumber,
                ByLength
            }
        }
    }
}
