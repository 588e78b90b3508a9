using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace App.Singletons
{
    internal sealed class SplineEndpointJig : EntityJig
    {
        private Point3d endPoint;
        private Point3d controlPoint;
        private Point3d anchorPoint;
        private Point3d cursorPoint;
        private Point3d basePoint;
        private Line3d movingTangent;
        private Line3d anchorTangent;
        private int endIndex;
        private SplineCurveModel model;
        private Point3d boundaryStart;
        private Point3d boundaryEnd;

        public SplineEndpointJig(Point3d pickPoint, SplineCurveModel curveModel, Spline spline) : base(jc.asw(spline) as Spline)
        {
            model = curveModel;
            boundaryStart = bl.adx(model.vy(), dm.ahx(model.vy()));
            boundaryEnd = bl.adx(model.vy(), db.ahb(model.vy()));
            cursorPoint = pickPoint;
            double totalLength = gh.anm(spline, gr.aog(spline));
            double pickDistance = hb.apa(spline, pickPoint);
            if (pickDistance <= totalLength * 0.5)
            {
                endIndex = 0;
                anchorPoint = fn.alx(spline);
                basePoint = fx.amr(spline);
            }
            else
            {
                endIndex = 2;
                anchorPoint = fx.amr(spline);
                basePoint = fn.alx(spline);
            }
            anchorTangent = new Line3d(anchorPoint, curveModel.vy(anchorPoint));
            fd.ald(spline, false);
        }

        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions options = kr.avy(ResourceBytes.uv(670));
            kh.ave(options, basePoint);
            jx.auk(options, true);
            jm.atq(options, CursorType.RectangularCursor);
            PromptPointResult result = ob.bcy(jp, options);
            if (ml.azo(result) == PromptStatus.OK)
            {
                if (di.ahp(cursorPoint, cx.agt(result)))
                {
                    return SamplerStatus.NoChange;
                }
                cursorPoint = cx.agt(result);
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            try
            {
                Point3d projected = ey.akt(ref cursorPoint, model.vy(), model.vy());
                endPoint = IsleStore.bls(JetStore.blu(model.vy(), projected));
                if (kk.avk(ref endPoint, boundaryStart) || kk.avk(ref endPoint, boundaryEnd))
                {
                    model.bod();
                    boundaryStart = bl.adx(model.vy(), dm.ahx(model.vy()));
                    boundaryEnd = bl.adx(model.vy(), db.ahb(model.vy()));
                    endPoint = IsleStore.bls(JetStore.blu(model.vy(), projected));
                }
                movingTangent = gz.aow(endPoint, model.vy(endPoint));
                Point3d[] intersections = gf.ani(movingTangent, anchorTangent);
                controlPoint = intersections[0];
                Point3d midPoint = GeometryConstants.aaj(endPoint, anchorPoint);
                Point3d curvePoint = model.vy(midPoint, controlPoint, model.vy());
                double ratio = id.are(ref midPoint, curvePoint) / id.are(ref midPoint, controlPoint);
                double weight = ratio / (1d - ratio);
                eo.ajz((Spline)(object)fi.aln(this), endIndex, endPoint);
                eo.ajz((Spline)(object)fi.aln(this), 1, controlPoint);
                ka.auq((Spline)(object)fi.aln(this), 1, weight);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }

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

        public SplineEndpointSimpleJig(Point3d pickPoint, SplineGeometry splineGeometry, Spline spline) : base(jc.asw(spline) as Spline)
        {
            geometry = splineGeometry;
            boundaryStart = bl.adx(geometry.vb(), dm.ahx(geometry.vb()));
            boundaryEnd = bl.adx(geometry.vb(), db.ahb(geometry.vb()));
            cursorPoint = pickPoint;
            double totalLength = gh.anm(spline, gr.aog(spline));
            double pickDistance = hb.apa(spline, pickPoint);
            if (pickDistance <= totalLength * 0.5)
            {
                endIndex = 0;
                anchorPoint = fn.alx(spline);
                basePoint = fx.amr(spline);
            }
            else
            {
                endIndex = 2;
                anchorPoint = fx.amr(spline);
                basePoint = fn.alx(spline);
            }
            anchorTangent = new Line3d(anchorPoint, geometry.vb(anchorPoint));
            fd.ald(spline, false);
        }

        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions options = kr.avy(ResourceBytes.uv(670));
            kh.ave(options, basePoint);
            jx.auk(options, true);
            jm.atq(options, CursorType.RectangularCursor);
            PromptPointResult result = ob.bcy(jp, options);
            if (ml.azo(result) == PromptStatus.OK)
            {
                if (di.ahp(cursorPoint, cx.agt(result)))
                {
                    return SamplerStatus.NoChange;
                }
                cursorPoint = cx.agt(result);
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            try
            {
                Point3d projected = ey.akt(ref cursorPoint, geometry.vb(), geometry.vb());
                endPoint = IsleStore.bls(JetStore.blu(geometry.vb(), projected));
                if (kk.avk(ref endPoint, boundaryStart) || kk.avk(ref endPoint, boundaryEnd))
                {
                    geometry.bnx();
                    boundaryStart = bl.adx(geometry.vb(), dm.ahx(geometry.vb()));
                    boundaryEnd = bl.adx(geometry.vb(), db.ahb(geometry.vb()));
                    endPoint = IsleStore.bls(JetStore.blu(geometry.vb(), projected));
                }
                movingTangent = gz.aow(endPoint, geometry.vb(endPoint));
                Point3d[] intersections = gf.ani(movingTangent, anchorTangent);
                controlPoint = intersections[0];
                eo.ajz((Spline)(object)fi.aln(this), endIndex, endPoint);
                eo.ajz((Spline)(object)fi.aln(this), 1, controlPoint);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
