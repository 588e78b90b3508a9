/*
 * Holds settings for a fitting step: a state, a level, a factor and a tolerance, plus five points,
 * five lines, a reference point and a plane that neither constructor sets.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class FitOptions
    {
        private OptionState state;
        private Level level;
        private double factor;
        private Tolerance tolerance;
        private Point3d firstPoint;
        private Point3d secondPoint;
        private Point3d thirdPoint;
        private Point3d fourthPoint;
        private Point3d fifthPoint;
        private Line3d firstLine;
        private Line3d secondLine;
        private Line3d thirdLine;
        private Line3d fourthLine;
        private Line3d fifthLine;
        private Point3d referencePoint;
        private Plane plane;

        /// <summary>
        /// Defaults are Enabled, Low and a factor of 0.5.
        /// </summary>
        public FitOptions()
        {
            this.state = OptionState.Enabled;
            this.level = Level.Low;
            this.factor = 0.5;
            // Both the vector and the point tolerances are 1E-06.
            this.tolerance = new Tolerance(1E-06, 1E-06);
        }

        public FitOptions(Level level, OptionState state, double factor)
        {
            this.level = level;
            this.state = state;
            this.factor = factor;
            this.tolerance = new Tolerance(1E-06, 1E-06);
        }
    }

    public enum OptionState
    {
        Enabled
    }

    public enum Level
    {
        Low
    }
}
