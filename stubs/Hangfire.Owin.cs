// Stand-in for Hangfire's OWIN extensions (Hangfire.Core's net46 build, which needs the unserved Owin assembly) and
// for Hangfire.SqlServer (no SQL Server here). Hangfire.Core itself is the real package (netstandard2.0 build).
// - UseHangfireServer starts a real BackgroundJobServer, stopped and disposed when the host cancels "host.OnAppDisposing".
// - UseHangfireDashboard: the dashboard is OWIN middleware and there is no OWIN pipeline to serve it from, so no
//   dashboard is served and the call does nothing else.
// - UseSqlServerStorage hands on to Hangfire.MemoryStorage: jobs and recurring schedules live in memory for the life of
//   the process (the connection string name is not used).
using System;
using System.Collections.Generic;
using System.Threading;
using Hangfire.MemoryStorage;
using Owin;

namespace Hangfire
{
    public static class AppBuilderExtensions
    {
        private static readonly List<BackgroundJobServer> Servers = new List<BackgroundJobServer>();

        public static IAppBuilder UseHangfireServer(this IAppBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            object value;
            if (!builder.Properties.TryGetValue("host.OnAppDisposing", out value) || !(value is CancellationToken) || !((CancellationToken)value).CanBeCanceled)
            {
                throw new InvalidOperationException("The OWIN environment has no CancellationToken under 'host.OnAppDisposing'; create a BackgroundJobServer yourself instead.");
            }
            var server = new BackgroundJobServer();
            lock (Servers)
            {
                // Held here so the server lives as long as the application.
                Servers.Add(server);
            }
            ((CancellationToken)value).Register(() =>
            {
                server.SendStop();
                server.Dispose();
                lock (Servers)
                {
                    Servers.Remove(server);
                }
            });
            return builder;
        }

        public static IAppBuilder UseHangfireDashboard(this IAppBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            return builder;
        }
    }

    public static class SqlServerStorageExtensions
    {
        public static IGlobalConfiguration<MemoryStorage.MemoryStorage> UseSqlServerStorage(this IGlobalConfiguration configuration, string nameOrConnectionString)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (string.IsNullOrEmpty(nameOrConnectionString))
            {
                throw new ArgumentNullException("nameOrConnectionString");
            }
            return configuration.UseMemoryStorage();
        }
    }
}
