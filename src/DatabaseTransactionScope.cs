namespace App.Singletons
{
    using Autodesk.AutoCAD.DatabaseServices;

    // The work of one command on the drawing, in one transaction, committed when the scope is disposed.
    public sealed partial class DatabaseTransactionScope
    {
        private Transaction Transaction
        {
            get { return this.transaction ?? (this.transaction = this.database.TransactionManager.StartTransaction()); }
        }

        // into the current space of the drawing
        public void Add(Entity entity)
        {
            BlockTableRecord space = this.Open<BlockTableRecord>(this.database.CurrentSpaceId);
            space.AppendEntity(entity);
            this.Transaction.AddNewlyCreatedDBObject(entity, true);
        }

        // for change
        public T Open<T>(ObjectId id) where T : DBObject
        {
            return (T)this.Transaction.GetObject(id, OpenMode.ForWrite);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && this.transaction != null)
            {
                this.transaction.Commit();
                this.transaction.Dispose();
            }
        }
    }
}
