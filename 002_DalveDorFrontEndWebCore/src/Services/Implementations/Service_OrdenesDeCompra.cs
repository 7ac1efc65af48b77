/*
 * Purchase-order service that passes each listing, read, save, update and delete straight to
 * IRepository_OrdenesDeCompra. Order ids are long while the client id used for listing is int,
 * matching the repository signatures.
 */
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_OrdenesDeCompra : IService_OrdenesDeCompra
    {
        private IRepository_OrdenesDeCompra _repOrdenesDeCompra;
        private IRepository_General _repGeneral;

        public Service_OrdenesDeCompra(IRepository_OrdenesDeCompra repOrdenesDeCompra, IRepository_General repGeneral)
        {
            _repOrdenesDeCompra = repOrdenesDeCompra;
            _repGeneral = repGeneral;
        }

        /// <summary>
        /// Lists one client's orders as view rows, not as editable OrdenesDeCompra_DTO objects.
        /// </summary>
        public List<VIEW_OrdenesDeCompra_DTO> ObtenerOrdenesDeCompra(int cliente_id, string token)
        {
            return _repOrdenesDeCompra.ObtenerOrdenesDeCompra(cliente_id);
        }

        public OrdenesDeCompra_DTO Obtener_OrdenDeCompra(long orden_id, string token)
        {
            return _repOrdenesDeCompra.Obtener_OrdenDeCompra(orden_id);
        }

        /// <summary>
        /// Returns the DTO produced by the repository's save call.
        /// </summary>
        public OrdenesDeCompra_DTO Guardar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra,string token)
        {
            return _repOrdenesDeCompra.Guardar_OrdenDeCompra(ordenDeCompra);
        }

        /// <summary>
        /// Update and delete return nothing, so a failure can only reach the caller as an exception
        /// from the repository.
        /// </summary>
        public void Modificar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra, string token)
        {
            _repOrdenesDeCompra.Modificar_OrdenDeCompra(ordenDeCompra);
        }

        public void Eliminar_OrdenDeCompra(long orden_id, string token)
        {
            _repOrdenesDeCompra.Eliminar_OrdenDeCompra(orden_id);
        }

    }
}
