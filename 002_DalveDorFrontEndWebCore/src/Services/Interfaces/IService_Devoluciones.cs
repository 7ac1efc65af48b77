/*
 * Declares the operations the web front end calls for product returns: registering one or several
 * returns, reading one back, and listing returnable articles, return reasons and return views.
 * Every member takes the caller's CurrentSession_DTO as its last parameter.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.Common.Utilities;

    public interface IService_Devoluciones
    {
        Devolucion_DTO RegistrarDevolucion(Devolucion_DTO devolucion, CurrentSession_DTO currentSession);

        /// <summary>
        /// Registers a list of returns for one returning client and yields a single
        /// NotaDeCredito_DTO, so the whole batch maps to one credit note result rather than one per
        /// return.
        /// </summary>
        NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, int clienteDevuelve_id, CurrentSession_DTO currentSession);

        Devolucion_DTO ObtenerDevolucion(long id, CurrentSession_DTO currentSession);

        List<VIEW_ArticulosConsumidosRecientes_DTO> ObtenerArticulosPosiblesDevoluciones(int clienteEntregado_id, CurrentSession_DTO currentSession);

        List<SAT_Motivos_Devolucion_DTO> ObtenerMotivosDeDevolucion(CurrentSession_DTO currentSession);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Same query as the overload above, bounded by desde and hasta; the
        /// ObtenerDevolucionesSucursal pair below takes a single cliente_id instead of
        /// clientePadre_id.
        /// </summary>
        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, CurrentSession_DTO currentSession);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);
    }
}
