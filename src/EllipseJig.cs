/*
 * Lets the user drag one end of an elliptical arc around its full ellipse. The constructor clones
 * the arc as the jig entity, hides the original and chooses the end nearer the pick by arc length.
 * Sampler records each cursor point. Update projects that point onto the arc's plane, finds the
 * nearest point on the complete ellipse and sets the chosen end's parameter on the clone.
 * CommandHost then adds the clone and erases the original, or shows the original again on cancel.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using System;

    internal sealed class EllipseJig : EntityJig
    {
        private Point3d cursorPoint;
        private Point3d basePoint;
        private Point3d closestPoint;
        private bool extr_start;
        private double parameter;
        private Ellipse fullEllipse;
        private Plane plane;
        private Vector3d normal;
        public EllipseJig(Point3d point, Ellipse t) : base(t.Clone() as Ellipse)
        {
            this.cursorPoint = point;
            this.plane = new Plane(t.Center, t.Normal);
            this.normal = t.Normal;
            // A closed copy spanning 0 to 2π, so the cursor can reach points past the current ends
            // and the arc can grow as well as shrink.
            this.fullEllipse = new Ellipse(t.Center, t.Normal, t.MajorAxis, t.RadiusRatio, 0.0, GeometryConstants.TwoPi);
            double pickDistance = t.GetDistAtPoint(point);
            double totalLength = t.GetDistanceAtParameter(t.EndParam);
            // Example: for an arc 10 long, a pick 4 along gives 4 <= 5, so the start moves, and a
            // pick 6 along moves the end; a pick exactly halfway moves the start.
            if (pickDistance <= (totalLength * 0.5))
            {
                this.extr_start = true;
                this.basePoint = t.StartPoint;
            }
            else
            {
                this.extr_start = false;
                this.basePoint = t.EndPoint;
            }
            // Hidden so that only the clone shows during the drag.
            t.Visible = false;
        }

        // the dragged clone: EntityJig.Entity is protected
        internal Entity Arc { get { return this.Entity; } }
        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions jppo = new JigPromptPointOptions(ResourceBytes.GetString(670));
            jppo.UseBasePoint = true;
            // The rubber band starts at the end being moved.
            jppo.BasePoint = this.basePoint;
            jppo.Cursor = CursorType.RubberBand;
            PromptPointResult pointUCSO = jp.AcquirePoint(jppo);
            if (pointUCSO.Status == PromptStatus.OK)
            {
                // Returning NoChange for an unchanged point skips Update for that sample.
                if (this.cursorPoint.IsEqualTo(pointUCSO.Value))
                {
                    return SamplerStatus.NoChange;
                }
                this.cursorPoint = pointUCSO.Value;
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }
        protected override bool Update()
        {
            try
            {
                // Projecting along the ellipse normal maps a cursor lying off the arc's plane onto
                // that plane before the nearest point is found.
                Point3d viewP = this.cursorPoint.Project(this.plane, this.normal);
                this.closestPoint = this.fullEllipse.GetClosestPointTo(viewP, false);
                this.parameter = this.fullEllipse.GetParameterAtPoint(this.closestPoint);
                if (this.extr_start)
                {
                    ((Ellipse) this.Entity).StartParam = this.parameter;
                }
                else
                {
                    ((Ellipse) this.Entity).EndParam = this.parameter;
                }
            }
            catch (System.Exception)
            {
                // False tells the jig that this sample could not be applied.
                return false;
            }
            return true;
        }
    }
}
