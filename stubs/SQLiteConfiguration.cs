// Stand-in for the SQL Server that EF's default connection factory would reach: "EFSample" names
// the SQLite file EFSample.db in the working directory. System.Data.SQLite.EF6 does the SQL; this
// file adds the database exists, create and delete that EfInitializer needs.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Text;

namespace EFFirstSample
{
    /// <summary>
    /// Registers System.Data.SQLite with Entity Framework and makes a context name with no
    /// connection string of its own open that name plus .db, with foreign keys enforced. Query and
    /// command SQL goes to the library's own provider services. Existence, deletion and creation
    /// work on the file directly: exists tests for the file, delete clears the connection pools
    /// first, and create runs one CREATE TABLE per entity set with primary and foreign keys
    /// (cascading where the model says so) but no indexes.
    /// </summary>
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            this.SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            this.SetProviderServices("System.Data.SQLite", new SQLiteFileProviderServices());
            this.SetDefaultConnectionFactory(new SQLiteFileConnectionFactory());
        }
    }

    public class SQLiteFileConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new SQLiteConnection("Data Source=" + nameOrConnectionString + ".db;Foreign Keys=True");
        }
    }

    public class SQLiteFileProviderServices : DbProviderServices
    {
        private readonly DbProviderServices inner =
            (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return this.inner.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return this.inner.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return this.inner.CreateCommandDefinition(providerManifest, commandTree);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(FileOf(connection));
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(FileOf(connection));
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = this.DbCreateDatabaseScript(null, storeItemCollection);
                command.ExecuteNonQuery();
            }
            connection.Close();
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var script = new StringBuilder();
            var container = storeItemCollection.GetItems<EntityContainer>().Single();
            foreach (var set in container.EntitySets)
            {
                var keys = set.ElementType.KeyProperties;
                var identity = keys.Count == 1 && keys[0].StoreGeneratedPattern == StoreGeneratedPattern.Identity;
                var lines = set.ElementType.Properties.Select(p => "\"" + p.Name + "\" "
                    + (identity && keys[0] == p ? "integer PRIMARY KEY AUTOINCREMENT" : p.TypeName + (p.Nullable ? "" : " NOT NULL"))).ToList();
                if (!identity)
                {
                    lines.Add("PRIMARY KEY (" + Columns(keys) + ")");
                }
                foreach (var association in container.AssociationSets.Where(a => a.ElementType.IsForeignKey))
                {
                    var constraint = association.ElementType.Constraint;
                    if (association.AssociationSetEnds[constraint.ToRole.Name].EntitySet == set)
                    {
                        var principal = (AssociationEndMember)constraint.FromRole;
                        lines.Add("FOREIGN KEY (" + Columns(constraint.ToProperties) + ") REFERENCES \""
                            + TableOf(association.AssociationSetEnds[principal.Name].EntitySet) + "\" (" + Columns(constraint.FromProperties) + ")"
                            + (principal.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : ""));
                    }
                }
                script.AppendLine("CREATE TABLE \"" + TableOf(set) + "\" (" + string.Join(", ", lines) + ");");
            }
            return script.ToString();
        }

        private static string FileOf(DbConnection connection)
        {
            return new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource;
        }

        private static string TableOf(EntitySet set)
        {
            return set.Table ?? set.Name;
        }

        private static string Columns(IEnumerable<EdmProperty> properties)
        {
            return string.Join(", ", properties.Select(p => "\"" + p.Name + "\""));
        }
    }
}
