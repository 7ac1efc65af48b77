using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Movimientos : IRepository_Movimientos
    {
        public List<VIEW_MovimientosConsumos_DTO> ObtenerMovimientos_Consumos(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_MovimientosFacturas_DTO> ObtenerMovimientos_Facturas(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }

        public MovimientosCuentasConsumo_DTO ObtenerMovimientoConsumo(long movimiento_id)
        {
            throw new NotImplementedException();
        }

        public MovimientosFacturacion_DTO ObtenerMovimientoFactura(long movimiento_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDisponiblesPorVigencia(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(long visita_id)
        {
            throw new NotImplementedException();
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_VisitasDeHojasDeRutas_DTO> ObtenerVisitasDeHojasDeRutas(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
