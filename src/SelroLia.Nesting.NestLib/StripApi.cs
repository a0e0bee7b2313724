/*
 * Declares the native strip-nesting entry points from n64dll as static cdecl P/Invoke methods that
 * keep no managed state. The Perform methods take a part name plus by-value separation and angle
 * inputs. They return the layout through ref doubles: strip width, placement angles and X/Y matrix
 * values, pitch and, for the richer variants, the best orientation, rotation and utilization.
 * NStripInitStripNesting and NStripEndStripNesting form the start and end pair.
 */
using System;
using System.Runtime.InteropServices;

namespace SelroLia.Nesting.NestLib
{
    public class StripApi
    {
        public StripApi()
        {
        }



        [DllImport("n64dll.dll", EntryPoint = "NStripInitStripNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripInitStripNesting();

        /// <summary>
        /// The by-value SeparationDistance and RotationAngle are inputs, and every ref double is a
        /// result written back by the native call.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripPerformSinglePartSingleRowNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripPerformSinglePartSingleRowNesting(ref Char PartName, double SeparationDistance, double RotationAngle, ref double StripWidth, ref double FirstAngle, ref double FirstXMatrix, ref double FirstYMatrix, ref double Pitch);

        [DllImport("n64dll.dll", EntryPoint = "NStripOptimizeDPDR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripOptimizeDPDR(Int32 Optimization_Factor);

        /// <summary>
        /// IfEnableMinMax is an int flag sent along with the minimum and maximum coil widths.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripMinMaxCoilWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripMinMaxCoilWidth(Int32 IfEnableMinMax, double MinCoil, double MaxCoil);

        /// <summary>
        /// Adds a second placement (angle and X/Y matrix) to the single-part results and takes
        /// IfMirror as an int flag.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripPerformDoublePartSingleRowNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripPerformDoublePartSingleRowNesting(ref Char PartName, double SeparationDistance, double RotationAngle, int IfMirror, ref double StripWidth, ref double FirstAngle, ref double FirstXMatrix, ref double FirstYMatrix, ref double SecondAngle, ref double SecondXMatrix, ref double SecondYMatrix, ref double Pitch);

        /// <summary>
        /// Takes rotation and orientation angle increments instead of a fixed angle, and also
        /// reports the best orientation angle, utilization and rotation angle.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripPerformDoublePartDoubleRowNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripPerformDoublePartDoubleRowNesting(ref Char PartName, double SeparationDistance, double RotationAngleIncr, int IfMirror, double OrientationAngleIncr, ref double StripWidth, ref double FirstAngle, ref double FirstXMatrix, ref double FirstYMatrix, ref double SecondAngle, ref double SecondXMatrix, ref double SecondYMatrix, ref double Pitch, ref double BestOrientationAngle, ref double BestUtilization, ref double BestRotationAngle);

        /// <summary>
        /// PrimaryAxis and NumRows are ints, and the result reports separate X and Y pitches plus
        /// the best utilization.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripPerformMultipleRowNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripPerformMultipleRowNesting(ref Char PartName, double SeparationDistance, int PrimaryAxis, int NumRows, double RotationAngleIncr, ref double StripWidth, ref double FirstAngle, ref double FirstXMatrix, ref double FirstYMatrix, ref double XPitch, ref double YPitch, ref double BestUtilization);

        /// <summary>
        /// Returns void, so unlike the other strip calls it gives no status to check.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStripEndStripNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NStripEndStripNesting();

        [DllImport("n64dll.dll", EntryPoint = "NStripExplicitRotationAngle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStripExplicitRotationAngle(Int32 IfExplicitRotAngle);
    }
}
