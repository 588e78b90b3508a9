namespace App.Singletons.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Xunit;

    // The commands as the stand-in's command line runs them, the words of a test's script being the typed lines.
    public class CommandTests
    {
        /// <summary>
        /// Since echo is off, this holds the prompts and listings but not the typed answers, so a
        /// prompt found here was reached by the script.
        /// </summary>
        private readonly StringWriter printed = new StringWriter();

        [Fact]
        public void ConicaVerticeDragsTheApexOntoTheUcsPlane()
        {
            // The dragged point 5,5,3 comes out as control point (5, 5, 0), dropped onto the UCS
            // plane, and the typed 0.5 becomes the middle weight.
            Spline spline = (Spline)this.Run("CONICAVERTICE 0,0 10,0 0.5 5,5,3").Single();
            AssertPoints(spline, P(0, 0), P(5, 5), P(10, 0));
            Assert.Equal(new[] { 1.0, 0.5, 1.0 }, Enumerable.Range(0, 3).Select(spline.GetWeightAt));
        }

        [Fact]
        public void ConicaPuntoPassesTheArcThroughTheDraggedPoint()
        {
            Spline spline = (Spline)this.Run("CONICAPUNTO 0,0 10,0 0.5 5,2").Single();
            AssertPoints(spline, P(0, 0), P(5, 6), P(10, 0));
            // With weights 1, 0.5, 1 the point at the middle parameter is (P0 + 2w P1 + P2) / (2 +
            // 2w) = (P0 + P1 + P2) / 3, so here x = 15 / 3 = 5 and y = 6 / 3 = 2.
            AssertNear(P(5, 2), spline.GetPointAtParameter((spline.StartParam + spline.EndParam) / 2.0));
        }

        [Fact]
        public void AnEmptyAnswerAtTheDragAddsNothing()
        {
            // The trailing space leaves an empty last line, which the stub reads as a cancelled
            // point, so nothing is added.
            Assert.Empty(this.Run("CONICAVERTICE 0,0 10,0 0.5 "));
            Assert.Contains("Punto de intersección de las tangentes: ", this.printed.ToString());
        }

        [Fact]
        public void AlargaConicaMovesTheStartOfAnEllipticalArc()
        {
            Ellipse ellipse = (Ellipse)this.Run("ELIPSE 0,0 4,0 0.5 0 1.5708 ALARGACONICA 4,0.1 4,-2").Single();
            Point3d start = ellipse.StartPoint;
            // Derivative of (4 cos t, 2 sin t): major half-axis 4, and ratio 0.5 gives 2.
            Vector3d tangent = new Vector3d(-4.0 * Math.Sin(ellipse.StartParam), 2.0 * Math.Cos(ellipse.StartParam), 0.0);
            Assert.Equal(1.0, start.X * start.X / 16.0 + start.Y * start.Y / 4.0, 9);
            Assert.True(start.Y < 0.0);
            // A zero dot product with the tangent makes the new start the foot of the
            // perpendicular from the dragged point (4, -2) onto the ellipse.
            Assert.Equal(0.0, start.GetVectorTo(P(4, -2)).DotProduct(tangent), 6);
            // Only near, because 1.5708 is only near pi / 2.
            AssertNear(P(0, 2), ellipse.EndPoint, 1E-4);
            // With the UCS origin at (10, 0), the same typed points land 10 further along x, and
            // so does the new start.
            Ellipse moved = (Ellipse)this.Run("UCS 10,0 ELIPSE 0,0 4,0 0.5 0 1.5708 ALARGACONICA 4,0.1 4,-2").Single();
            AssertNear(P(start.X + 10.0, start.Y), moved.StartPoint);
        }

        [Fact]
        public void AlargaConicaKeepsARationalArcOnItsConic()
        {
            // Weight sqrt(1/2) makes the arc a quarter of the unit circle, and (-0.28, 0.96) lies
            // on it, since 0.0784 + 0.9216 = 1.
            Spline circle = this.ExtendOnConic(0.70710678, "0,1 -0.28,0.96");
            AssertNear(P(1, 0), circle.StartPoint);
            AssertNear(P(-0.28, 0.96), circle.EndPoint);
            Spline hyperbola = this.ExtendOnConic(2.0, "1,0 3,-5");
            AssertNear(P(0, 1), hyperbola.EndPoint);
        }

        [Fact]
        public void AlargaConicaKeepsAPlainArcOnItsParabola()
        {
            Spline spline = (Spline)this.Run("CONICAVERTICE -1,1 1,1 1 0,-1 ALARGACONICA 1,1 1.5,2.25").Single();
            // The arc is y = x^2 from x = -1 to 1; dragged to (1.5, 2.25) on it, the new middle
            // point (0.25, -1.5) is where the tangents at x = -1 (slope -2) and x = 1.5 (slope 3)
            // meet.
            AssertPoints(spline, P(-1, 1), P(0.25, -1.5), P(1.5, 2.25));
        }

        [Fact]
        public void AnEmptyAnswerAtTheDragShowsTheArcAgainUnchanged()
        {
            Ellipse ellipse = (Ellipse)this.Run("ELIPSE 0,0 4,0 0.5 0 1.5708 ALARGACONICA 4,0.1 ").Single();
            Assert.True(ellipse.Visible);
            // The end parameters stay the typed 0 and 1.5708.
            Assert.Equal(new[] { 0.0, 1.5708 }, new[] { ellipse.StartParam, ellipse.EndParam });
        }

        internal static Point3d P(double x, double y)
        {
            return new Point3d(x, y, 0.0);
        }

        internal static void AssertNear(Point3d expected, Point3d actual, double tolerance = 1E-6)
        {
            Assert.True(expected.DistanceTo(actual) < tolerance, actual + " is not " + expected);
        }

        private static void AssertPoints(Spline spline, params Point3d[] expected)
        {
            Assert.Equal(expected.Length, spline.NumControlPoints);
            for (int i = 0; i < expected.Length; i++)
            {
                AssertNear(expected[i], spline.GetControlPointAt(i));
            }
        }

        // The arc from (1, 0) to (0, 1) whose tangents meet at (1, 1) lies on (x - 1)(y - 1) = (x + y - 1)^2 / (4 w^2):
        // dragged from the end picked, it stays there, on the near side of the tangents (a positive weight).
        private Spline ExtendOnConic(double weight, string pickAndDrag)
        {
            // Formatted invariantly so that the weight is written with a dot, as the stub parses
            // with the invariant culture.
            Spline spline = (Spline)this.Run(FormattableString.Invariant($"CONICAVERTICE 1,0 0,1 {weight} 1,1 ALARGACONICA {pickAndDrag}")).Single();
            Assert.True(spline.GetWeightAt(1) > 0.0);
            for (double t = spline.StartParam; t <= spline.EndParam; t += 0.125)
            {
                Point3d p = spline.GetPointAtParameter(t);
                // With w = 2 the right side is (x + y - 1)^2 / 16.
                Assert.Equal(0.0, (p.X - 1) * (p.Y - 1) - (p.X + p.Y - 1) * (p.X + p.Y - 1) / (4 * weight * weight), 6);
            }
            return spline;
        }

        // the drawing after the script
        private Entity[] Run(string script)
        {
            CommandLine.Run(typeof(CommandHost).Assembly, new StringReader(script.Replace(' ', '\n')), this.printed, false);
            using (DatabaseTransactionScope scope = new DatabaseTransactionScope())
            {
                // The entities come from the document that the last CommandLine.Run made active,
                // opened for write.
                return scope.Open<BlockTableRecord>(Application.DocumentManager.MdiActiveDocument.Database.CurrentSpaceId).Select(id => scope.Open<Entity>(id)).ToArray();
            }
        }
    }
}
