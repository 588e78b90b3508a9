// Stand-in for AutoCAD's Geometry namespace (AutoCAD can't be had here): called members only, computed for real.
namespace Autodesk.AutoCAD.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { this.X = x; this.Y = y; this.Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Length { get { return Math.Sqrt(this.DotProduct(this)); } }

        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator *(Vector3d a, double factor) { return new Vector3d(a.X * factor, a.Y * factor, a.Z * factor); }
        public static Vector3d operator /(Vector3d a, double divisor) { return a * (1.0 / divisor); }

        public Vector3d MultiplyBy(double factor) { return this * factor; }
        public double DotProduct(Vector3d v) { return this.X * v.X + this.Y * v.Y + this.Z * v.Z; }
        public Vector3d CrossProduct(Vector3d v) { return new Vector3d(this.Y * v.Z - this.Z * v.Y, this.Z * v.X - this.X * v.Z, this.X * v.Y - this.Y * v.X); }
        public Vector3d GetNormal() { return this / this.Length; }

        public Vector3d TransformBy(Matrix3d matrix)
        {
            double[] v = matrix.Apply(this.X, this.Y, this.Z, 0.0);
            return new Vector3d(v[0], v[1], v[2]);
        }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { this.X = x; this.Y = y; this.Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }

        public Vector3d GetVectorTo(Point3d p) { return new Vector3d(p.X - this.X, p.Y - this.Y, p.Z - this.Z); }
        public double DistanceTo(Point3d p) { return this.GetVectorTo(p).Length; }
        public bool IsEqualTo(Point3d p) { return this.DistanceTo(p) <= 1E-10; }

        // along the direction onto the plane
        public Point3d Project(Plane plane, Vector3d direction)
        {
            return this + direction * (this.GetVectorTo(plane.PointOnPlane).DotProduct(plane.Normal) / direction.DotProduct(plane.Normal));
        }

