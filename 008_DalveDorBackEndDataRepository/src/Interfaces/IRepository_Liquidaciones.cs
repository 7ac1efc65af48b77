/*
 * Declares read members keyed by a long route-sheet id that return a CierreControlDePlaya_DTO,
 * client orders, GestionDeEnvases and a servicio técnico liquidation. It also declares
 * CapturarLiquidaciones, which takes a date range and returns nothing.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Liquidaciones
    {
        CierreControlDePlaya_DTO ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id);

        /// <summary>
        /// cliente_id is int?, so the client filter can be omitted.
        /// </summary>
        List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientesPedidosDeHojaDeRuta(long hojaDeRuta_id, int? cliente_id);

        GestionDeEnvases ObtenerGestionDeEnvases(long hojaDeRuta_id);

        LiquidacionDeServicioTecnicoDto ObtenerLiquidacionDeServicioTecnico(long hojaDeRutaId, CurrentSession_DTO currentSession);

        void CapturarLiquidaciones(DateTime desde, DateTime hasta);
    }
}
