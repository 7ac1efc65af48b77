// Stand-in for Unity.Mvc4 (UnityDependencyResolver) and Unity.ServiceLocation (UnityServiceLocator), not served for
// Unity 5: both hand every request to the Unity container they wrap. UnityServiceLocator sits in namespace Unity,
// where its callers look for it.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Unity.Mvc4
{
    /// <summary>Lets ASP.NET MVC build controllers and its services through Unity.</summary>
    public class UnityDependencyResolver : System.Web.Mvc.IDependencyResolver
    {
        private readonly IUnityContainer _container;

        public UnityDependencyResolver(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            _container = container;
        }

        public object GetService(Type serviceType)
        {
            // MVC probes for optional services (IControllerFactory, IViewPageActivator, ...): an interface or abstract
            // type nobody registered means "use the default", so null is returned instead of a resolution failure.
            if ((serviceType.IsInterface || serviceType.IsAbstract) && !_container.IsRegistered(serviceType))
            {
                return null;
            }
            return _container.Resolve(serviceType, null);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}

namespace Unity
{
    /// <summary>Common Service Locator over a Unity container.</summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocator(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
