/*
 * Drags a point that the three-point spline should pass through and moves the spline's middle
 * control point to match. Sampler keeps the raw cursor point. Update projects it onto the current
 * UCS XY plane and scales its offset from the chord's midpoint by (1 + w) / w, where w is the
 * middle weight.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using System;

    internal sealed class SplineEntityJig : EntityJig
    {
		private Point3d pt1, pt2, pt3, tmppt;
		private Vector3d vno;
		private Plane pl;

        public SplineEntityJig(Point3d pt1, Point3d pt2, Point3d pt3, Spline s) : base(s)
        {
            this.pt1 = pt1;
            this.pt2 = pt2;
            this.pt3 = pt3;

		    // tmppt holds the last raw cursor point, and pt2 holds the projected and scaled
		    // control point.
		    this.tmppt = pt2;

		    this.vno = CommandHost.TransformVector(GeometryConstants.UnitZ);
            this.pl = new Plane(CommandHost.TransformPoint(GeometryConstants.Origin), this.vno);
		
	    }

	    protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions jppo = new JigPromptPointOptions();
            jppo.Message = ResourceBytes.GetString(102);

            PromptPointResult pointUCSO = jp.AcquirePoint(jppo);
            if (pointUCSO.Status == PromptStatus.OK)
            {
                    if (this.tmppt.IsEqualTo(pointUCSO.Value))
                    {
                        return SamplerStatus.NoChange;
                    }
                    this.tmppt = pointUCSO.Value;
                    return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }
        protected override bool Update()
        {
			this.pt2 = this.tmppt.Project(this.pl, this.vno);

            double tension = ((Spline) this.Entity).GetWeightAt(1);
            Point3d pcenter = GeometryConstants.MidPoint(this.pt1, this.pt3);
            Vector3d per = pcenter.GetVectorTo(this.pt2);
            // With end weights of 1, the curve's middle point lies w/(1+w) of the way from the
            // chord's midpoint to the control point, and this step reverses that. Example: w = 1
            // and the cursor 3 from the midpoint puts the control point 6 away.
            this.pt2 = pcenter + per.MultiplyBy((1.0 + tension) / tension);

            try
            {
                Spline spline = (Spline) this.Entity;
                spline.SetControlPointAt(1, this.pt2);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
