/*
 * When the type is first used, finds the manifest resource named exactly like the assembly's
 * simple name, reads all its bytes and loads them as an assembly held in a static field.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using System.IO;
    using System.Reflection;

    internal sealed class EmbeddedAssemblyLoader
    {
      private static readonly System.Reflection.Assembly loadedAssembly;

	  static EmbeddedAssemblyLoader()
	  {
		  // The static constructor runs once, so the field is still null here; if no resource
		  // matches, it stays null.
		  if (loadedAssembly == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string expstr = assembly.GetName().Name;
                foreach (string resourceName in assembly.GetManifestResourceNames())
                {
                    if (expstr == resourceName)
                    {
                        Stream stm = assembly.GetManifestResourceStream(expstr);
                        byte[] assemblyRawBytes = StreamBuffer.ReadAllBytes(stm);
                        loadedAssembly = Assembly.Load(assemblyRawBytes);
                        break;
                    }
                }
            }
	  }
    }
}
