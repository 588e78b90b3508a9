// Stand-in for AutoCAD's EditorInput and GraphicsInterface (AutoCAD can't be had here): prompts are answered by typed
// lines, a drag takes one typed point, which is the click, and nothing is rendered.
namespace Autodesk.AutoCAD.EditorInput
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.GraphicsInterface;

    /// <summary>
    /// The stub has only OK and Cancel, so an empty or unreadable answer reports Cancel, while
    /// AutoCAD's PromptStatus also has values such as None, Error and Keyword.
    /// </summary>
    public enum PromptStatus { OK, Cancel }

    public enum SamplerStatus { OK, NoChange, Cancel }

    public enum CursorType { RubberBand, RectangularCursor }

    public class PromptResult
    {
        internal PromptResult(bool ok) { this.Status = ok ? PromptStatus.OK : PromptStatus.Cancel; }

        public PromptStatus Status { get; }
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(Point3d? value) : base(value.HasValue) { this.Value = value.GetValueOrDefault(); }

        public Point3d Value { get; }
    }

    public sealed class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(double? value) : base(value.HasValue) { this.Value = value.GetValueOrDefault(); }

        public double Value { get; }
    }

    public sealed class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(Entity entity, Point3d pickedPoint) : base(entity != null)
        {
            this.ObjectId = entity == null ? default(ObjectId) : entity.ObjectId;
            this.PickedPoint = pickedPoint;
        }

        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public sealed class JigPromptPointOptions
    {
        public JigPromptPointOptions() { }

        public JigPromptPointOptions(string messageAndKeywords) { this.Message = messageAndKeywords; }

        public string Message { get; set; }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public CursorType Cursor { get; set; }
    }

    public sealed class JigPrompts
    {
        private readonly Editor editor;

        internal JigPrompts(Editor editor) { this.editor = editor; }

        // typed in the current UCS, handed to the jig in world coordinates
        public PromptPointResult AcquirePoint(JigPromptPointOptions options) { return new PromptPointResult(this.editor.ReadWorldPoint(options.Message)); }
    }

    public abstract class Jig
    {
        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);

        internal abstract void Click();
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { this.Entity = entity; }

        protected Entity Entity { get; }

        protected internal abstract bool Update();

        internal override void Click() { this.Update(); }
    }

    public abstract class DrawJig : Jig
    {
        protected internal abstract bool WorldDraw(WorldDraw draw);

        internal override void Click() { this.WorldDraw(new WorldDraw()); }
    }

    public sealed class Editor
    {
        private readonly Database database;
        private readonly TextReader input;
        private readonly TextWriter output;
        private readonly bool echo;

        internal Editor(Database database, TextReader input, TextWriter output, bool echo)
        {
            this.database = database;
            this.input = input;
            this.output = output;
            this.echo = echo;
        }

        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public PromptPointResult GetPoint(string message) { return new PromptPointResult(this.ReadPoint(message)); }

        public PromptDoubleResult GetDouble(string message)
        {
            double[] numbers = this.Read(message);
            return new PromptDoubleResult(numbers != null && numbers.Length == 1 ? numbers[0] : (double?)null);
        }

        // the typed point picks the nearest curve of the drawing; the picked point stays in the current UCS
        public PromptEntityResult GetEntity(string message)
        {
            Point3d? typed = this.ReadPoint(message), point = typed?.TransformBy(this.CurrentUserCoordinateSystem);
            // The stub counts only curves and takes the nearest one, however far it is from the
            // typed point, while AutoCAD's GetEntity takes an entity of any type under the pick
            // box, and none when the pick misses.
            Curve nearest = point.HasValue ? this.database.ModelSpace.Select(id => id.Target).OfType<Curve>().OrderBy(c => c.GetClosestPointTo(point.Value, false).DistanceTo(point.Value)).FirstOrDefault() : null;
            return new PromptEntityResult(nearest, typed.GetValueOrDefault());
        }

        // the sampler gets one typed point; where it takes it, the jig updates or draws, and the point is the click
        public PromptResult Drag(Jig jig)
        {
            SamplerStatus status = jig.Sampler(new JigPrompts(this));
            if (status == SamplerStatus.OK)
            {
                jig.Click();
            }
            return new PromptResult(status != SamplerStatus.Cancel);
        }

        internal Point3d? ReadWorldPoint(string message)
        {
            Point3d? point = this.ReadPoint(message);
            return point.HasValue ? point.Value.TransformBy(this.CurrentUserCoordinateSystem) : point;
        }

        private Point3d? ReadPoint(string message)
        {
            double[] v = this.Read(message);
            return v != null && (v.Length == 2 || v.Length == 3) ? new Point3d(v[0], v[1], v.Length == 3 ? v[2] : 0.0) : (Point3d?)null;
        }

        // the typed line, echoed where nobody types it
        internal string Prompt(string message)
        {
            this.output.Write(message);
            string line = this.input.ReadLine();
            this.output.Write(this.echo ? line + "\n" : string.Empty);
            return line;
        }

        // numbers separated by commas; an empty or unreadable answer is null, as Esc
        private double[] Read(string message)
        {
            double[] numbers = (this.Prompt(message) ?? string.Empty).Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : double.NaN).ToArray();
            return numbers.Any(double.IsNaN) ? null : numbers;
        }
    }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    using Autodesk.AutoCAD.DatabaseServices;

    public sealed class WorldDraw
    {
        public WorldGeometry Geometry { get; } = new WorldGeometry();
    }

    public sealed class WorldGeometry
    {
        // nothing is rendered: the entity is accepted
        public bool Draw(Entity entity) { return true; }
    }
}
