/*
 * Lists purchase orders for a client by int cliente_id and reads, saves, changes or deletes one
 * order by long id. Every member takes a raw token string rather than a CurrentSession_DTO.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_OrdenesDeCompra
    {
        List<VIEW_OrdenesDeCompra_DTO> ObtenerOrdenesDeCompra(int cliente_id, String token);

        OrdenesDeCompra_DTO Obtener_OrdenDeCompra(long orden_id, String token);

        /// <summary>
        /// Returns the saved OrdenesDeCompra_DTO, while Modificar_OrdenDeCompra below returns
        /// nothing.
        /// </summary>
        OrdenesDeCompra_DTO Guardar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra, String token);

        void Modificar_OrdenDeCompra(OrdenesDeCompra_DTO OrdenDeCompra, String token);

        void Eliminar_OrdenDeCompra(long orden_id, String token);
    }
}
