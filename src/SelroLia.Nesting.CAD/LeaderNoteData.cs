using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// User for making labels.
    /// </summary>
    struct LeaderNoteData
    {
        /// <summary>
        /// Text of leadernote.
        /// </summary>
        public string text;
        /// <summary>
        /// Text below line of leadernote.
        /// </summary>
        public string textUnder;
        /// <summary>
        /// X and Y coordinates of last point of line with arrow . 
        /// </summary>
        public Point arrowPos;
        /// <summary>
        /// X and Y coordinates of first point of line let over of figure. 
        /// </summary>
        public Point leaderPos;
    }
}
