/*
 * Handles devoluciones: listing articles a client could return, reading returns per sucursal or
 * across all sucursales of a parent client, listing motivos, and registering one return or a
 * batch.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Devoluciones
    {
        List<VIEW_ArticulosConsumidosRecientes_DTO> ObtenerArticulosPosiblesDevoluciones(int clienteEntregado_id);

        Devolucion_DTO ObtenerDevolucion(long id);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id);

        /// <summary>
        /// Each listing has an overload that adds a desde/hasta range, while the plain form takes
        /// only the id.
        /// </summary>
        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, DateTime desde, DateTime hasta);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id);

        List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, DateTime desde, DateTime hasta);

        List<SAT_Motivos_Devolucion_DTO> ObtenerMotivosDeDevolucion();

        Devolucion_DTO RegistrarDevolucion(Devolucion_DTO devolucion);

        /// <summary>
        /// The batch form returns a NotaDeCredito_DTO rather than the saved returns, and it names
        /// the returning client once for all items.
        /// </summary>
        NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, int clienteDevuelve_id);
    }
}
