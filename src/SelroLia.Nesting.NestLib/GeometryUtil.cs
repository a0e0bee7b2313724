using System.Linq;
using SelroLiaDataUtils = SelroLia.Nesting.Data.SelroLiaDataUtils;
using System.Runtime.InteropServices;

namespace SelroLia.Nesting.NestLib
{
    public class GeometryUtil
    {
        /// <summary>
        /// To indicate start of adding geometry
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGeomStart();

        /// <summary>
        /// To indicate start of adding primitives
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPrimsStart();

        /// <summary>
        /// To indicate start of profiles
        /// </summary>      
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgProfsStart(Bool IfArrangeProfiles);

        /// <summary>
        /// To indicate start of increments
        /// </summary>      
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgIncrementStart();

        /// <summary>
        /// To indicate end of increments
        /// </summary>      
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgIncrementEnd();

        /// <summary>
        /// To indicate start of adding grid points
        /// </summary>      
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGridPointsStart();

        /// <summary>
        /// To indicate end of adding grid points
        /// </summary>      
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGridPointsEnd();

        /// <summary>
        /// To add grid points for selectec profile
        /// </summary>     
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddGridPoints
            (
            int arraySize,
            double[] arrayXCood,
            double[] arrayYCood,
            double[] arrayAngle
            );
        
        /// <summary>
        /// To indicate start of punch profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPunchProfsStart();

        /// <summary>
        /// To indicate start of closed profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedProfStart(ProfileType ProfileType);

        /// <summary>
        /// To indicate start of cosed punch profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedPunchProfStart();

        /// <summary>
        /// To indicate start of leadins
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgLeadinsStart(ProfileType LeadinType, double Angle);

        /// <summary>
        /// To change the cutter diameter
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgChangeCutterDia(double CutterDiameter);

        /// <summary>
        /// To add a line primitive
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddLine
            (
            double StartPointX,
            double StartPointY,
            double EndPointX, 
            double EndPointY
            );

        /// <summary>
        /// To add an arc primitive
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddArc
            (
            double CentreX,
            double CentreY,
            double StartX,
            double StartY,
            double IncludedAngle
            );

        /// <summary>
        /// To add a circle primitive
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddCircle
            (
            double CentreX,
            double CentreY,
            double Radius
            );

        /// <summary>
        /// To add an entity type for extension
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddEntityType(int entityType);

        /// <summary>
        /// To add an entity extension value
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddEntityExtension(int entityType, double entityExtension);

        /// <summary>
        /// To add an entity offset value
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddEntityOffset(double entityOffset);

        /// <summary>
        /// To indicate end of adding primitives
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPrimsEnd();

        /// <summary>
        /// To indicate end of adding profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgProfsEnd();

        /// <summary>
        /// To indicate end of punch profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPunchProfsEnd();

        /// <summary>
        /// To indicate end of closed profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedProfEnd();

        /// <summary>
        /// To indicate end of cosed punch profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedPunchProfEnd();

        /// <summary>
        /// To indicate end of adding leadins
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgLeadinsEnd();

        /// <summary>
        /// To indicate end of geometry data
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGeomEnd();

        /// <summary>
        /// To start geom selection for querying
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgStartGetGeom();

        /// <summary>
        /// to indicate end of geom querying
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgEndGetGeom();

        //This fn should be called after the NDwgStartGetGeom fn and before calling the NDwgEndGetGeom fn
        //this function will be used to get the geometry data (profiles) of a particular part
        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgStartGetGeomProfile
            (
            string GeomName,
            ProfileSubType ProfileSubType,
            ref int NoProfiles,
            ref double ExtLLX,
            ref double ExtLLY,
            ref double ExtURX,
            ref double ExtURY
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileEntities
            (
            int ProfileIndex,
            ref int ProfileType,
            ref int NoEntities
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetLeadProfileAngle
            (
            int ProfileIndex,
            ref double LeadAngle
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileEntityType
            (
            int ProfileIndex,
            int EntityIndex,
            ref int EntityType
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileGridPoint
            (
            int GridListIndex,
            int GridPointIndex,
            ref double XCood,
            ref double YCood,
            ref double GridAng
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileEntityLine
            (
            int ProfileIndex,
            int EntityIndex,
            ref double StartX,
            ref double StartY,
            ref double EndX,
            ref double EndY
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileEntityArc
            (
            int ProfileIndex,
            int EntityIndex,
            ref double CentreX,
            ref double CentreY,
            ref double StartX,
            ref double StartY,
            ref double IncludedAngle
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgGetGeomProfileEntityCircle
            (
            int ProfileIndex,
            int EntityIndex,
            ref double CentreX,
            ref double CentreY,
            ref double radius
            );

        /// <summary>
        /// returns 0 if succeeded
        /// </summary>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgEndGetGeomProfile();

        /// <summary>
        /// To indicate start of geom profiles for a cluster
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClusterGeomStart();


        /// <summary>
        /// To indicate start of leadins for a cluster
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClusterLeadinsStart(ProfileType LeadinType, double Angle);

        /// <summary>
        /// To indicate end of leadins for a cluster
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClusterLeadinsEnd();

        /// <summary>
        /// To indicate end of geom profiles for a cluster
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClusterGeomEnd();

        /// <summary>
        /// to read geom from DWG file using callback
        /// </summary>
        /// <returns>returns 0 if succeeded</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NReadGeometryFromDwg(string PartName, FPtrGeometryFromDwgCB cb);
        
        /// <summary>
        /// PART CHATTELS CODE
        ///  TO INDICATE START OF THE QPROFILES
        /// </summary>
        /// <returns></returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgQProfsStart();

        /// <summary>
        /// PART CHATTELS CODE
        ///  TO INDICATE START OF A CLOSED QPROFILE
        /// </summary>
        /// <returns></returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedQProfStart(ProfileType type);

        /// <summary>
        /// PART CHATTELS CODE
        ///  TO INDICATE END OF A CLOSED QPROFILE
        /// </summary>
        /// <returns></returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgClosedQProfEnd();

        /// <summary>
        /// PART CHATTELS CODE
        ///  TO INDICATE END OF THE QPROFILES
        /// </summary>
        /// <returns></returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgQProfsEnd();


        /// <summary>
        /// To Set the cam params
        /// </summary>
        /// <returns></returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgSetCPGParams(double Acceleration,
        double FeedRate);


        /// <summary>
        /// To add twist point
        /// </summary> 
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddTwistPoint
            (
            double TwistPointX,
            double TwistPointY,
            double DwellTime
            );

        /// <summary>
        /// To add dwell point
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddDwellPoint
            (
            double DwellPointX,
            double DwellPointY,
            double DwellTime
            );

        /// <summary>
        /// To start adding pierce point
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPiercePointStart();

        /// <summary>
        /// To end adding pierce point
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPiercePointEnd();

        /// <summary>
        /// To start adding pierce point profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPiercePointProfStart(int PiercePointProfType);

        /// <summary>
        /// To end adding pierce point profiles
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgPiercePointProfEnd();

        /// <summary>
        /// To set pierce point profile offset
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgSetPiercePointProfOffset(double ProfOffset);

        /// <summary>
        /// To add pierce pts
        /// </summary>
        /// <returns>0 if succeeded else a negative number</returns>
        [DllImport("n64dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NDwgAddPiercePoint
            (
            int ifXYSpacing,
            double PartSpacingInXDirection,
            double PartSpacingInYDirection
            );

    }
}
