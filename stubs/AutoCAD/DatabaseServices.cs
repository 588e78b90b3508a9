// Stand-in for AutoCAD's DatabaseServices (AutoCAD can't be had here): called members only, computed for real.
// The drawing keeps no undo: what a transaction changes stands as it is made.
namespace Autodesk.AutoCAD.DatabaseServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Autodesk.AutoCAD.Geometry;

    /// <summary>
    /// Only ForWrite exists here, unlike AutoCAD, which also has ForRead and ForNotify.
    /// </summary>
    public enum OpenMode { ForWrite }

    public struct ObjectId
    {
        internal ObjectId(DBObject target) { this.Target = target; }

        internal DBObject Target { get; }
    }

    public abstract class DBObject
    {
        public ObjectId ObjectId { get; internal set; }
        public bool IsErased { get; private set; }

        public void Erase() { this.IsErased = true; }

        public virtual object Clone()
        {
            DBObject copy = (DBObject)this.MemberwiseClone();
            copy.ObjectId = default(ObjectId);
            return copy;
        }
    }

    public abstract class Entity : DBObject
    {
        public bool Visible { get; set; } = true;
    }

    public sealed class Line : Entity
    {
        public Line(Point3d startPoint, Point3d endPoint)
        {
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
        }

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
    }

    public abstract class Curve : Entity
    {
        public double StartParam { get; set; }
        public virtual double EndParam { get; set; }
        public Point3d StartPoint { get { return this.GetPointAtParameter(this.StartParam); } }
        public Point3d EndPoint { get { return this.GetPointAtParameter(this.EndParam); } }

        public abstract Point3d GetPointAtParameter(double value);

        public double GetParameterAtPoint(Point3d point) { return Sampling.Nearest(this.GetPointAtParameter, this.StartParam, this.EndParam, point); }
        /// <summary>
        /// The extend argument is ignored and the search stays between the start and end
        /// parameters, unlike AutoCAD, which looks along the extended curve when extend is true.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend) { return this.GetPointAtParameter(this.GetParameterAtPoint(givenPoint)); }
        public double GetDistanceAtParameter(double value) { return Sampling.Length(this.GetPointAtParameter, this.StartParam, value); }
        public double GetDistAtPoint(Point3d point) { return this.GetDistanceAtParameter(this.GetParameterAtPoint(point)); }
    }

    public sealed class Ellipse : Curve
    {
        private double endParam;

        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startParam, double endParam)
        {
            this.Center = center;
            this.Normal = unitNormal;
            this.MajorAxis = majorAxis;
            this.RadiusRatio = radiusRatio;
            this.StartParam = startParam;
            this.EndParam = endParam;
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public Vector3d MajorAxis { get; }
        public double RadiusRatio { get; }
        public Vector3d MinorAxis { get { return this.Normal.CrossProduct(this.MajorAxis) * this.RadiusRatio; } }

        // the arc runs counter-clockwise from its start: an end parameter not past the start lies one turn further
        public override double EndParam
        {
            get { return this.endParam > this.StartParam ? this.endParam : this.endParam + 2.0 * Math.PI; }
            set { this.endParam = value; }
        }

        public override Point3d GetPointAtParameter(double value)
        {
            return this.Center + this.MajorAxis * Math.Cos(value) + this.MinorAxis * Math.Sin(value);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Ellipse centre {0}, axes {1} {2}, parameters {3:0.######} to {4:0.######}, from {5} to {6}", this.Center, this.Center + this.MajorAxis, this.Center + this.MinorAxis, this.StartParam, this.EndParam, this.StartPoint, this.EndPoint);
        }
    }

    public sealed class Spline : Curve
    {
        private NurbCurve3d curve;
        private readonly bool rational;

        /// <summary>
        /// The closed flag and both tolerances are ignored here, while AutoCAD uses them in
        /// building the spline.
        /// </summary>
        public Spline(int degree, bool rational, bool closed, bool periodic, Point3dCollection controlPoints, DoubleCollection knots, DoubleCollection weights, double controlPointTolerance, double knotTolerance)
        {
            KnotCollection knotCollection = new KnotCollection();
            knotCollection.AddRange(knots);
            this.curve = new NurbCurve3d(degree, knotCollection, controlPoints, weights, periodic);
            this.rational = rational;
            this.IsPeriodic = periodic;
            this.StartParam = this.curve.StartParameter;
            this.EndParam = this.curve.EndParameter;
        }

        /// <summary>
        /// Always false here, unlike AutoCAD, which reports fit data for a spline made through fit
        /// points.
        /// </summary>
        public bool HasFitData { get { return false; } }
        public FitData FitData { get { throw new InvalidOperationException("a stand-in spline has no fit data"); } }
        public bool IsPeriodic { get; }
        public NurbsData NurbsData { get { return new NurbsData(this.curve, this.rational, this.IsPeriodic); } }
        public int NumControlPoints { get { return this.curve.Points.Length; } }

        public Point3d GetControlPointAt(int index) { return this.curve.Points[index]; }
        public void SetControlPointAt(int index, Point3d point) { this.curve.Points[index] = point; }
        public double GetWeightAt(int index) { return this.curve.Weights[index]; }
        public void SetWeightAt(int index, double weight) { this.curve.Weights[index] = weight; }

        public override Point3d GetPointAtParameter(double value) { return this.curve.EvaluatePoint(value); }

        public override object Clone()
        {
            Spline copy = (Spline)base.Clone();
            copy.curve = this.curve.Copy();
            return copy;
        }

        public override string ToString()
        {
            return string.Format("Spline degree {0}, control points {1}, weights {2}", this.curve.Degree, string.Join(" ", this.curve.Points), string.Join(" ", this.curve.Weights.Select(w => w.ToString("0.######", CultureInfo.InvariantCulture))));
        }
    }

    // never made: the stand-in's splines have no fit data
    public abstract class FitData
    {
        public bool TangentsExist { get; }
        public Vector3d StartTangent { get; }
        public Vector3d EndTangent { get; }

        public abstract Point3dCollection GetFitPoints();
    }

    public sealed class NurbsData
    {
        private readonly NurbCurve3d curve;

        internal NurbsData(NurbCurve3d curve, bool rational, bool periodic)
        {
            this.curve = curve.Copy();
            this.Rational = rational;
            this.Periodic = periodic;
        }

        public int Degree { get { return this.curve.Degree; } }
        public bool Rational { get; }
        public bool Periodic { get; }

        public DoubleCollection GetKnots() { return Collect(new DoubleCollection(), this.curve.Knots); }
        public Point3dCollection GetControlPoints() { return Collect(new Point3dCollection(), this.curve.Points); }
        public DoubleCollection GetWeights() { return Collect(new DoubleCollection(), this.curve.Weights); }

        private static T Collect<T, TItem>(T collection, IEnumerable<TItem> items) where T : List<TItem>
        {
            collection.AddRange(items);
            return collection;
        }
    }

    public sealed class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<Entity> entities = new List<Entity>();

        public ObjectId AppendEntity(Entity entity)
        {
            entity.ObjectId = new ObjectId(entity);
            this.entities.Add(entity);
            return entity.ObjectId;
        }

        // erased entities are passed over, as AutoCAD does
        public IEnumerator<ObjectId> GetEnumerator() { return this.entities.Where(e => !e.IsErased).Select(e => e.ObjectId).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public sealed class Database
    {
        internal readonly BlockTableRecord ModelSpace = new BlockTableRecord();

        public Database() { this.ModelSpace.ObjectId = new ObjectId(this.ModelSpace); }

        public ObjectId CurrentSpaceId { get { return this.ModelSpace.ObjectId; } }
        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public sealed class TransactionManager
    {
        public Transaction StartTransaction() { return new Transaction(); }
    }

    public sealed class Transaction : IDisposable
    {
        /// <summary>
        /// The open mode is ignored and an erased object opens like any other, unlike AutoCAD,
        /// which throws when an erased object is opened this way.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) { return id.Target; }
        /// <summary>
        /// Does nothing here; in AutoCAD this ties the new object to the transaction, so that
        /// aborting it removes the object again.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        public void Dispose() { }
    }
}
