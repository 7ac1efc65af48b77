/*
 * Sets up the application's dependency injection by filling one Unity container with
 * interface-to-class mappings for web services, data repositories, security providers and a
 * progress provider. Initialise builds that container through BuildUnityContainer, keeps it in a
 * static field and hands it to both the common service locator and the MVC dependency resolver.
 * Code that goes through either entry point therefore resolves from the same mappings. Initialise
 * must run before anything resolves a service or controller; until then the static field is null
 * and neither resolver has been set.
 */
using CommonServiceLocator;
using Unity;
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using Unity.Mvc4;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Email;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository.MongoDb.Repositories;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.BackEnd.Security.Providers;
using DalveDor.Common.Utilities.Providers;
using DalveDor.FrontEnd.WebCore.Services.Implementations;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Providers;

namespace DalveDor.FrontEnd.WebUI
{
    /// <summary>
    /// Static holder for the container; it has no instance state, so the field below is shared by
    /// the whole application domain.
    /// </summary>
    public static class Bootstrapper
    {
        #region Fields

        /// <summary>
        /// Set only by Initialise: null before the first call, and replaced by a freshly built
        /// container if Initialise is called again.
        /// </summary>
        public static IUnityContainer _UnityConteiner;

        #endregion Fields

        #region Methods
        /// <summary> 
        /// Carga el DI con los tipos registrados. 
        /// </summary> 
        public static IUnityContainer Initialise()
        {
            // All mappings are registered before the container is stored or published, so neither
            // resolver is ever handed a container that is still being filled.
            var container = BuildUnityContainer();
            _UnityConteiner = container;

            // The provider is a factory, so each request for the current locator creates a new
            // UnityServiceLocator wrapper, but every wrapper reads the one container captured here
            // and sees the same registrations.
            ServiceLocator.SetLocatorProvider(() =>
            {
                return new UnityServiceLocator(container);
            });

            // MVC asks this resolver when it needs a controller or another framework service;
            // Unity builds the requested type and fills its constructor parameters from the
            // mappings registered in BuildUnityContainer.
            DependencyResolver.SetResolver(new UnityDependencyResolver(container));
            // Returned as well as stored, so the caller can add registrations or resolve directly
            // without reading the static field.
            return container;
        }

