/*
 * Builds the model from a single-span rational arc from (1, 0) to (0, 1) and checks the
 * NurbCurve3d it holds: that it reaches past both ends of the arc, reaches further after Widen,
 * and stays on the arc's own conic. The circle's weight is sqrt(1/2). On the hyperbola the check
 * is that repeated widening stays on the branch that holds the arc.
 */
namespace App.Singletons.Tests
{
    using System;
    using System.Linq;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Xunit;
    using static CommandTests;

    // The model curve that the end-point jigs drag along: a piece of the arc's conic reaching past its ends.
    public class SplineCurveModelTests
    {
        [Fact]
        public void OnAQuarterCircleTheModelReachesPastBothEndsAndFurtherWhenWidened()
        {
            SplineCurveModel model = new SplineCurveModel(Arc(Math.Sqrt(0.5)));
            Point3d[] first = Ends(model.Curve);
            // A negative angle at the start means the curve has gone past (1, 0) below the x axis,
            // and an angle over pi / 2 at the end means it has gone past (0, 1).
            Assert.True(Math.Atan2(first[0].Y, first[0].X) < 0.0 && Math.Atan2(first[1].Y, first[1].X) > Math.PI / 2.0);
            model.Widen();
            Point3d[] widened = Ends(model.Curve);
            Assert.True(widened[0].DistanceTo(P(1, 0)) > first[0].DistanceTo(P(1, 0)) && widened[1].DistanceTo(P(0, 1)) > first[1].DistanceTo(P(0, 1)));
            // Every sample is on the unit circle, to 9 places.
            Assert.All(Samples(model.Curve), p => Assert.Equal(1.0, p.DistanceTo(P(0, 0)), 9));
        }

        // (x - 1)(y - 1) = (x + y - 1)^2 / 16 has its centre at (7/6, 7/6): the arc's branch lies where x + y < 7/3
        [Fact]
        public void OnAHyperbolaTheModelStaysOnTheArcsBranch()
        {
            SplineCurveModel model = new SplineCurveModel(Arc(2.0));
            for (int i = 0; i < 4; i++)
            {
                // Weight 2 gives reach sqrt(0.75), about 0.866, so start never gets below 0.5 -
                // 0.866 = -0.366, where the weights sum to nought.
                model.Widen();
            }
            Assert.True(Ends(model.Curve)[0].DistanceTo(P(1, 0)) > 3.0);
            // The tolerance grows with the squared distance from the origin, because the samples
            // run far out along the branch.
            Assert.All(Samples(model.Curve), p => Assert.True(p.X + p.Y < 7.0 / 3.0 && Math.Abs((p.X - 1) * (p.Y - 1) - Math.Pow(p.X + p.Y - 1, 2) / 16) < 1E-6 * (1 + p.X * p.X + p.Y * p.Y), p.ToString()));
        }

        // from (1, 0) to (0, 1) with its tangents meeting at (1, 1)
        private static Spline Arc(double weight)
        {
            Point3dCollection points = new Point3dCollection { P(1, 0), P(1, 1), P(0, 1) };
            // One knot span, running from 0 to 2.
            DoubleCollection knots = new DoubleCollection { 0, 0, 0, 2, 2, 2 };
            return new Spline(2, true, false, false, points, knots, new DoubleCollection { 1, weight, 1 }, 0, 0);
        }

        private static Point3d[] Ends(NurbCurve3d curve)
        {
            return new[] { curve.EvaluatePoint(curve.StartParameter), curve.EvaluatePoint(curve.EndParameter) };
        }

        private static Point3d[] Samples(NurbCurve3d curve)
        {
            return Enumerable.Range(0, 201).Select(i => curve.EvaluatePoint(curve.StartParameter + (curve.EndParameter - curve.StartParameter) * i / 200)).ToArray();
        }
    }
}
