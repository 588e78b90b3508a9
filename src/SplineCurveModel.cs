namespace App.Singletons
{
    using Autodesk.AutoCAD.Geometry;
    using System;

    // The model curve: a piece of the arc's own conic, the rational quadratic through its three control points,
    // reaching past both ends of the arc. Its parameter t runs from 0 to 1 on the arc and goes on along the conic.
    public sealed partial class SplineCurveModel
    {
        private double weight;
        private double start;
        private double end = 1.0;

        public Plane Plane { get { return this.plane; } }
        public Vector3d Normal { get { return this.normal; } }
        public Tolerance Tolerance { get { return this.tolerance; } }
        public NurbCurve3d Curve { get { return this.curve; } }

        public Vector3d GetTangentAt(Point3d point)
        {
            return this.curve.GetClosestPointTo(point).GetDerivative(1);
        }

        // The conic's point on the segment from one point to the other: the line meets the conic at the roots t of
        // q0 (1 - t)^2 + 2 q1 t (1 - t) + q2 t^2, where qi is the weighted side of control point i from the line,
        // and at most one of the two lies on the segment.
        public Point3d GetPointBetween(Point3d from, Point3d to, Tolerance tolerance)
        {
            Vector3d along = from.GetVectorTo(to);
            double q0 = this.Side(this.firstPoint, from, along), q1 = this.weight * this.Side(this.secondPoint, from, along), q2 = this.Side(this.thirdPoint, from, along);
            double a = q0 - 2.0 * q1 + q2, b = 2.0 * (q1 - q0);
            double q = -0.5 * (b + (b < 0.0 ? -1.0 : 1.0) * Math.Sqrt(b * b - 4.0 * a * q0));
            Point3d point = this.PointAt(q / a);
            return point.DistanceTo(from) + point.DistanceTo(to) <= along.Length + tolerance.EqualPoint ? point : this.PointAt(q0 / q);
        }

        public void Widen()
        {
            this.curve = Widen(this.firstPoint, this.secondPoint, this.thirdPoint, this.weight, ref this.start, ref this.end);
        }

        // The piece of conic from start to end reaches as far again past both ends. On a hyperbola (weight over 1) the
        // sum of the weights, 1 - 2 (1 - w) t (1 - t), is nought at t = 1/2 -+ reach: the piece stays on the arc's branch
        // between. It is one rational quadratic, whose control points and weights are the blossoms at (start, start),
        // (start, end) and (end, end).
        internal static NurbCurve3d Widen(Point3d first, Point3d second, Point3d third, double weight, ref double start, ref double end)
        {
            double reach = weight > 1.0 ? Math.Sqrt(0.25 + 0.5 / (weight - 1.0)) : double.PositiveInfinity;
            double step = end - start;
            start = Math.Max(start - step, (start + 0.5 - reach) / 2.0);
            end = Math.Min(end + step, (end + 0.5 + reach) / 2.0);
            Point3dCollection points = new Point3dCollection();
            DoubleCollection weights = new DoubleCollection();
            foreach (double[] uv in new[] { new[] { start, start }, new[] { start, end }, new[] { end, end } })
            {
                double sum;
                points.Add(Blossom(first, second, third, weight, uv[0], uv[1], out sum));
                weights.Add(sum);
            }
            return new NurbCurve3d(2, new KnotCollection { 0.0, 0.0, 0.0, 1.0, 1.0, 1.0 }, points, weights, false);
        }

        // The blossom of the quadratic with end weights 1: at (t, t) the point at t; sum is the weight there.
        private static Point3d Blossom(Point3d first, Point3d second, Point3d third, double weight, double u, double v, out double sum)
        {
            double middle = ((1.0 - u) * v + u * (1.0 - v)) * weight, last = u * v;
            sum = (1.0 - u) * (1.0 - v) + middle + last;
            return first + (first.GetVectorTo(second) * middle + first.GetVectorTo(third) * last) / sum;
        }

        // the arc with end weights 1: w1 / sqrt(w0 w2) draws the same conic
        private void ComputeModel()
        {
            this.firstPoint = this.curve.GetControlPointAt(0);
            this.secondPoint = this.curve.GetControlPointAt(1);
            this.thirdPoint = this.curve.GetControlPointAt(2);
            this.weight = this.curve.GetWeightAt(1) / Math.Sqrt(this.curve.GetWeightAt(0) * this.curve.GetWeightAt(2));
            this.Widen();
        }

        private Point3d PointAt(double t)
        {
            return Blossom(this.firstPoint, this.secondPoint, this.thirdPoint, this.weight, t, t, out _);
        }

        private double Side(Point3d point, Point3d from, Vector3d along)
        {
            return from.GetVectorTo(point).CrossProduct(along).DotProduct(this.normal);
        }
    }
}
