/*
 * Lets the user drag one end of a spline interactively. Each jig drags a clone and hides the
 * original. On every cursor sample it projects the cursor onto a reference curve to place the
 * moved end. It then puts control point 1 where the tangents at the moved end and the fixed end
 * cross. The first jig also sets that point's weight so the shape's middle meets a point the model
 * supplies; the second jig leaves weights unchanged.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace App.Singletons
{
    /// <summary>
    /// Rebuilds a three-point spline (control points 0, 1 and 2) from a SplineCurveModel.
    /// </summary>
    internal sealed class SplineEndpointJig : EntityJig
    {
        private Point3d endPoint;
        private Point3d controlPoint;
        private Point3d anchorPoint;
        private Point3d cursorPoint;
        private Point3d basePoint;
        /// <summary>
        /// Both tangent lines are held as fields, but only the anchor tangent stays fixed for the
        /// whole drag.
        /// </summary>
        private Line3d movingTangent;
        private Line3d anchorTangent;
        /// <summary>
        /// Either 0 or 2: the control point index written for the dragged end.
        /// </summary>
        private int endIndex;
        private SplineCurveModel model;
        private Point3d boundaryStart;
        private Point3d boundaryEnd;

        /// <summary>
        /// The nearer half decides which end moves. For a length of 10 and a pick at distance 4, 4
        /// &lt;= 5 gives index 0, so the start moves and the end stays anchored. A pick at exactly
        /// half length also moves the start.
        /// </summary>
        public SplineEndpointJig(Point3d pickPoint, SplineCurveModel curveModel, Spline spline) : base(spline.Clone() as Spline)
        {
            model = curveModel;
            boundaryStart = model.Curve.EvaluatePoint(model.Curve.StartParameter);
            boundaryEnd = model.Curve.EvaluatePoint(model.Curve.EndParameter);
            cursorPoint = pickPoint;
            double totalLength = spline.GetDistanceAtParameter(spline.EndParam);
            double pickDistance = spline.GetDistAtPoint(pickPoint);
            if (pickDistance <= totalLength * 0.5)
            {
                endIndex = 0;
                anchorPoint = spline.EndPoint;
                basePoint = spline.StartPoint;
            }
            else
            {
                endIndex = 2;
                anchorPoint = spline.StartPoint;
                basePoint = spline.EndPoint;
            }
            anchorTangent = new Line3d(anchorPoint, curveModel.GetTangentAt(anchorPoint));
            // The original is hidden so only the dragged clone shows during the jig.
            spline.Visible = false;
        }

        // the dragged clone: EntityJig.Entity is protected
        internal Entity Arc { get { return Entity; } }

        /// <summary>
        /// Prompts relative to the moving end's original position and stores the cursor for Update.
        /// </summary>
        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions options = new JigPromptPointOptions(ResourceBytes.GetString(670));
            options.BasePoint = basePoint;
            options.UseBasePoint = true;
            options.Cursor = CursorType.RectangularCursor;
            PromptPointResult result = jp.AcquirePoint(options);
            if (result.Status == PromptStatus.OK)
            {
                // An unchanged point returns NoChange, so Update is not run again for the same
                // position.
                if (cursorPoint.IsEqualTo(result.Value))
                {
                    return SamplerStatus.NoChange;
                }
                cursorPoint = result.Value;
                return SamplerStatus.OK;
            }
            // Any status other than OK ends the drag, including keywords or Escape.
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            try
            {
                // The cursor is projected onto the model plane before snapping, so off-plane
                // cursor positions still map to the curve.
                Point3d projected = cursorPoint.Project(model.Plane, model.Normal);
                endPoint = model.Curve.GetClosestPointTo(projected).Point;
                // A closest point equal to either boundary is treated as hitting the curve's
                // limit. After Widen the limits are read again and the snap is redone on the
                // updated curve.
                if (endPoint.IsEqualTo(boundaryStart) || endPoint.IsEqualTo(boundaryEnd))
                {
                    model.Widen();
                    boundaryStart = model.Curve.EvaluatePoint(model.Curve.StartParameter);
                    boundaryEnd = model.Curve.EvaluatePoint(model.Curve.EndParameter);
                    endPoint = model.Curve.GetClosestPointTo(projected).Point;
                }
                movingTangent = new Line3d(endPoint, model.GetTangentAt(endPoint));
                // If the two tangents do not meet, reading element 0 throws. The catch then
                // returns false and the spline keeps its last shape.
                Point3d[] intersections = movingTangent.IntersectWith(anchorTangent);
                controlPoint = intersections[0];
                Point3d midPoint = GeometryConstants.MidPoint(endPoint, anchorPoint);
                Point3d curvePoint = model.GetPointBetween(midPoint, controlPoint, model.Tolerance);
                // The ratio is the share of the chord-midpoint-to-control distance covered by the
                // curve point. It lies between 0 and 1 when that point sits between them.
                double ratio = midPoint.DistanceTo(curvePoint) / midPoint.DistanceTo(controlPoint);
                // For a rational quadratic with end weights 1, the middle of the curve lies at
                // fraction w/(1+w) along this line, so w = ratio/(1-ratio). A ratio of 0.5 gives
                // weight 1, and 0.25 gives 1/3. A ratio of 1 divides by zero.
                double weight = ratio / (1d - ratio);
                ((Spline)this.Entity).SetControlPointAt(endIndex, endPoint);
                ((Spline)this.Entity).SetControlPointAt(1, controlPoint);
                ((Spline)this.Entity).SetWeightAt(1, weight);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Same drag as SplineEndpointJig but driven by a SplineGeometry. It moves only the end and the
    /// middle control point and never touches weights.
    /// </summary>
    internal sealed class SplineEndpointSimpleJig : EntityJig
    {
        private Point3d endPoint;
        private Point3d controlPoint;
        private Point3d anchorPoint;
        private Point3d cursorPoint;
        private Point3d basePoint;
        private Line3d movingTangent;
        private Line3d anchorTangent;
        private int endIndex;
        private SplineGeometry geometry;
        private Point3d boundaryStart;
        private Point3d boundaryEnd;

        /// <summary>
        /// Picks the moving end the same way: a pick at or before half the length moves the start.
        /// </summary>
        public SplineEndpointSimpleJig(Point3d pickPoint, SplineGeometry splineGeometry, Spline spline) : base(spline.Clone() as Spline)
        {
            geometry = splineGeometry;
            boundaryStart = geometry.Curve.EvaluatePoint(geometry.Curve.StartParameter);
            boundaryEnd = geometry.Curve.EvaluatePoint(geometry.Curve.EndParameter);
            cursorPoint = pickPoint;
            double totalLength = spline.GetDistanceAtParameter(spline.EndParam);
            double pickDistance = spline.GetDistAtPoint(pickPoint);
            if (pickDistance <= totalLength * 0.5)
            {
                endIndex = 0;
                anchorPoint = spline.EndPoint;
                basePoint = spline.StartPoint;
            }
            else
            {
                endIndex = 2;
                anchorPoint = spline.StartPoint;
                basePoint = spline.EndPoint;
            }
            anchorTangent = new Line3d(anchorPoint, geometry.GetTangentAt(anchorPoint));
            spline.Visible = false;
        }

        // the dragged clone: EntityJig.Entity is protected
        internal Entity Arc { get { return Entity; } }

        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions options = new JigPromptPointOptions(ResourceBytes.GetString(670));
            options.BasePoint = basePoint;
            options.UseBasePoint = true;
            options.Cursor = CursorType.RectangularCursor;
            PromptPointResult result = jp.AcquirePoint(options);
            if (result.Status == PromptStatus.OK)
            {
                if (cursorPoint.IsEqualTo(result.Value))
                {
                    return SamplerStatus.NoChange;
                }
                cursorPoint = result.Value;
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            try
            {
                // Projects the cursor onto the geometry's plane and snaps it to the curve. If it
                // lands on a boundary, the curve is widened and the snap repeated.
                Point3d projected = cursorPoint.Project(geometry.Plane, geometry.Normal);
                endPoint = geometry.Curve.GetClosestPointTo(projected).Point;
                if (endPoint.IsEqualTo(boundaryStart) || endPoint.IsEqualTo(boundaryEnd))
                {
                    geometry.Widen();
                    boundaryStart = geometry.Curve.EvaluatePoint(geometry.Curve.StartParameter);
                    boundaryEnd = geometry.Curve.EvaluatePoint(geometry.Curve.EndParameter);
                    endPoint = geometry.Curve.GetClosestPointTo(projected).Point;
                }
                movingTangent = new Line3d(endPoint, geometry.GetTangentAt(endPoint));
                Point3d[] intersections = movingTangent.IntersectWith(anchorTangent);
                // A missing intersection throws here and makes Update return false.
                controlPoint = intersections[0];
                ((Spline)this.Entity).SetControlPointAt(endIndex, endPoint);
                ((Spline)this.Entity).SetControlPointAt(1, controlPoint);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
