/*
 * Ties a transaction scope to a database, either the active document's or one passed in, and
 * Dispose hands off to Dispose(bool) and suppresses finalization.
 */
namespace App.Singletons
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using System;

    public sealed partial class DatabaseTransactionScope : IDisposable
    {
        protected Database database;
        protected Transaction transaction;

        /// <summary>
        /// The active document's database is read once, at construction.
        /// </summary>
        public DatabaseTransactionScope()
        {
            this.database = Application.DocumentManager.MdiActiveDocument.Database;
        }

        public DatabaseTransactionScope(Database db)
        {
            this.database = db;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
