/*
 * Enums and one callback delegate that mirror a native nesting library's integer constants. Each
 * value crosses the interop boundary as a plain integer, so an explicit number here must match the
 * number the native side expects. Members without an explicit value take the previous member's
 * value plus one, or zero when they come first.
 */
using System.Runtime.InteropServices;

namespace SelroLia.Nesting.NestLib
{
    public enum AngleRotationMethodType
    {
        /// <summary>
        /// STEP, ANGLE_LIST and FREE are fixed at 0, 1 and 2, so inserting a member above them does
        /// not shift their values.
        /// </summary>
        ROT_ANGLE_METHOD_STEP = 0,
        ROT_ANGLE_METHOD_ANGLE_LIST = 1,
        ROT_ANGLE_METHOD_FREE = 2
    }

    public enum Bool
    {
        TRUE = 1,
        FALSE = 0
    }

    public enum CPGPathOptimizationOption
    {
        /// <summary>
        /// Implicit values: NO_OPTIMISATION is 0, OPTIMISATION is 1 and AUTO_OPTIMISATION is 2.
        /// </summary>
        NO_OPTIMISATION,
        OPTIMISATION,
        AUTO_OPTIMISATION
    }

    public enum CallBack
    {
        NEST_ERROR_HANDLER_CB = 1,
        NEST_PROGRESS_FUNCTION_CB = 2,
        NEST_NEW_PART_GEOM_HANDLE_CB = 3,
        NEST_NEW_SHEET_GEOM_HANDLE_CB = 4,
        NEST_SET_NESTED_SHEET_RESULT_CB = 5,
        /// <summary>
        /// NEST_SET_NESTED_ORDER_RESULT_CB and NEST_SET_SEQUENCE_RESULT_CB both equal 6, so they
        /// are one value at runtime and cannot be told apart by a switch or by converting the value
        /// back to a name.
        /// </summary>
        NEST_SET_NESTED_ORDER_RESULT_CB = 6,
        NEST_SET_SEQUENCE_RESULT_CB = 6,
        NEST_CLUSTER_LEAD_GEOM_HANDLE_CB = 7,
        NEST_SET_READ_PART_DATA_CB = 8,
        NEST_SET_WRITE_PART_DATA_CB = 9
    }

    public enum CallingProcessId
    {
        NEST_APP32 = 1,
        NEST_DLL16 = 2,
        NEST_GTDLL = 3
    }

    public enum CellMapFileType
    {
        NEST_CMAP_FILE_CMP = 1,
        NEST_CMAP_FILE_EXT = 2,
        NEST_CMAP_FILE_PIP = 3,
        NEST_CMAP_FILE_CMC = 4,
        NEST_CMAP_FILE_EXC = 5,
        NEST_CMAP_FILE_PHP = 6,
        NEST_CMAP_FILE_EXP = 7,
        /// <summary>
        /// The numbering jumps from 7 to 10 here, and CMP1 to CMP7 then run consecutively from 10
        /// to 16.
        /// </summary>
        NEST_CMAP_FILE_CMP1 = 10,
        NEST_CMAP_FILE_CMP2 = 11,
        NEST_CMAP_FILE_CMP3 = 12,
        NEST_CMAP_FILE_CMP4 = 13,
        NEST_CMAP_FILE_CMP5 = 14,
        NEST_CMAP_FILE_CMP6 = 15,
        NEST_CMAP_FILE_CMP7 = 16
    }

    public enum CellMapType
    {
        /// <summary>
        /// Numbering starts at 1, so COMMON_EDGE is 2, COMMON_PUNCH is 3 and MASKED is 4.
        /// </summary>
        NEST_CELLMAP_NORMAL = 1,
        NEST_CELLMAP_COMMON_EDGE,
        NEST_CELLMAP_COMMON_PUNCH,
        NEST_CELLMAP_MASKED
    }

    public enum ClusterElementType
    {
        NCLUSTER_PART_ELEMENT = 2,
        NCLUSTER_CLUSTER_ELEMENT = 3
    }

    public enum ClusterType
    {
        NCLUSTER_AUTO_VERTICAL = 1,
        NCLUSTER_AUTO_HORIZONTAL = 2,
        NCLUSTER_AUTO_BEST = 3,
        NCLUSTER_USER_DEFINED = 4,
        NCLUSTER_RECT_MATRIX = 5,
        NCLUSTER_GRID = 6,
        NCLUSTER_AUTO_OVERLAP = 7,
        NCLUSTER_AUTO_NOPITCH = 8,
        NCLUSTER_SINGLE_GRID = 9,
        NCLUSTER_AUTO_STAGGERED = 10,
        NCLUSTER_BEST_OF_ALL = 11,
        NCLUSTER_IMP_OVERLAP = 12,
        NCLUSTER_ADV_OVERLAP = 13,
        NCLUSTER_ADV_OVERLAP2 = 14
    }

