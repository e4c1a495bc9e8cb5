using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Databases
{
    /// <summary>
    /// Настройка Entity Framework для локальной БД SQLite без app.config: фабрики провайдера,
    /// его службы и поиск фабрики по соединению (без него EF6 под Mono не находит фабрику у
    /// SQLiteConnection). EF6 находит этот класс сам, в сборке контекста.
    /// Схему БД создаёт CreateOrUpdateLocalDB_ByModel_SQLite, поэтому инициализатор отключён.
    /// </summary>
    internal sealed class EntityDB_SQLiteConfiguration : DbConfiguration
    {
        public EntityDB_SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
            SetDatabaseInitializer<EntityDB_SettingsDB_SQLite>(null);
        }

        private sealed class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection _connection)
            {
                if (_connection is SQLiteConnection)
                    return SQLiteFactory.Instance;
                if (_connection is EntityConnection)
                    return EntityProviderFactory.Instance;
                return null;
            }
        }
    }
}