        /// <summary>
        /// Every mapping here uses RegisterType with no lifetime manager, which in Unity means
        /// transient: each resolve of an interface creates a new instance of its mapped class
        /// rather than sharing one.
        /// </summary>
        private static IUnityContainer BuildUnityContainer()
        {
            var container = new UnityContainer();

            var isTestingEnv = WebConfigurationManager.AppSettings["IsTestingEnv"].ToUpper().Equals("TRUE");
            var isMobileBackupImportedInMongoDatabase = String.IsNullOrEmpty(WebConfigurationManager.AppSettings["MongoDatabase"]);

            #region Web Services
            // Service layer mappings. When one of these classes takes a repository or provider
            // interface in its constructor, Unity supplies the class mapped further down, because
            // resolution only happens after the whole method has run; the order of distinct
            // mappings therefore does not affect what gets built.
            container.RegisterType<IService_Security, Service_Security>();
            container.RegisterType<IService_Menu, Service_Menu>();
            container.RegisterType<IService_Cliente, Service_Cliente>();
            container.RegisterType<IService_Usuario, Service_Usuarios>();
            container.RegisterType<IService_General, Service_General>();
            container.RegisterType<IService_Reparto, Service_Reparto>();
            container.RegisterType<IService_Articulos, Service_Articulos>();
            container.RegisterType<IService_Comodatos, Service_Comodatos>();
            container.RegisterType<IService_ArchivosAdjuntos, Service_ArchivosAdjuntos>();
            container.RegisterType<IService_Dispensers, Service_Dispensers>();
            container.RegisterType<IService_AbonosClientes, Service_AbonosClientes>();
            container.RegisterType<IService_OrdenesDeCompra, Service_OrdenesDeCompra>();
            container.RegisterType<IService_Facturas, Service_Facturas>();
            container.RegisterType<IServiceTransacciones, Service_Transacciones>();
            container.RegisterType<IService_Movimientos, Service_Movimientos>();
            container.RegisterType<IService_VentasEntregas, Service_VentasEntregas>();
            container.RegisterType<IService_Devoluciones, Service_Devoluciones>();
            container.RegisterType<IService_HojasDeRutas, Service_HojasDeRutas>();
            container.RegisterType<IService_ControlDePlaya, Service_ControlDePlaya>();
            container.RegisterType<IService_Envases, Service_Envases>();
            container.RegisterType<IService_Pedidos, Service_Pedidos>();
            container.RegisterType<IService_NotasDeCredito, Service_NotasDeCredito>();
            container.RegisterType<IService_TransaccionesTemporales, Service_TransaccionesTemporales>();
            container.RegisterType<IService_Logs, Service_Logs>();
            container.RegisterType<IService_ChequesDepositos, Service_ChequesDepositos>();
            container.RegisterType<IService_GastosReparto, Service_GastosReparto>();
            container.RegisterType<IService_Incidentes, Service_Incidentes>();
            container.RegisterType<IService_ServicioTecnico, Service_ServicioTecnico>();
            container.RegisterType<IService_AjustesCuenta, Service_AjustesCuenta>();
            container.RegisterType<IService_Reportes, Service_Reportes>();
            #endregion

            #region Repositories
            // Data access mappings; each line makes the class on the right the default answer for
            // the interface on the left, and if an interface is registered more than once Unity
            // keeps the later registration as its default.
            container.RegisterType<IRepository_Clientes, Repository_Clientes>();
            container.RegisterType<IRepository_General, Repository_General>();
            container.RegisterType<IRepository_Repartos, Repository_Repartos>();
            container.RegisterType<IRepository_Articulos, Repository_Articulos>();
            container.RegisterType<IRepository_Comodatos, Repository_Comodatos>();
            container.RegisterType<IRepository_ArchivosAdjuntos, Repository_ArchivosAdjuntos>();
            container.RegisterType<IRepository_Dispensers, Repository_Dispensers>();
            container.RegisterType<IRepository_AbonosClientes, Repository_AbonosClientes>();
            container.RegisterType<IRepository_OrdenesDeCompra, Repository_OrdenesDeCompra>();
            container.RegisterType<IRepository_Facturas, Repository_Facturas>();
            container.RegisterType<IRepository_Transacciones, Repository_Transacciones>();
            container.RegisterType<IRepository_Movimientos, Repository_Movimientos>();
            container.RegisterType<IRepository_VisitasAClientes, Repository_VistasAClientes>();
            container.RegisterType<IRepository_VentasEntregas, Repository_VentasEntregas>();
            container.RegisterType<IRepository_Devoluciones, Repository_Devoluciones>();
            container.RegisterType<IRepository_HojasDeRuta, Repository_HojasDeRuta>();
            container.RegisterType<IRepository_ControlDePlaya, Repository_ControlDePlaya>();
            container.RegisterType<IRepository_Envases, Repository_Envases>();
            container.RegisterType<IRepository_Pedidos, Repository_Pedidos>();
            container.RegisterType<IRepository_NotasDeCredito, Repository_NotasDeCredito>();
            container.RegisterType<IRepository_TransaccionesTemporales, Repository_TransaccionesTemporales>();
            container.RegisterType<IRepository_Logs, Repository_Logs>();
            container.RegisterType<IRepository_Usuarios, Repository_Usuarios>();
            container.RegisterType<IRepository_ChequesDepositos, Repository_ChequesDepositos>();
            container.RegisterType<IRepository_Gastos, Repository_Gastos>();
            container.RegisterType<IRepository_Incidentes, Repository_Incidentes>();
            container.RegisterType<IRepository_ServicioTecnico, Repository_ServicioTecnico>();
            container.RegisterType<IRepository_AjustesCuenta, Repository_AjustesCuenta>();
            container.RegisterType<IRepository_Reportes, Repository_Reportes>();
            container.RegisterType<IRepository_Moviles, Repository_Moviles>();
            container.RegisterType<IRepositoryAfipComprobantesElectronicos, RepositoryAfipComprobantesElectronicos>();
            container.RegisterType<IRepository_ComprobantesFiscales, Repository_ComprobantesFiscales>();
            container.RegisterType<IRepository_PlanificacionDeCarga, Repository_PlanificacionDeCarga>();
            container.RegisterType<IRepository_Vehiculos, Repository_Vehiculos>();
            container.RegisterType<IRepository_EmailSender, Repository_EmailSender>();
            container.RegisterType<IRepository_AgenciasDeCobros, Repository_AgenciasDeCobros>();
            container.RegisterType<IRepository_ComprobantesFisicos, Repository_ComprobantesFisicos>();
            container.RegisterType<IRepository_Sync, Repository_Sync>();
            container.RegisterType<IRepository_Ciudades, Repository_Ciudades>();
            container.RegisterType<IRepository_Vehiculos, Repository_Vehiculos>();
            container.RegisterType<IRepositoryEmails, RepositoryEmails>();
            container.RegisterType<IRepository_UsuarioCliente, Repository_UsuarioCliente>();
            container.RegisterType<IRepository_DescargaComprobantes, Repository_DescargaComprobantes>();
            container.RegisterType<IRepository_Publicaciones, Repository_Publicaciones>();
            container.RegisterType<IRepository_CentrosDeFacturacion, Repository_CentrosDeFacturacion>();
            container.RegisterType<IRepository_Liquidaciones, Repository_Liquidaciones>();
            container.RegisterType<IRepository_Configuraciones, Repository_Configuraciones>();
            container.RegisterType<IRepository_CuentaFacturacion, Repository_CuentaFacturacion>();
            container.RegisterType<IRepository_ProcesoDeFacturacion, Repository_ProcesoDeFacturacion>();
            container.RegisterType<IRepository_GeneracionDeComprobantes, Repository_GeneracionDeComprobantes>();
            container.RegisterType<IRepository_MensajesEnComprobanteFiscal, Repository_MensajesEnComprobanteFiscal>();
            container.RegisterType<IRepository_ListaDePrecios, Repository_ListaDePrecios>();
            #endregion

            #region Security Providers
            // Resolved the same way as the services and repositories: any constructor asking for
            // IUsuariosProvider or ISecurityProvider receives a new instance of the class mapped
            // here.
            container.RegisterType<IUsuariosProvider, UsuariosProvider>();
            container.RegisterType<ISecurityProvider, SecurityProvider>();
            #endregion

            #region Additional Providers
            // Follows the same transient rule, so two separate resolves of IProgressProvider never
            // share one ProgressProvider instance.
            container.RegisterType<IProgressProvider, ProgressProvider>();
            #endregion

            // Runs after every fixed mapping above, so a registration added through RegisterTypes
            // for an interface that is already mapped would become that interface's default.
            RegisterTypes(container);

            // Returned without publishing; storing it and setting the locator and MVC resolver is
            // left to Initialise.
            return container;
        }

        /// <summary>
        /// Public, so a caller holding any container can apply the same extra registrations; its
        /// body registers nothing, leaving the container with only the mappings made in
        /// BuildUnityContainer.
        /// </summary>
        public static void RegisterTypes(IUnityContainer container)
        {
        }
        #endregion
    }
}
