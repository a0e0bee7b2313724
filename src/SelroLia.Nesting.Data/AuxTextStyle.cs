/*
 * Holds the font, colour, tilt, alignment and line-spacing settings for a piece of auxiliary text
 * as a plain serializable value type, with nested enums for horizontal and vertical alignment.
 */
namespace SelroLia.Nesting.Data
{
    [System.Serializable]
    public struct AuxTextStyle
    {
        public double FontSize;
        public PartColor Color;
        public double Tilt;
        public HorisontalAlignment HorAlignment;
        public VerticalAlignment VertAlignment;
        public string FontName;
        public bool Fill;
        public bool Italic;
        public bool Bold;
        public bool ClearBackGround;
        public double LineInterval;
        public bool UsePageSubStyle;

        [System.Serializable]
        public enum HorisontalAlignment
        {
            Left,
            Center,
            Right,
            LeftCenter,
            RightCenter,
            Full
        }
        [System.Serializable]
        public enum VerticalAlignment
        {
            /// <summary>
            /// Numbering starts at 1, so a default AuxTextStyle has VertAlignment 0, which matches
            /// no named member.
            /// </summary>
            Bottom = 1,
            BaseLine,
            Center,
            UpperLine,
            Top,
            Default
        }
    }
}
