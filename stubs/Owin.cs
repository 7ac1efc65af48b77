// Stand-in for Owin, Microsoft.Owin and Katana's System.Web host (Microsoft.Owin.Host.SystemWeb), none of them served:
// IAppBuilder, OwinStartupAttribute, and a host that, as Katana does, registers an HTTP module before the application
// starts and, when the first HttpApplication is set up, finds the class named by [assembly: OwinStartup] and calls its
// Configuration(IAppBuilder) once. There is no OWIN request pipeline: requests stay with ASP.NET MVC.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;

[assembly: PreApplicationStartMethod(typeof(Microsoft.Owin.Host.SystemWeb.PreApplicationStart), "Initialize")]

namespace Owin
{
    /// <summary>The application being configured; its Properties carry the host's keys ("host.OnAppDisposing", ...).</summary>
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }
}

namespace Microsoft.Owin
{
    /// <summary>Names the class whose Configuration(IAppBuilder) method configures the application.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class OwinStartupAttribute : Attribute
    {
        public OwinStartupAttribute(Type startupType)
        {
            if (startupType == null)
            {
                throw new ArgumentNullException("startupType");
            }
            StartupType = startupType;
        }

        public Type StartupType { get; private set; }
    }
}

namespace Microsoft.Owin.Builder
{
    using global::Owin;

    public class AppBuilder : IAppBuilder
    {
        private readonly IDictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.Ordinal);

        public IDictionary<string, object> Properties
        {
            get { return _properties; }
        }
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    using Microsoft.Owin.Builder;

    /// <summary>Runs before the application starts (PreApplicationStartMethod) and registers OwinHttpModule.</summary>
    public static class PreApplicationStart
    {
        private static bool _registered;

        public static void Initialize()
        {
            if (_registered || "false".Equals(ConfigurationManager.AppSettings["owin:AutomaticAppStartup"], StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            _registered = true;
            // HttpApplication.RegisterModule is what DynamicModuleUtility calls on .NET; Mono's DynamicModuleUtility
            // writes into the read-only httpModules section instead, so the System.Web call is made directly.
            HttpApplication.RegisterModule(typeof(OwinHttpModule));
        }
    }

    /// <summary>Starts the OWIN application once, when the first HttpApplication instance initializes its modules.</summary>
    public sealed class OwinHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            OwinApplication.EnsureStarted();
        }

        public void Dispose()
        {
        }
    }

    internal static class OwinApplication
    {
        private static readonly object _lock = new object();
        private static bool _started;
        private static AppDisposing _disposing;

        public static void EnsureStarted()
        {
            if (_started)
            {
                return;
            }
            lock (_lock)
            {
                if (_started)
                {
                    return;
                }
                // As with Katana's LazyInitializer, a startup that throws is tried again on the next initialization.
                Type startupType = FindStartupType();
                var disposing = new AppDisposing();
                var app = new AppBuilder();
                app.Properties["owin.Version"] = "1.0";
                app.Properties["host.AppName"] = HostingEnvironment.IsHosted ? HostingEnvironment.SiteName + HostingEnvironment.ApplicationID : AppDomain.CurrentDomain.FriendlyName;
                app.Properties["host.OnAppDisposing"] = disposing.Token;
                try
                {
                    InvokeConfiguration(startupType, app);
                }
                catch
                {
                    disposing.Stop(true);
                    throw;
                }
                _disposing = disposing;
                _started = true;
            }
        }

        private static Type FindStartupType()
        {
            var assemblies = new List<Assembly>();
            if (HostingEnvironment.IsHosted)
            {
                assemblies.AddRange(BuildManager.GetReferencedAssemblies().Cast<Assembly>());
            }
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());

            var found = new List<Type>();
            foreach (Assembly assembly in assemblies.Distinct())
            {
                object[] attributes;
                try
                {
                    attributes = assembly.GetCustomAttributes(typeof(Microsoft.Owin.OwinStartupAttribute), false);
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Microsoft.Owin.OwinStartupAttribute attribute in attributes)
                {
                    if (!found.Contains(attribute.StartupType))
                    {
                        found.Add(attribute.StartupType);
                    }
                }
            }
            if (found.Count == 0)
            {
                throw new EntryPointNotFoundException("No assembly found containing an OwinStartupAttribute.");
            }
            if (found.Count > 1)
            {
                throw new InvalidOperationException("More than one OwinStartupAttribute found: " + string.Join(", ", found.Select(t => t.FullName)) + ".");
            }
            return found[0];
        }

        private static void InvokeConfiguration(Type startupType, global::Owin.IAppBuilder app)
        {
            MethodInfo method = startupType.GetMethod("Configuration", BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, new[] { typeof(global::Owin.IAppBuilder) }, null);
            if (method == null)
            {
                throw new EntryPointNotFoundException("The class " + startupType.FullName + " has no public Configuration(IAppBuilder) method.");
            }
            object instance = method.IsStatic ? null : Activator.CreateInstance(startupType);
            try
            {
                method.Invoke(instance, new object[] { app });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>Cancels "host.OnAppDisposing" when ASP.NET shuts the application down (or its domain unloads).</summary>
        private sealed class AppDisposing : IRegisteredObject
        {
            private readonly CancellationTokenSource _source = new CancellationTokenSource();

            public AppDisposing()
            {
                if (HostingEnvironment.IsHosted)
                {
                    HostingEnvironment.RegisterObject(this);
                }
                AppDomain.CurrentDomain.DomainUnload += (sender, e) => Stop(true);
            }

            public CancellationToken Token
            {
                get { return _source.Token; }
            }

            public void Stop(bool immediate)
            {
                lock (_source)
                {
                    if (!_source.IsCancellationRequested)
                    {
                        _source.Cancel();
                    }
                }
                if (HostingEnvironment.IsHosted)
                {
                    HostingEnvironment.UnregisterObject(this);
                }
            }
        }
    }
}
