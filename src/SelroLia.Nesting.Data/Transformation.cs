/*
 * Represents a 2D affine transform as six doubles, row-major [m0 m1 m2; m3 m4 m5] with an implied
 * last row 0 0 1, so a point (x, y) maps to (m0·x + m1·y + m2, m3·x + m4·y + m5). Factory methods
 * build identity, translation, uniform scale, rotation and axis flips. Composition multiplies
 * matrices through get_row, get_col and scalar. Decompose splits a transform into scale, angle and
 * offset, which Inverse uses. No method changes _m after construction; each one returns a new
 * object.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    //matrix 3x3 but in a special form of matrix 3x2: [A t] or [m0 m1 m2]
    //										[b d]		[m3 m04 m5]
    //										[0 0] [0 0  1]
    public class Transformation: IEquatable<Transformation>
    {
        /// <summary>
        /// Builds Scale(1/s) ∘ Rotation(-θ) ∘ Translation(-tx, -ty) from Decompose. This undoes a
        /// transform of the form Translation(t) ∘ Rotation(θ) ∘ Scale(s) by removing the offset
        /// first, then the rotation, then the scale.
        /// </summary>
        public static Transformation Inverse( Transformation tr )
        {
            double[] decomp = tr.Decompose();
            return Transformation.Composition( Transformation.Scale( 1 / decomp[0] ), Transformation.Rotation( -decomp[1] ), Transformation.Translation( -decomp[2], -decomp[3] ) );
        }
        
        /// <summary>
        /// Copies the first six entries of m; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        private Transformation( double[] m )
        {
            for( int i = 0; i < 6; i++ )
                this._m[i] = m[i];
        }

        public static Transformation Identity()
        {
            return new Transformation( new double[] { 1, 0, 0, 
                                                      0, 1, 0 } );
        }

        /// <summary>
        /// An exact comparison: the linear part must be exactly the identity, whatever the offset,
        /// so a rotation by 2π with leftover rounding is not a translation.
        /// </summary>
        public bool IsTranslation()
        {
            if( new double[] { _m[0], _m[4] }.All( val => val.Equals( 1.0 ) ) )
            {
                return new double[] { _m[1], _m[3] }.All( val => val.Equals( 0.0 ) );
            }
            return false;
        }

        public static Transformation Translation( double dx, double dy ) //just translation
        {
            return new Transformation( new double[] { 1, 0, dx, 
                                                      0, 1, dy } );
        }

        public static Transformation TranslationPoint( Point P ) //translation given by point
        {
            return Transformation.Translation( P.X, P.Y );
        }

        public Point GetTranslationOffset()
        {
            return new Point( _m[2], _m[5] );
        }

        public static Transformation Scale( double scale ) //scale
        {
            // The sign of scale is dropped, so Scale(-2) equals Scale(2).
            return new Transformation( new double[] { Math.Abs( scale ), 0, 0, 
                                                      0,  Math.Abs( scale ), 0 } );
        }

        /// <summary>
        /// The angle is in radians; with y pointing up, Rotation(π/2) maps (1, 0) to about (0, 1).
        /// </summary>
        public static Transformation Rotation( double angle ) // counter-clockwise rotation
        {
            var ca = Math.Cos( angle );
            var sa = Math.Sin( angle );
            return new Transformation( new double[] { ca, -sa, 0,
                                                      sa,   ca, 0 } );
        }

        public static Transformation RotationDeg(double angleDeg) // counter-clockwise rotation
        {
            return Rotation(angleDeg * Math.PI / 180.0);
        }

        /// <summary>
        /// Negates the x coordinate: (3, 4) becomes (-3, 4), with determinant -1.
        /// </summary>
        public static Transformation InverseXaxis() //reflection across the X axis
        {
            return new Transformation( new double[] { -1, 0, 0, 
                                                       0, 1, 0 } );
        }

        public static Transformation InverseYaxis() //reflection across the Y axis
        {
            return new Transformation( new double[] { 1,  0, 0, 
                                                      0, -1, 0 } );
        }

        public bool IsProper() //whether the transformation has a positive determinant
        {
            return det() > 0;
        }

        /// <summary>
        /// A determinant of exactly zero counts as improper, since this is the negation of det()
        /// &gt; 0.
        /// </summary>
        public bool IsImproper() //whether the transformation has a negative determinant
        {
            return !this.IsProper();
        }

        public Point Apply( Point A )
        {
            return new Point( _m[0] * A.X + _m[1] * A.Y + _m[2], _m[3] * A.X + _m[4] * A.Y + _m[5] );
        }

        /// <summary>
        /// Returns {scale, angle, dx, dy}. For improper transforms the scale is read after
        /// composing with the x flip, which has the same absolute determinant.
        /// </summary>
        public double[] Decompose()
        {
            var res = new double[4];

            if( this.IsImproper() )
                res[0] = Transformation.Composition( this, Transformation.InverseXaxis() ).GetScale();
            else
                res[0] = this.GetScale();
            // For Composition(Rotation(θ), Scale(2)), m3 = 2·sin θ and m4 = 2·cos θ, so the factor
            // cancels in Atan2.
            res[1] = Math.Atan2( _m[3], _m[4] );
            res[2] = _m[2];
            res[3] = _m[5];

            return res;
        }

        /// <summary>
        /// The square root of |det|: Scale(3) has determinant 9 and gives 3, and a pure rotation
        /// gives 1.
        /// </summary>
        public double GetScale()
        {
            return Math.Sqrt( Math.Abs( this.det() ) );
        }

        public double GetAngle()
        {
            return Math.Atan2( _m[3], _m[4] );
        }

        //множество матриц с умножением явл. неабелевой группой, поэтому важен порядок умножения(g and f not f and g)
        public static Transformation Composition( Transformation f, Transformation g ) // h = f(g(x))
        {
            // Entry (i, j) is row i of f times column j of g, so the result is f·g and applying it
            // runs g first. Composition(Translation(5, 0), Scale(2)) gives [2 0 5; 0 2 0] and maps
            // (1, 1) to (7, 2).
            return new Transformation( new double[] { scalar( f.get_row( 0 ), g.get_col( 0 ) ), scalar( f.get_row( 0 ), g.get_col( 1 ) ), scalar( f.get_row( 0 ), g.get_col( 2 ) ),
                                                      scalar( f.get_row( 1 ), g.get_col( 0 ) ), scalar( f.get_row( 1 ), g.get_col( 1 ) ), scalar( f.get_row( 1 ), g.get_col( 2 ) ) } );
        }

        /// <summary>
        /// Nests to the right, so the last argument is applied first.
        /// </summary>
        public static Transformation Composition( Transformation f, Transformation g, Transformation h ) // q = f(g(h(x)))
        {
            return Transformation.Composition( f, Transformation.Composition( g, h ) );
        }

        public static Transformation Composition( Transformation e, Transformation f, Transformation g,
                                                  Transformation h ) // p = e(f(g(h(x))))
        {
            return Transformation.Composition( e, Transformation.Composition( f, g, h ) );
        }

        public static Transformation Composition( Transformation d, Transformation e, Transformation f,
                                                  Transformation g, Transformation h ) // z = d(e(f(g(h(x)))))
        {
            return Transformation.Composition( d, Transformation.Composition( e, f, g, h ) );
        }

        public static Transformation Composition( Transformation c, Transformation d, Transformation e,
                                                  Transformation f, Transformation g, Transformation h ) // y = c(d(e(f(g(h(x))))))
        {
            return Transformation.Composition( c, Transformation.Composition( d, e, f, g, h ) );
        }

        public bool Equals( Transformation other )
        {
            // Compares all six entries exactly, so values that differ only by rounding are
            // unequal.
            return other != null && this._m.SequenceEqual( other._m );
        }

        //[a, b, c
        // d, e, f
        // 0, 0, 1]
        private double[] get_row(int r)
        {
            // Rows outside 0..2 give null; row 2 is the implied 0 0 1.
            if( r < 0 || r > 2 )
                return null;

            if( r == 2 )
                return new double[] { 0, 0, 1 };
            else
                return new double[] { _m[3 * r], _m[3 * r + 1], _m[3 * r + 2] };
        }

        private double[] get_col(int c)
        {
            if( c < 0 || c > 2 )
                return null;

            // Column 2 holds the offset with 1 below it, while columns 0 and 1 end in 0. That is
            // how g's offset passes through f's linear part in Composition.
            if( c == 2 )
                return new double[] { _m[2], _m[5], 1 };
            else
                return new double[] { _m[c], _m[c + 3], 0 };
        }

        //for matrix multiplication
        private static double scalar(double[] a, double[] b)
        {
            return ( a[0] * b[0] + a[1] * b[1] + a[2] * b[2] );
        }

        private double[] _m = new double[6];

        //det A = a*e - b*d
        private double det()
        {
            return _m[0] * _m[4] - _m[1] * _m[3];
        }
    }
}
