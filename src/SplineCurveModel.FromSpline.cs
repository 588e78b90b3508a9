/*
 * Builds a NurbCurve3d model of an AutoCAD spline in the spline's own plane. The plane comes from
 * the points at parameters 0, 1 and 2. The curve is rebuilt from the fit points when the spline
 * has them, and otherwise from its degree, knots and control points, plus weights when it is
 * rational. ComputeModel runs last, after the plane, normal and curve are set.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;

    public sealed partial class SplineCurveModel
    {
        private Point3d firstPoint;
        private Point3d secondPoint;
        private Point3d thirdPoint;
        private Vector3d normal;
        private Plane plane;
        private NurbCurve3d curve;
        private Tolerance tolerance = new Tolerance(1E-06, 1E-06);

        public SplineCurveModel(Spline spline)
        {
            // The arcs from AskArc span parameters 0 to 2, so these three points are the start,
            // the middle of the curve and the end.
            this.plane = new Plane(spline.GetPointAtParameter(0.0), spline.GetPointAtParameter(1.0), spline.GetPointAtParameter(2.0));
            this.normal = this.plane.Normal;
            if (spline.HasFitData)
            {
                FitData fitData = spline.FitData;
                if (fitData.TangentsExist)
                {
                    Vector3dCollection vectorVs = new Vector3dCollection(2);
                    vectorVs.Add(fitData.StartTangent);
                    vectorVs.Add(fitData.EndTangent);
                    this.curve = new NurbCurve3d(fitData.GetFitPoints(), vectorVs, spline.IsPeriodic);
                }
                else
                {
                    // Zero vectors with both flags false leave the end tangents undefined.
                    this.curve = new NurbCurve3d(fitData.GetFitPoints(), new Vector3d(), new Vector3d(), false, false);
                }
            }
            else
            {
                NurbsData nurbsData = spline.NurbsData;
                DoubleCollection knots = nurbsData.GetKnots();
                // The knots are copied one by one because the NurbCurve3d constructors take a
                // KnotCollection, not a DoubleCollection.
                KnotCollection knotCollection = new KnotCollection();
                foreach (double k in knots)
                {
                    knotCollection.Add(k);
                }
                Point3dCollection controlPoints = nurbsData.GetControlPoints();
                if (nurbsData.Rational)
                {
                    DoubleCollection weights = nurbsData.GetWeights();
                    this.curve = new NurbCurve3d(nurbsData.Degree, knotCollection, controlPoints, weights, nurbsData.Periodic);
                }
                else
                {
                    this.curve = new NurbCurve3d(nurbsData.Degree, knotCollection, controlPoints, nurbsData.Periodic);
                }

            }
            this.ComputeModel();
        }
    }
}
