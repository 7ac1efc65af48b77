/*
 * An MVC action filter that, before the first action it decorates runs, makes sure the user
 * database exists and that WebSecurity is bound to its user table. OnActionExecuting passes three
 * static fields to LazyInitializer, and all the work happens in the constructor of the nested
 * initializer class. Because the fields are static, every use of the attribute shares one
 * initialization per application domain.
 */
namespace DalveDor.FrontEnd.WebUI.Filters
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Threading;
    using System.Web.Mvc;
    using WebMatrix.WebData;
    using DalveDor.FrontEnd.WebUI.Models;

    /// <summary>
    /// Atributo que fuerza a Entity Framework a crear las entidades del modelo en la base de datos.
    /// Ignore este atributo si quiere borrar la base de datos y generarla nuevamente.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class InitializeSimpleMembershipAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Holds the created initializer. Only its construction matters; nothing reads the instance
        /// afterwards.
        /// </summary>
        private static SimpleMembershipInitializer _initializer;
        private static object _initializerLock = new object();
        /// <summary>
        /// Set to true only after the constructor finishes without throwing, so a failed attempt is
        /// tried again on the next decorated action.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// Runs before each decorated action. After the first success the call only checks the flag
        /// and returns.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            LazyInitializer.EnsureInitialized(ref _initializer, ref _isInitialized, ref _initializerLock);
        }

        private class SimpleMembershipInitializer
        {
            public SimpleMembershipInitializer()
            {

                // Null means Entity Framework runs no initialization strategy for UsersContext on
                // first use. The database is created explicitly just below instead.
                Database.SetInitializer<UsersContext>(null);

                try
                {
                    using (var context = new UsersContext())
                    {
                        // Only a missing database is created. An existing one is left untouched,
                        // even if its tables differ from the model.
                        if (!context.Database.Exists())
                        {
                            ((IObjectContextAdapter)context).ObjectContext.CreateDatabase();
                        }
                    }

                    // The connection name, table and column names must match UsersContext and the
                    // UserProfile entity. autoCreateTables creates the membership tables when they
                    // are absent.
                    WebSecurity.InitializeDatabaseConnection("DefaultConnection", "UserProfile", "UserId", "UserName", autoCreateTables: true);
                }
                catch (Exception ex)
                {
                    // Any failure in either step surfaces as this exception, with the original
                    // kept as the inner exception.
                    throw new InvalidOperationException("The ASP.NET Simple Membership database could not be initialized. For more information, please see http://go.microsoft.com/fwlink/?LinkId=256588", ex);
                }
            }
        }
    }
}
