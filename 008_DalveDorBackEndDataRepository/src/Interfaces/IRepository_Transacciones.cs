/*
 * A contract with no state of its own. The three CambiarPreciosMasivamente methods share one
 * filter set: modification type, percentage, amount, final cap, client type, final price, included
 * and excluded client lists, and a single nullable zona_ids. The two methods for articles and
 * comodatos also take rubro_id and producto. Every other member except
 * TransaccionVentaEntregaCobro takes a CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Transacciones
    {
        void CambiarPreciosMasivamenteAbonos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids);

        void CambiarPreciosMasivamenteArticulosDeAbono(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids);

        void CambiarPreciosMasivamenteComodatos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids);

        /// <summary>
        /// This is the only member that takes an IDbTransaction, so it can run inside a transaction
        /// the caller opened. It returns a long besides the procesoId it receives.
        /// </summary>
        long EjecutarProcesoDiario(DateTime fechaDeProceso, long procesoId, int? repartoId, int? diaId, IDbTransaction transaction, CurrentSession_DTO currentSession);

        void GenerarDisponiblidadDeArticulosDeAbonos(int articuloId, int clienteId, DateTime fechaDesde, DateTime fechaHasta, int cantidad, CurrentSession_DTO currentSession);

        /// <summary>
        /// The IRepository_Facturas it works with is passed in on each call.
        /// </summary>
        void GenerarFacturasPdfPendientes(IRepository_Facturas repFacturas, CurrentSession_DTO currentSession);

        void ImputarAbonosDeCliente(DateTime fecha, CurrentSession_DTO currentSession);

        /// <summary>
        /// This overload adds one cliente_id and a list of abono ids to the date of the first
        /// overload, while ImputarAbonosDeCliente_Hoy takes no date at all.
        /// </summary>
        void ImputarAbonosDeCliente(DateTime fecha, int cliente_id, List<long> abonosIds, CurrentSession_DTO currentSession);

        void ImputarAbonosDeCliente_Hoy(CurrentSession_DTO currentSession);

        void ModificarDisponibilidad(long disponibleId, int cantidad, CurrentSession_DTO currentSession);

        void TransaccionVentaEntregaCobro(Confirmacion_VentaEntrega datosConfirmacion);
    }
}
