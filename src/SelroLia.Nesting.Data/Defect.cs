/*
 * Holds one rectangular defect on a sheet: the sheet ID it belongs to, its rectangle and a display
 * name. Each constructor first runs the parameterless one, so the default name and the sheet ID of
 * -1 are set before any arguments overwrite them.
 */
using SelroLia.Nesting.Data.Properties;
using System;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class Defect
    {
        public Defect()
		{
			SheetID = -1;
			Name = Resources.Str_Defect;
        }

		[Obsolete( "This constructor should not be used." )]
		public Defect( int sheetID, double length, double width ) : this()
		{
			SheetID = sheetID;
			Rectangle = new Rect( width, length );
		}
		
		public Defect( int sheetID, double x, double y, double length, double width ) : this()
        {
			SheetID = sheetID;
			// Width is passed to Rect before length, with (x, y) as its point.
			Rectangle = new Rect( new Point( x, y ), width, length );
        }

		public Defect( string name, int sheetID, double x, double y, double length, double width ) : this( sheetID, x, y, length, width )
		{
			Name = name;
		}

		public int SheetID
		{
			get; set;
		}

		[Obsolete( "This property must not be used anywhere. It was left for the file format compatibility." )]
		public int SheetIndex
		{
			get; set;
		}

		public Rect Rectangle
		{
			get; set;
		}

		public string Name
		{
			get; set;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
