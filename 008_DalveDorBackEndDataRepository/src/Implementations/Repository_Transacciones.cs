using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Transacciones : IRepository_Transacciones
    {
        public void CambiarPreciosMasivamenteAbonos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            throw new NotImplementedException();
        }

        public void CambiarPreciosMasivamenteArticulosDeAbono(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            throw new NotImplementedException();
        }

        public void CambiarPreciosMasivamenteComodatos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            throw new NotImplementedException();
        }

        public long EjecutarProcesoDiario(DateTime fechaDeProceso, long procesoId, int? repartoId, int? diaId, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void GenerarDisponiblidadDeArticulosDeAbonos(int articuloId, int clienteId, DateTime fechaDesde, DateTime fechaHasta, int cantidad, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void GenerarFacturasPdfPendientes(IRepository_Facturas repFacturas, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarAbonosDeCliente(DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarAbonosDeCliente(DateTime fecha, int cliente_id, List<long> abonosIds, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarAbonosDeCliente_Hoy(CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ModificarDisponibilidad(long disponibleId, int cantidad, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void TransaccionVentaEntregaCobro(Confirmacion_VentaEntrega datosConfirmacion)
        {
            throw new NotImplementedException();
        }
    }
}
