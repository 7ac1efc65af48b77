/*
 * Declares listing, reading, saving, modifying and deleting OrdenesDeCompra_DTO records. Orders
 * are listed by int client id but read and deleted by long order id. Guardar returns a DTO while
 * Modificar returns nothing.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_OrdenesDeCompra
    {
        List<VIEW_OrdenesDeCompra_DTO> ObtenerOrdenesDeCompra(int cliente_id);

        OrdenesDeCompra_DTO Obtener_OrdenDeCompra(long orden_id);

        OrdenesDeCompra_DTO Guardar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra);

        void Modificar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra);

        void Eliminar_OrdenDeCompra(long orden_id);
    }
}
