/*
 * Two kinds of auxiliary text: one placed by alignment offsets from an anchor Position, and a
 * paragraph held as two corner points. Both add the transformation's angle, converted from radians
 * to degrees, to their own Angle and move their points through it. Only the anchored kind also
 * scales its Height and Width. The bounding rectangles of both are axis-aligned and built from
 * unrotated sizes.
 */
using System;
using System.Text.RegularExpressions;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class LineAuxText : AuxText
	{
		public string TextValue;
		public Point Position = null;
        public double Angle = 0;
		public double Height = 0;
		public double Width = 0;

		public LineAuxText(string textValue, Point position, double width, double height, double angle, AuxTextStyle style, uint tfId, string layerName)
			: base(style, tfId, layerName)
		{
			TextValue = textValue;
			Position = position;
			Angle = angle;
			Height = height;
			Width = width;
		}
		private LineAuxText() { }

		public int GetLinesCount()
		{
			// Counts newline characters plus one, so an empty string gives 1 and "a\nb" gives 2; a
			// null TextValue makes Regex.Matches throw.
			return Regex.Matches(TextValue, "\n").Count + 1;
		}

		public Point GetLeftTopPoint()
		{
			double X = 0;
			double Y = 0;

			// Line spacing is font size times line interval, with 5 and 0.25 used when the
			// respective field equals 99999. FontSize 10 with interval 0.25 gives 2.5.
			double spacing =
				(Style.FontSize == 99999d ? 5 : Style.FontSize) * (Style.LineInterval == 99999d ? 0.25
				: Style.LineInterval);
		    // Y is the offset from the anchor up to the top edge. With spacing 2.5 and Height 20,
		    // UpperLine gives 1.25, Center 10, BaseLine 18.75, Bottom 20, and any other alignment
		    // 0.
		    if (Style.VertAlignment == AuxTextStyle.VerticalAlignment.UpperLine)
		    {
		        Y += spacing/2;
		    }
		    else if (Style.VertAlignment == AuxTextStyle.VerticalAlignment.Center)
		    {
		        Y += Height/2;
		    }
		    else if (Style.VertAlignment == AuxTextStyle.VerticalAlignment.BaseLine)
		    {
		        Y += Height - spacing/2;
		    }
		    else if (Style.VertAlignment == AuxTextStyle.VerticalAlignment.Bottom)
		    {
		        Y += Height;
		    }

		    // Centered alignments move the left edge back by half the width and Right moves it
		    // back by the full width; other alignments keep the anchor as the left edge.
		    if (Style.HorAlignment == AuxTextStyle.HorisontalAlignment.Center
                || Style.HorAlignment == AuxTextStyle.HorisontalAlignment.LeftCenter
                || Style.HorAlignment == AuxTextStyle.HorisontalAlignment.RightCenter)
		    {
		        X -= Width/2;
		    }
		    else if (Style.HorAlignment == AuxTextStyle.HorisontalAlignment.Right)
		    {
		        X -= Width;
		    }

		    Point p = new Point(X, Y);
			// The offset is rotated before the translation so that it turns with the text around
			// Position.
			p = Transformation.RotationDeg(Angle).Apply(p);
			p = Transformation.TranslationPoint(Position).Apply(p);

			return p;
		}
		
		protected override AuxText doClone()
		{
			// Position is copied into a new Point, while Style is passed on as is.
			return new LineAuxText(TextValue, new Point(Position), Width, Height, Angle, Style, TfId, LayerName);
		}

		protected override void doApply(Transformation tr)
		{
			Angle += tr.GetAngle()/Math.PI*180; 
			Position = tr.Apply(Position);
			double coef = tr.GetScale();
			Height *= coef;
			Width *= coef;
		}

		protected override Rect doGetRect()
		{
			Point leftTopPoint = GetLeftTopPoint();
			// Uses the unrotated Width and Height from the computed top-left corner, so for
			// rotated text the rectangle does not follow the rotation.
			return new Rect(leftTopPoint.X, leftTopPoint.Y - Height, leftTopPoint.X + Width, leftTopPoint.Y);
		}
	}

    [Serializable]
    public class ParagraphAuxText : AuxText
    {
        public enum FitWidthActionType { AlwaysAsk, Ignore, EnlargeRight, EnlargeLeft }
        public enum FitHeightActionType { AlwaysAsk, Ignore, EnlargeDown, EnlargeUp, CreateOnNewPage,
            CreateOnNextPage, CreateOnCurrentPage }
        public enum EmptyRectActionType { AlwaysAsk, Leave, DeleteRectOnly, DeleteRectWithPage }
        public EmptyRectActionType EmptyRectAction = EmptyRectActionType.AlwaysAsk;
        public FitWidthActionType FitWidthAction = FitWidthActionType.AlwaysAsk;
        public FitHeightActionType FitHeightAction = FitHeightActionType.AlwaysAsk;

        public string TextValue;
        public Point LeftTopPoint;
        public Point RightBottomPoint;
        public double Angle = 0;
        
        public ParagraphAuxText(string textValue, Point leftTopPoint, Point rightBottomPoint, double angle, AuxTextStyle style, uint tfId, string layerName)
            : base(style, tfId, layerName)
        {
            TextValue = textValue;
            LeftTopPoint = leftTopPoint;
            RightBottomPoint = rightBottomPoint;
            Angle = angle;
        }

        public ParagraphAuxText() { }

        protected override AuxText doClone()
        {
            // The corner Points are passed on without copying, and the three fit actions are set
            // after construction.
            return new ParagraphAuxText(TextValue, LeftTopPoint, RightBottomPoint, Angle, Style, TfId, LayerName)
            {
                EmptyRectAction = EmptyRectAction,
                FitWidthAction = FitWidthAction,
                FitHeightAction = FitHeightAction
            };
        }

        protected override void doApply(Transformation tr)
        {
            Angle += tr.GetAngle() / Math.PI * 180;
            LeftTopPoint = tr.Apply(LeftTopPoint);
            RightBottomPoint = tr.Apply(RightBottomPoint);
        }

        protected override Rect doGetRect()
        {
            // Built straight from the stored corners, ignoring Angle.
            return new Rect(LeftTopPoint.X, RightBottomPoint.Y,
                RightBottomPoint.X, LeftTopPoint.Y);
        }

        public double GetWidth()
        {
            // Both corners are rotated back by Angle so that the width is a plain X difference.
            // With Angle 0, corners (1,5) and (7,2) give width 6 and height 3.
            Transformation transform = Transformation.RotationDeg(-Angle);
            Point tempLeftTopPoint = transform.Apply(LeftTopPoint);
            Point tempRightBottomPoint = transform.Apply(RightBottomPoint);
            return tempRightBottomPoint.X - tempLeftTopPoint.X;
        }

        public double GetHeight()
        {
            Transformation transform = Transformation.RotationDeg(-Angle);
            Point tempLeftTopPoint = transform.Apply(LeftTopPoint);
            Point tempRightBottomPoint = transform.Apply(RightBottomPoint);
            return tempLeftTopPoint.Y - tempRightBottomPoint.Y;
        }

    }
}