        public Point3d TransformBy(Matrix3d matrix)
        {
            double[] p = matrix.Apply(this.X, this.Y, this.Z, 1.0);
            return new Point3d(p[0], p[1], p[2]);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.######},{1:0.######},{2:0.######})", this.X, this.Y, this.Z);
        }
    }

    public struct Matrix3d
    {
        private readonly double[] rows;

        // 16 numbers, row by row; the translation stands in the last column
        public Matrix3d(double[] rows) { this.rows = rows; }

        public static Matrix3d Identity { get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); } }

        internal double[] Apply(double x, double y, double z, double w)
        {
            double[] m = this.rows;
            return new[] { m[0] * x + m[1] * y + m[2] * z + m[3] * w, m[4] * x + m[5] * y + m[6] * z + m[7] * w, m[8] * x + m[9] * y + m[10] * z + m[11] * w };
        }
    }

    public struct Tolerance
    {
        /// <summary>
        /// The first argument is dropped, so only the point tolerance is kept, unlike AutoCAD,
        /// which keeps both and offers EqualVector too.
        /// </summary>
        public Tolerance(double equalVector, double equalPoint) { this.EqualPoint = equalPoint; }

        public double EqualPoint { get; }
    }

    public sealed class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            this.PointOnPlane = origin;
            this.Normal = normal.GetNormal();
        }

        public Plane(Point3d first, Point3d second, Point3d third) : this(first, first.GetVectorTo(second).CrossProduct(first.GetVectorTo(third))) { }

        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
    }

    public sealed class Line3d
    {
        private readonly Point3d point;
        private readonly Vector3d direction;

        public Line3d(Point3d point, Vector3d direction)
        {
            this.point = point;
            this.direction = direction;
        }

        // null where the lines are parallel or skew
        public Point3d[] IntersectWith(Line3d other)
        {
            Vector3d across = this.direction.CrossProduct(other.direction);
            Vector3d between = this.point.GetVectorTo(other.point);
            if (across.Length <= 1E-12 * this.direction.Length * other.direction.Length || Math.Abs(between.DotProduct(across)) > 1E-10 * across.Length)
            {
                return null;
            }
            return new[] { this.point + this.direction * (between.CrossProduct(other.direction).DotProduct(across) / across.DotProduct(across)) };
        }
    }

    public class DoubleCollection : List<double> { }

    public sealed class KnotCollection : List<double> { }

    public sealed class Point3dCollection : List<Point3d> { }

    public sealed class Vector3dCollection : List<Vector3d>
    {
        public Vector3dCollection(int capacity) : base(capacity) { }
    }

    public sealed class NurbCurve3d
    {
        internal readonly int Degree;
        internal readonly double[] Knots;
        internal Point3d[] Points;
        internal double[] Weights;

        /// <summary>
        /// The isPeriodic argument is ignored, so a periodic curve is built as an open one, unlike
        /// AutoCAD.
        /// </summary>
        public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, DoubleCollection weights, bool isPeriodic)
        {
            this.Degree = degree;
            this.Knots = knots.ToArray();
            this.Points = controlPoints.ToArray();
            this.Weights = weights == null ? this.Points.Select(p => 1.0).ToArray() : weights.ToArray();
        }

        public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, bool isPeriodic) : this(degree, knots, controlPoints, null, isPeriodic) { }

        // never reached: the stand-in's splines have no fit data
        public NurbCurve3d(Point3dCollection fitPoints, Vector3dCollection tangents, bool isPeriodic) { throw new NotSupportedException(); }

        /// <summary>
        /// Throws, where AutoCAD would fit a curve through the points with the given end tangents.
        /// </summary>
        public NurbCurve3d(Point3dCollection fitPoints, Vector3d startTangent, Vector3d endTangent, bool startTangentDefined, bool endTangentDefined) { throw new NotSupportedException(); }

        public double StartParameter { get { return this.Knots[this.Degree]; } }
        public double EndParameter { get { return this.Knots[this.Points.Length]; } }

        public Point3d GetControlPointAt(int index) { return this.Points[index]; }
        public double GetWeightAt(int index) { return this.Weights[index]; }

        // de Boor's algorithm on the weighted control points
        public Point3d EvaluatePoint(double value)
        {
            int p = this.Degree, span = p;
            while (span < this.Points.Length - 1 && value >= this.Knots[span + 1])
            {
                span++;
            }
            double[][] d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                Point3d c = this.Points[span - p + j];
                double w = this.Weights[span - p + j];
                d[j] = new[] { c.X * w, c.Y * w, c.Z * w, w };
            }
            for (int r = 1; r <= p; r++)
            {
                for (int j = p; j >= r; j--)
                {
                    int i = span - p + j;
                    double a = (value - this.Knots[i]) / (this.Knots[i + p - r + 1] - this.Knots[i]);
                    d[j] = d[j].Select((x, k) => (1.0 - a) * d[j - 1][k] + a * x).ToArray();
                }
            }
            return new Point3d(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }

        public PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            return new PointOnCurve3d(this.EvaluatePoint, Sampling.Nearest(this.EvaluatePoint, this.StartParameter, this.EndParameter, point));
        }

        internal NurbCurve3d Copy()
        {
            NurbCurve3d copy = (NurbCurve3d)this.MemberwiseClone();
            copy.Points = (Point3d[])this.Points.Clone();
            copy.Weights = (double[])this.Weights.Clone();
            return copy;
        }
    }

    public sealed class PointOnCurve3d
    {
        private readonly Func<double, Point3d> curve;
        private readonly double parameter;

        internal PointOnCurve3d(Func<double, Point3d> curve, double parameter)
        {
            this.curve = curve;
            this.parameter = parameter;
            this.Point = curve(parameter);
        }

        public Point3d Point { get; }

        // the first derivative only, by central difference
        public Vector3d GetDerivative(int order)
        {
            // AutoCAD gives the derivative of whatever order is asked, computed exactly; here a
            // second-order request still returns this estimate of the first derivative.
            const double h = 1E-6;
            return this.curve(this.parameter - h).GetVectorTo(this.curve(this.parameter + h)) / (2.0 * h);
        }
    }

    // the closest point and the arc length, for the curves of both namespaces
    internal static class Sampling
    {
        // The parameter in [start, end] of the point nearest the given one; an end exactly where the end is nearest.
        internal static double Nearest(Func<double, Point3d> curve, double start, double end, Point3d point)
        {
            Func<double, double> distance = t => curve(t).DistanceTo(point);
            double step = (end - start) / 256, best = start;
            for (int i = 1; i <= 256; i++)
            {
                best = distance(start + i * step) < distance(best) ? start + i * step : best;
            }
            // bisection on the sign of (C(t) - point) . C'(t), which is nought where the distance is least
            double low = Math.Max(start, best - step), high = Math.Min(end, best + step), h = 1E-7 * (end - start);
            for (int i = 0; i < 64; i++)
            {
                double middle = (low + high) / 2.0;
                if (point.GetVectorTo(curve(middle)).DotProduct(curve(middle - h).GetVectorTo(curve(middle + h))) < 0.0)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }
            double found = (low + high) / 2.0;
            return distance(start) <= distance(found) ? start : distance(end) <= distance(found) ? end : found;
        }

        internal static double Length(Func<double, Point3d> curve, double start, double end)
        {
            double length = 0.0;
            for (int i = 0; i < 1024; i++)
            {
                // The length is the sum of 1024 chords, so on a curved piece it falls a little
                // short, whereas AutoCAD measures the curve itself to its tolerance.
                length += curve(start + (end - start) * i / 1024).DistanceTo(curve(start + (end - start) * (i + 1) / 1024));
            }
            return length;
        }
    }
}
