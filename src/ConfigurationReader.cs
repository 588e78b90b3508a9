/*
 * Opens the current user profile through the AutoCAD configuration manager and keeps a section
 * name beside it, either a stored resource string or one the caller passes.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;

    public sealed class ConfigurationReader
    {
        private IConfigurationSection profile;
        private string sectionName = string.Empty;

        public ConfigurationReader()
        {
            this.sectionName = ResourceBytes.GetString(661);

            this.profile = Application.UserConfigurationManager.OpenCurrentProfile();
        }

        /// <summary>
        /// Stores the given section name as it is, with no check for null or empty.
        /// </summary>
        public ConfigurationReader(string section)
        {
            this.sectionName = section;

            this.profile = Application.UserConfigurationManager.OpenCurrentProfile();
        }
    }
}
