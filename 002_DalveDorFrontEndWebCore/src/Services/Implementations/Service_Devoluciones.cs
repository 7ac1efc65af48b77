/*
 * Handles product returns by forwarding each call to an injected returns repository. The calls
 * register one return or a batch, read a return by id, list the articles a client may return, list
 * return reasons, and list returns for one branch or for all branches of a parent client. No
 * session argument is passed to the repository. The listing methods come in pairs: one overload
 * without dates and one with a from/to range. For the batch case, callers should use the overload
 * that takes clienteDevuelve_id, because that one reaches the repository.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Devoluciones : IService_Devoluciones
    {
        private IRepository_Devoluciones _repDevoluciones;

        public Service_Devoluciones(
            IRepository_Devoluciones repDevoluciones
        )
        {
            _repDevoluciones = repDevoluciones;
        }


        /// <summary>
        /// Registers one return and gives back the repository's DTO. The session is accepted but
        /// not forwarded.
        /// </summary>
        public Devolucion_DTO RegistrarDevolucion(Devolucion_DTO devolucion, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.RegistrarDevolucion(devolucion);
        }

        public NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, CurrentSession_DTO currentSession)
        {
            return null;
        }

        public Devolucion_DTO ObtenerDevolucion(long id, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerDevolucion(id);
        }

        /// <summary>
        /// Keyed on the client that received the delivery, and returns recently consumed articles
        /// as return candidates.
        /// </summary>
        public List<VIEW_ArticulosConsumidosRecientes_DTO> ObtenerArticulosPosiblesDevoluciones(int clienteEntregado_id, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerArticulosPosiblesDevoluciones(clienteEntregado_id);
        }

        public List<SAT_Motivos_Devolucion_DTO> ObtenerMotivosDeDevolucion(CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerMotivosDeDevolucion();
        }

        /// <summary>
        /// Lists returns across every branch under the parent client id, with no date limit.
        /// </summary>
        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerDevolucionesTodasSucursales(clientePadre_id);
        }

        /// <summary>
        /// Same lookup as the overload above, limited to the desde/hasta range.
        /// </summary>
        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerDevolucionesTodasSucursales(clientePadre_id, desde, hasta);
        }

        /// <summary>
        /// Lists returns for a single branch client, with no date bounds.
        /// </summary>
        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerDevolucionesSucursal(cliente_id);
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.ObtenerDevolucionesSucursal(cliente_id, desde, hasta);
        }

        /// <summary>
        /// Batch registration for one returning client. The repository builds and returns a credit
        /// note for the list.
        /// </summary>
        public NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, int clienteDevuelve_id, CurrentSession_DTO currentSession)
        {
            return _repDevoluciones.RegistrarDevoluciones(devoluciones, clienteDevuelve_id);
        }
    }
}
