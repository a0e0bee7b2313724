using SelroLiaDataUtils = SelroLia.Nesting.Data.SelroLiaDataUtils;
using System.Runtime.InteropServices;

namespace SelroLia.Nesting.NestLib
{
    /// <summary>
    /// Static P/Invoke switches on n64dll.dll that set how part grids are generated and fitted;
    /// they share engine state with the GeometryUtil bindings. The Bool-taking setters apply
    /// engine-wide, while those taking a PartName apply only to the named part, so that part's name
    /// must match the one its geometry was registered under. Their order relative to nesting runs
    /// is not fixed by these declarations.
    /// </summary>
    public class GridApi
    {
        /// <summary>
        /// to set single part grid generation
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetSinglePartGridParams(Bool ifsinglePartGrid);

        /// <summary>
        /// To set grid generation method: old or new
        /// </summary>
        /// <returns>returns 0 if succeeded</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetGridGenMethod(int method);

        /// <summary>
        /// to set particular part as free part to get free rotated grids
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetPartFreeRotation(string PartName);

        /// <summary>
        /// Per-part counterpart of NSetSinglePartGridParams; takes the part name plus the flag and,
        /// unlike the documented setters here, carries no stated return contract.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetSinglePartGrid(string PartName, Bool ifSinglePartGrid);

        /// <summary>
        /// Single engine-wide flag; no return contract is documented for this call.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNestFillerWithMainQty(Bool ifNestFillerWithMainQty);


        /// <summary>
        /// Single engine-wide flag that toggles common-edge proximity during grid fitting.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetEnableComnEdgeProximityForGridFit(Bool IfCEProximityWithGrid);


        /// <summary>
        /// Per-part flag; PartName selects which part prefers common-edge pairing when grids are
        /// paired.
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetPreferComnEdgeForGridPairing(string PartName, Bool ifCEdgePrefer_Grid);


        /// <summary>
        /// to set Disable_Best_Dirn_For_Grid
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetDisableBestNestingDirnForGrid(Bool ifDisableBestNestingDirnForGrid);

        /// <summary>
        /// to set output of nested grid details
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetOutPutNestedGridDetails(Bool ifGridDetails);
    }
}
