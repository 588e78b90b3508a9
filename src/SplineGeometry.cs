namespace App.Singletons
{
    using Autodesk.AutoCAD.Geometry;

    // The model curve of a plain quadratic arc: a piece of its parabola reaching past both ends of the arc.
    public sealed partial class SplineGeometry
    {
        private Point3d thirdPoint;
        private double start;
        private double end = 1.0;

        public Plane Plane { get { return this.plane; } }
        public Vector3d Normal { get { return this.normal; } }
        public NurbCurve3d Curve { get { return this.curve; } }

        public Vector3d GetTangentAt(Point3d point)
        {
            return this.curve.GetClosestPointTo(point).GetDerivative(1);
        }

        // each call reaches as far again past both ends
        public void Widen()
        {
            this.curve = SplineCurveModel.Widen(this.firstPoint, this.secondPoint, this.thirdPoint, 1.0, ref this.start, ref this.end);
        }

        private void ComputeGeometry()
        {
            this.firstPoint = this.curve.GetControlPointAt(0);
            this.secondPoint = this.curve.GetControlPointAt(1);
            this.thirdPoint = this.curve.GetControlPointAt(2);
            this.Widen();
        }
    }
}
