namespace DalveDor.BackEnd.Security
{
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SQLite;

    /// <summary>
    /// EF6 configuration of both contexts (named by the config file's codeConfigurationType): Mono's
    /// DbProviderFactories.GetFactory(connection) returns null for a SQLiteConnection, so the factory is
    /// resolved here.
    /// </summary>
    public class SQLiteDbConfiguration : DbConfiguration
    {
        public SQLiteDbConfiguration() { SetProviderFactoryResolver(new Resolver()); }

        private sealed class Resolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection c)
            { return c is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(c); }
        }
    }
}
