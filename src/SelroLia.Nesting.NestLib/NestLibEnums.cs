namespace SelroLia.Nesting.NestLib
{
    public enum ProgressCallBack
    {
        PROGRESS_NG = 1
    }

    public enum NestingErrorType
    {
    }

    public enum NestErrorMessageType
    {
    }

    public enum WhomToInform
    {
    }

    /// <summary>
    /// Same numbering as SNNestingCorner.
    /// </summary>
    public enum NestStartCorner
    {
        CORNER_LOWER_LEFT = 1,
        CORNER_LOWER_RIGHT,
        CORNER_UPPER_RIGHT,
        CORNER_UPPER_LEFT
    }

    /// <summary>
    /// Character codes of 'X' and 'Y', as in CuttingDirection.
    /// </summary>
    public enum NestingDirection
    {
        X_DIRN = 88,
        Y_DIRN = 89
    }

    /// <summary>
    /// The boundary member is spelt with U+00C0, as DataLoader calls it.
    /// </summary>
    public enum ProfileType
    {
        PÀRT_BOUNDARY = 1,
        HOLE_PROFILE = 2
    }

    public enum ProfileSubType
    {
    }

    public enum SequenceMethod
    {
        SORT_BY_AREA = 1
    }

    public enum PartInPart
    {
        NEST_PIP_OFF = 0,
        NEST_PIP_ON = 1
    }

    /// <summary>
    /// NO_OVERTURN is the value that allows mirroring; DataLoader passes it when OverturnAllowed.
    /// </summary>
    public enum MirrorType
    {
        NO_MIRROR = 0,
        NO_OVERTURN = 1
    }

    public enum NestType
    {
        FRESH_NEST = 1
    }

    public enum OptimizerType
    {
        OPT_BASE,
        OPT_GRID,
        OPT_BACK_TRACK
    }
}
