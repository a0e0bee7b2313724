/*
 * Declares managed entry points into the native library n64dll.dll for building clusters of
 * nesting elements and for setting and reading pair and utilization cut-off values. Every method
 * is a static extern stub with the Cdecl calling convention, so the caller cleans the stack and
 * each signature must match its native export exactly; a mismatched parameter type or count
 * corrupts the call instead of failing at compile time. Strings are marshaled as ANSI by default,
 * and the Bool, ClusterType, GrainDirection and FitType values from the Data namespace are passed
 * by value.
 */
using System.Runtime.InteropServices;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.NestLib
{
    /// <summary>
    /// The class has no fields and only groups the static stubs, so it never needs an instance.
    /// </summary>
    public class ClusterApi
    {
        #region Cluster + common punch + common edge
        /// <summary>
        /// The int results of these stubs reach the caller unchanged; nothing in this class checks
        /// them.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStartCluster(string ClusterName, ClusterType ClusterType, Bool IfDisintegrate, Bool IfCommonPunch, Bool IfCommonEdge);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddClusterElement(string ElementName, int ElementType, double XPos, double YPos, double Angle);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NEndCluster();

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetClusterType(string ClusterName, ClusterType ClusterType);

        /// <summary>
        /// The array is passed as a pointer to its first element, so the native side gets no length
        /// of its own; size must not exceed angList.Length. For example, an array of four angles
        /// goes with size 4.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDefineClusterAngleList(int size, double[] angList);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddClusterInfo(string ClusterName, double StepAngle, GrainDirection GrainDirection, int Priority, FitType TypeOfFit, Bool IfCommonFlame);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddPairInfo(string ClusterName, double StepAngle, GrainDirection GrainDirection, int Priority, FitType TypeOfFit);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddMatrixInfo(string ClusterName, double StepAngle, int Priority, FitType TypeOfFit, int CommEdgeFlag, int CommonPunchFlag, string ElementName, int MatrixLength, int MatrixWidth);

        /// <summary>
        /// The setters in this group return void, so a call reports no status back to the caller.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSetOverlapPairJumpStep(int JumpStep);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSetOverlapPairCutOffPercentValue(int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSetHVPairCutOffPercentValue(int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSetOverlap_HV_Util_Diff_CutOffPercent(int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSetPart_Material_Util_CutOff(int CutOffPercent);

        /// <summary>
        /// Each Inq stub passes the address of the caller's variable, and the native call writes
        /// the current setting into it. C# requires that variable to be assigned before the call,
        /// even though its old value is overwritten.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NInqOverlapPairJumpStep(ref int JumpStep);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NInqOverlapPairCutOffPercentValue(ref int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NInqHVPairCutOffPercentValue(ref int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NInqOverlap_HV_Util_Diff_CutOffPercent(ref int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NInqPart_Material_Util_CutOff(ref int CutOffPercent);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetClusterUnifiedGeometry(Bool ifUnifiedGeometry);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgElementNameInUDCProfile(string UDCElementName);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetClusterPreferCommonEdge(Bool ifCommonEdgePrefer);

        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetIfMirrorElement(string ElementName, Bool ifMirror);
        #endregion




    }

}
