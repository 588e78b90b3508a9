// Stand-in for AutoCAD's command line (AutoCAD can't be had here). Started with the plug-in's assembly, it reads lines:
// a command, the plug-in's or its own ELIPSE or UCS, then the answers to its prompts. After each command it prints the drawing.
namespace Autodesk.AutoCAD.ApplicationServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;

    public static class CommandLine
    {
        public static void Main(string[] args)
        {
            Run(Assembly.LoadFrom(args[0]), Console.In, Console.Out, Console.IsInputRedirected);
        }

        // a new drawing, then the typed commands run in it
        public static void Run(Assembly plugin, TextReader input, TextWriter output, bool echo)
        {
            Dictionary<string, MethodInfo> commands = plugin.GetTypes().SelectMany(t => t.GetMethods())
                .Where(m => m.GetCustomAttribute<CommandMethodAttribute>() != null)
                .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName.ToUpperInvariant());
            Document document = new Document(input, output, echo);
            Application.DocumentManager.MdiActiveDocument = document;
            for (string line; (line = document.Editor.Prompt("Command: ")) != null;)
            {
                string name = line.Trim().ToUpperInvariant();
                if (name == "ELIPSE")
                {
                    AddEllipse(document);
                }
                else if (name == "UCS")
                {
                    Point3d origin = document.Editor.GetPoint("New origin: ").Value.TransformBy(document.Editor.CurrentUserCoordinateSystem);
                    // This UCS only moves the origin and keeps the axes parallel to the world's;
                    // AutoCAD's UCS command can also rotate them.
                    document.Editor.CurrentUserCoordinateSystem = new Matrix3d(new[] { 1, 0, 0, origin.X, 0, 1, 0, origin.Y, 0, 0, 1, origin.Z, 0, 0, 0, 1 });
                }
                else if (commands.TryGetValue(name, out MethodInfo command))
                {
                    command.Invoke(null, null);
                }
                else
                {
                    output.Write(name.Length == 0 ? string.Empty : "Unknown command: " + name + "\n");
                    continue;
                }
                foreach (ObjectId id in document.Database.ModelSpace)
                {
                    output.WriteLine(id.Target + (((Entity)id.Target).Visible ? string.Empty : ", hidden"));
                }
            }
        }

        // centre, end of the major axis, ratio of the axes, start and end parameter: an elliptical arc, as AutoCAD's own command
        private static void AddEllipse(Document document)
        {
            Editor editor = document.Editor;
            PromptPointResult center, axis;
            PromptDoubleResult ratio, start, end;
            if ((center = editor.GetPoint("Centre: ")).Status != PromptStatus.OK || (axis = editor.GetPoint("End of the major axis: ")).Status != PromptStatus.OK
                || (ratio = editor.GetDouble("Ratio of the axes: ")).Status != PromptStatus.OK || (start = editor.GetDouble("Start parameter: ")).Status != PromptStatus.OK
                || (end = editor.GetDouble("End parameter: ")).Status != PromptStatus.OK)
            {
                return;
            }
            Matrix3d ucs = editor.CurrentUserCoordinateSystem;
            Point3d centre = center.Value.TransformBy(ucs);
            Vector3d normal = new Vector3d(0.0, 0.0, 1.0).TransformBy(ucs);
            document.Database.ModelSpace.AppendEntity(new Ellipse(centre, normal, centre.GetVectorTo(axis.Value.TransformBy(ucs)), ratio.Value, start.Value, end.Value));
        }
    }
}
