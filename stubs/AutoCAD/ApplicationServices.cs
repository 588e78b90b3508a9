// Stand-in for AutoCAD's ApplicationServices and Runtime (AutoCAD can't be had here): the active document, the user's
// profile (none is read), and the attribute that names a command.
namespace Autodesk.AutoCAD.ApplicationServices
{
    using System.IO;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;

    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static UserConfigurationManager UserConfigurationManager { get; } = new UserConfigurationManager();
    }

    public sealed class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }

    public sealed class Document
    {
        internal Document(TextReader input, TextWriter output, bool echo)
        {
            this.Database = new Database();
            this.Editor = new Editor(this.Database, input, output, echo);
        }

        public Database Database { get; }
        public Editor Editor { get; }
    }

    public interface IConfigurationSection
    {
    }

    public sealed class UserConfigurationManager
    {
        /// <summary>
        /// Gives a section that holds no values, so no profile setting can be read, unlike AutoCAD,
        /// where the current profile's section reads the user's stored settings.
        /// </summary>
        public IConfigurationSection OpenCurrentProfile() { return new Profile(); }

        private sealed class Profile : IConfigurationSection
        {
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { this.GlobalName = globalName; }

        public string GlobalName { get; }
    }
}