    public enum CommitActionType
    {
        COMMIT_THIS_ORIENTATION = 0,
        COMMIT_MY_ORIENTATION = 1,
        COMMIT_RETRY_THIS_PART = 2,
        COMMIT_DROP_THIS_PART = 3,
        COMMIT_DEFAULT = 4,
        COMMIT_RETRY_THIS_ORIENTATION = 5,
        COMMIT_DROP_THIS_ORIENTATION = 6
    }

    public enum CommonToolType
    {
        /// <summary>
        /// COMMONTOOL_DEFAULT is 0, COMMONEDGE is 1 and COMMONPUNCH is 2. The direction variants
        /// jump to 21 and 31. DataLoader chooses between the first two.
        /// </summary>
        COMMONTOOL_DEFAULT,
        COMMONEDGE,
        COMMONPUNCH,
        COMMONPUNCH_VERT_DIRN = 21,
        COMMONPUNCH_HORZ_DIRN = 31
    }

    public enum CornerBeingTried
    {
        USER_DEFINED_CORNER = 1,
        CORNER_FLIPPED,
        CORNER_INVERTED,
        CORNER_DIAGONAL
    }

    public enum CornerType
    {
        OFF_FILLET_EXTN = 1,
        OFF_LINEAR_EXTN,
        OFF_CHAMFER_EXTN
    }

    public enum CuttingDirection
    {
        /// <summary>
        /// Values must stay exactly as written, since they are passed through unchanged.
        /// GrainDirection below uses the same three numbers.
        /// </summary>
        NEST_HORIZONTAL_DIRN = 88,
        NEST_VERTICAL_DIRN = 89,
        NEST_NO_DIRN = 78
    }

    public enum CuttingSeqToolOption
    {
        BLADE_CUTTING = 1,
        WIRE_SAW_CUTTING = 2
    }

    public enum EntityType
    {
        NEST_ENTITY_TYPE_LINE = 4,
        NEST_ENTITY_TYPE_CIRCLE = 5,
        NEST_ENTITY_TYPE_CIRCARC = 6
    }

    /// <summary>
    /// Sheet and part members share numbers (SHEET_EDGE_1 and PART_EDGE_1 are both 1), so a value
    /// alone does not tell which kind of edge it names.
    /// </summary>
    public enum EntityType1
    {
        SHEET_EDGE_1 = 1,
        SHEET_EDGE_2 = 2,
        PART_EDGE_1 = 1,
        PART_EDGE_2 = 2,
        PART_EDGE_3 = 3
    }

    public enum ExactDistanceType
    {
        EXACT_OFF = 0,
        EXACT_ON = 1,
        INTELL_EX = 2
    }

    /// <summary>
    /// Marshalled as a Cdecl function pointer, so native code can call back into managed code. It
    /// takes no arguments and returns an int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FPtrOverlapErrorHandlerCB();

    public enum FitType
    {
        QUICKEST_FFIT = 1,
        CENTRE_OF_GRAVITY_FFIT = 2,
        GRID_FIT = 3,
        CG2_FFIT = 4,
        ADV_GRID_FIT = 5
    }

    public enum GrainDirection
    {
        GRAIN_HORIZONTAL_DIRN = 88,
        GRAIN_VERTICAL_DIRN = 89,
        GRAIN_NO_DIRN = 78
    }

    public enum GridType
    {
        GRID_NORMAL = 1,
        GRID_COMPACT = 2
    }

    public enum GroupMemberStatus
    {
        /// <summary>
        /// Statuses are negative (-1 and -2), which keeps them apart from non-negative numbers used
        /// elsewhere in the same field.
        /// </summary>
        NGROUP_GROUP_MEMBER_NONEST = -1,
        NGROUP_GROUP_MEMBER_NEST = -2
    }

    public enum GroupType
    {
        NGROUP_ON_ONE_SHEET = 1,
        NGROUP_OVER_ALL_SHEET = 2
    }

    public enum IFMType
    {
        UNIQUE_SHEET_FORECASTER = 1,
        COMBINATORIAL_SHEET_FORECASTER
    }

    public enum IfGroup
    {
        NGROUP_PART,
        NGROUP_GROUP
    }

    public enum IntersectingProfile
    {
        /// <summary>
        /// NONX is 0, followed by the two intersecting variants at 1 and 2.
        /// </summary>
        NEST_NONX_PROFILE = 0,
        NEST_X_PROFILE_AUTO_LEADIN,
        NEST_X_PROFILE_NOAUTO_LEADIN
    }
}
