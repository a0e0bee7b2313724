/*
 * Represents a 2D point or vector with double coordinates and supplies vector algebra: addition,
 * subtraction, scaling, dot and cross products, rotation and angle measurement. Every operator and
 * static helper returns a new Point, and the X and Y setters are the only way to change an
 * instance. Angles are in radians unless the method name ends in Deg.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class Point : IEquatable<Point>
    {
        public Point() { }
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point(Point point)
        {
            X = point.X;
            Y = point.Y;
        }

        /// <summary>
        /// Uses exact floating-point equality, so points that differ only by rounding are unequal;
        /// AreNear compares with a tolerance.
        /// </summary>
        public bool Equals(Point other)
        {
            return other.X == X && other.Y == Y;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps (1,2) and (2,1) from hashing alike as a
                // plain XOR would.
                return (X.GetHashCode() * 397) ^ Y.GetHashCode();
            }
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static explicit operator PointF(Point A)
        {
            // Narrowing to float keeps only about seven significant digits.
            return new PointF((float)A.X, (float)A.Y);
        }

        public double DistanceTo(Point other)
        {
            return (this - other).GetMagnitude();
        }

        #region Operations

        public static Point operator +(Point lhs, Point rhs)
        {
            return new Point(lhs.X + rhs.X, lhs.Y + rhs.Y);
        }

        public static Point operator +(Point lhs, Size rhs)
        {
            // Size has integer Width and Height, which are widened to double.
            return new Point(lhs.X + rhs.Width, lhs.Y + rhs.Height);
        }

        public static Point operator -(Point lhs, Point rhs)
        {
            return new Point(lhs.X - rhs.X, lhs.Y - rhs.Y);
        }

        public static Point operator *(double k, Point A)
        {
            return new Point(k * A.X, k * A.Y);
        }

        public static Point operator -(Point A)
        {
            return new Point(-A.X, -A.Y);
        }

        public static Point DirDeg(double angleDeg)
        {
            return new Point(Math.Cos(angleDeg * Math.PI / 180), Math.Sin(angleDeg * Math.PI / 180));
        }

        public static Point Dir(double angle)
        {
            return new Point(Math.Cos(angle), Math.Sin(angle));
        }


        #endregion

        public double GetSquare()
        {
            return Math.Pow(X, 2) + Math.Pow(Y, 2);
        }

        public double GetMagnitude()
        {
            return Math.Sqrt(X * X + Y * Y);
        }

        public static double ScalarProduct(Point lhs, Point rhs)
        {
            return lhs.X * rhs.X + lhs.Y * rhs.Y;
        }

        public static double PseudoscalarProduct(Point lhs, Point rhs)
        {
            return lhs.X * rhs.Y - lhs.Y * rhs.X;
        }

        public static double DistanceBetween(Point A, Point B)
        {
            return A.DistanceTo(B);
        }

        public static Point Unit(Point A)
        {
            // A zero vector gives 1/0 = infinity times 0, so both coordinates become NaN.
            return (1 / A.GetMagnitude()) * A;
        }

        public static double AngleBetween(Point A, Point B)
        {
            // C is (|A||B|cos θ, |A||B|sin θ) for the counterclockwise angle θ from A to B. For
            // A=(1,0) and B=(0,-1), C=(0,-1) and the result is 3π/2.
            var C = new Point(ScalarProduct(A, B), PseudoscalarProduct(A, B));
            return C.Phase();
        }

        public static double AngleBetweenDeg(Point A, Point B)
        {
            return AngleBetween(A, B) * 180 / Math.PI;
        }

        public static bool AreNear(Point A, Point B, double eps)
        {
            // The comparison is strict, so points exactly eps apart are not near.
            return DistanceBetween(A, B) < eps;
        }

        public static Point Rotate(Point M, double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            // Rotates counterclockwise when Y points up: (1,0) by π/2 gives (0,1), up to rounding.
            return new Point(cos * M.X - sin * M.Y, sin * M.X + cos * M.Y);
        }

        public static Point Rotate90(Point M)
        {
            // Gives an exact quarter turn with no trigonometric rounding.
            return new Point(-M.Y, M.X);
        }

        public static Point RotateDeg(Point M, double angle)
        {
            return Rotate(M, angle * Math.PI / 180);
        }

        public double Phase()
        {
            // The zero vector has no direction and is given phase 0.
            if (X == 0 && Y == 0)
                return 0;

            var phase = Math.Atan2(Y, X);

            // Atan2 returns values in (-π, π]. Adding 2π maps negative values into [0, 2π), so
            // -π/2 becomes 3π/2.
            if (phase < 0)
                phase += 2 * Math.PI;

            return phase;
        }

        public double PhaseDeg()
        {
            return Phase() * 180 / Math.PI;
        }

        public override string ToString()
        {
            // Shows at most two decimals, with no trailing zeros, and separates X and Y with a
            // semicolon: (1.5, 2) prints as (1.5;2).
            return String.Format("({0:0.##};{1:0.##})", X, Y);
        }
    }
}
