/*
 * Drags the middle control point of a three-point spline while drawing the spline and two lines
 * from its ends to that point, showing the end tangents that meet there. Sampler stores each
 * cursor point. WorldDraw projects that point onto the current UCS XY plane, moves the control
 * point and both line ends there, and draws all three. The spline is edited in place, so
 * CommandHost adds that same object on OK.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using System;

    internal sealed class SplineDrawJig : DrawJig
    {
		private Point3d pt1;
		private Point3d pt2;

		private Spline sp;
		private Line l1;
		private Line l2;

		private Vector3d vno;
		private Plane pl;

        public SplineDrawJig(Point3d pt, Spline s, Line l1, Line l2)
        {
            this.pt1 = pt;
            this.pt2 = pt;
		   
            this.sp = s;
            this.l1 = l1;
            this.l2 = l2;

            // The UCS Z axis and origin in world coordinates define the plane that keeps the
            // vertex at UCS elevation 0.
            this.vno = CommandHost.TransformVector(GeometryConstants.UnitZ);

            this.pl = new Plane(CommandHost.TransformPoint(GeometryConstants.Origin), this.vno);

	    }
	    protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions jppo = new JigPromptPointOptions();
            jppo.Message = ResourceBytes.GetString(1);
            PromptPointResult pointUCSO = jp.AcquirePoint(jppo);
            if (pointUCSO.Status == PromptStatus.OK)
            {
			    if (this.pt2.IsEqualTo(pointUCSO.Value))
                {
                    return SamplerStatus.NoChange;
                }
                this.pt2 = pointUCSO.Value;
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }

        protected override bool WorldDraw(Autodesk.AutoCAD.GraphicsInterface.WorldDraw draw)
        {
			this.pt1 = this.pt2.Project(this.pl, this.vno);

            try
            {
			    this.sp.SetControlPointAt(1, this.pt1);
                this.l1.EndPoint = this.pt1;
                this.l2.EndPoint = this.pt1;

			    draw.Geometry.Draw(this.sp);
			
			    draw.Geometry.Draw(this.l1);
			    
			    draw.Geometry.Draw(this.l2);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
