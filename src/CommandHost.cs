namespace App.Singletons
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;

    /// <summary>
    /// Commands that draw or reshape a conic arc, kept as a degree 2 spline with three control
    /// points, or reshape an elliptical arc. Points typed in the current UCS are turned into world
    /// coordinates first.
    /// </summary>
    public sealed class CommandHost
    {
        // from the current UCS to world coordinates
        internal static Point3d TransformPoint(Point3d point)
        {
            return point.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem);
        }

        /// <summary>
        /// A vector takes only the rotation of the UCS matrix, not its shift of origin.
        /// </summary>
        internal static Vector3d TransformVector(Vector3d vector)
        {
            return vector.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem);
        }

        // the arc by dragging the point where its end tangents meet
        [CommandMethod("CONICAVERTICE")]
        public static void DrawByVertex()
        {
            Spline spline = AskArc();
            if (spline != null)
            {
                // Control point 1 is where the end tangents meet. It starts at the chord's
                // midpoint, so both lines start lying on the chord.
                Point3d middle = spline.GetControlPointAt(1);
                // The two lines only show the tangents during the drag; DragAndAdd adds the spline
                // alone.
                DragAndAdd(spline, new SplineDrawJig(middle, spline, new Line(spline.StartPoint, middle), new Line(spline.EndPoint, middle)));
            }
        }

        // the arc by dragging the point that it passes through
        [CommandMethod("CONICAPUNTO")]
        public static void DrawByPoint()
        {
            Spline spline = AskArc();
            if (spline != null)
            {
                // The jig's cursor starts at the chord midpoint, where control point 1 already
                // stands.
                DragAndAdd(spline, new SplineEntityJig(spline.StartPoint, GeometryConstants.MidPoint(spline.StartPoint, spline.EndPoint), spline.EndPoint, spline));
            }
        }

        // an arc, lengthened or shortened by dragging the end nearer the pick
        [CommandMethod("ALARGACONICA")]
        public static void ExtendArc()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityResult picked = editor.GetEntity(ResourceBytes.GetString(884));
            if (picked.Status != PromptStatus.OK)
            {
                return;
            }
            using (DatabaseTransactionScope scope = new DatabaseTransactionScope())
            {
                Curve arc = scope.Open<Curve>(picked.ObjectId);
                Spline spline = arc as Spline;
                if (spline == null && !(arc is Ellipse))
                {
                    return;
                }
                // With extend false the point falls on the arc between its ends. PickedPoint is
                // taken as UCS and turned into world coordinates first.
                Point3d point = arc.GetClosestPointTo(TransformPoint(picked.PickedPoint), false);
                // A rational spline goes to the jig that also recomputes the middle weight; a
                // plain one stays non-rational.
                EntityJig jig = arc is Ellipse ? new EllipseJig(point, (Ellipse)arc)
                    : spline.NurbsData.Rational ? new SplineEndpointJig(point, new SplineCurveModel(spline), spline)
                    : new SplineEndpointSimpleJig(point, new SplineGeometry(spline), spline);
                // Each jig constructor hid the picked arc. On OK the dragged clone is added and
                // the arc erased; on cancel the arc is shown again, unchanged.
                if (editor.Drag(jig).Status == PromptStatus.OK)
                {
                    scope.Add(jig is EllipseJig ? ((EllipseJig)jig).Arc : jig is SplineEndpointJig ? ((SplineEndpointJig)jig).Arc : ((SplineEndpointSimpleJig)jig).Arc);
                    arc.Erase();
                }
                else
                {
                    arc.Visible = true;
                }
            }
        }

        // The arc's ends and the weight of its middle control point, which stands at the chord's midpoint until
        // the drag; null where an answer is cancelled. A weight of 1 makes a plain spline: a parabola.
        private static Spline AskArc()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult start, end;
            PromptDoubleResult weight;
            // The || stops at the first cancelled prompt, so later questions are not asked.
            if ((start = editor.GetPoint(ResourceBytes.GetString(719))).Status != PromptStatus.OK || (end = editor.GetPoint(ResourceBytes.GetString(768))).Status != PromptStatus.OK
                || (weight = editor.GetDouble(ResourceBytes.GetString(813))).Status != PromptStatus.OK)
            {
                return null;
            }
            Point3d first = TransformPoint(start.Value), last = TransformPoint(end.Value);
            // Three collinear control points: until the drag the arc is a straight segment.
            Point3dCollection points = new Point3dCollection { first, GeometryConstants.MidPoint(first, last), last };
            // parameters 0 to 2: SplineCurveModel and SplineGeometry take the arc's plane from its points at 0, 1 and 2
            DoubleCollection knots = new DoubleCollection { 0.0, 0.0, 0.0, 2.0, 2.0, 2.0 };
            // Rational only where the weight differs from 1. Weights 1, w, 1 give an ellipse arc
            // for w below 1 and a hyperbola arc above 1. Not closed or periodic; both tolerances
            // zero.
            return new Spline(2, weight.Value != 1.0, false, false, points, knots, new DoubleCollection { 1.0, weight.Value, 1.0 }, 0.0, 0.0);
        }

        // on OK the arc is added to the drawing
        private static void DragAndAdd(Spline spline, Jig jig)
        {
            // On cancel the spline is never added to the database.
            if (Application.DocumentManager.MdiActiveDocument.Editor.Drag(jig).Status == PromptStatus.OK)
            {
                using (DatabaseTransactionScope scope = new DatabaseTransactionScope())
                {
                    scope.Add(spline);
                }
            }
        }
    }
}
