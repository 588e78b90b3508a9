/*
 * Provides shared angle constants in radians, the world origin, the axis unit vectors and a
 * midpoint helper that the commands and jigs use to place points between an arc's ends.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class GeometryConstants
    {
        public const double Pi = 3.141592653589793;
        public const double HalfPi = 1.5707963267948966;
        public const double TwoPi = 6.283185307179586;
        public const double Zero = 0.0;
        public const double QuarterPi = 0.7853981633974483;
        /// <summary>
        /// RightAngle equals HalfPi, HalfTurn equals Pi and FullTurn equals TwoPi, so each pair is
        /// interchangeable.
        /// </summary>
        public const double RightAngle = 1.5707963267948966;
        public const double ThreeQuarterPi = 2.356194490192345;
        public const double HalfTurn = 3.141592653589793;
        public const double FiveQuarterPi = 3.9269908169872414;
        public const double ThreeHalfPi = 4.71238898038469;
        public const double SevenQuarterPi = 5.497787143782138;
        public const double FullTurn = 6.283185307179586;

        public static readonly Point3d Origin = new Point3d(0.0, 0.0, 0.0);
        public static readonly Vector3d UnitX = new Vector3d(1.0, 0.0, 0.0);
        public static readonly Vector3d UnitY = new Vector3d(0.0, 1.0, 0.0);
        public static readonly Vector3d UnitZ = new Vector3d(0.0, 0.0, 1.0);

        /// <summary>
        /// Adds half the vector from first to second, so (0,0,0) and (4,2,0) give (2,1,0).
        /// </summary>
        public static Point3d MidPoint(Point3d first, Point3d second)
        {
            return first + first.GetVectorTo(second) * 0.5;
        }
    }
}
