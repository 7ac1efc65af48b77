/*
 * Declares the transactional operations: confirming a sale with delivery and collection, building
 * and invoicing billing processes, applying client abonos for a date, and running the daily sales,
 * delivery and billing process. It also covers bulk price changes and invoice PDF generation.
 * Every operation takes the caller's CurrentSession_DTO rather than a raw token. The three
 * ImputarAbonosDeCliente overloads narrow the same process step by step: first today, then a given
 * date, then one client and chosen abono ids on that date.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IServiceTransacciones
    {
        //-------------------------------------------------------
        //  CONTROLES
        //-------------------------------------------------------
        //válidos para todos los servicios
        void TransaccionVentaEntregaCobro(Confirmacion_VentaEntrega datosConfirmacion, CurrentSession_DTO currentSession);


        //-------------------------------------------------------
        //  FACTURACION
        //-------------------------------------------------------
        void GenerarProcesosDeFacturacion_HOY(CurrentSession_DTO currentSession);        
        /// <summary>
        /// pendientes, repartoId and diaId are nullable, so callers may leave them unset; the
        /// process date and tipoClienteId must always be given.
        /// </summary>
        List<VIEW_ProcesosFacturacion_DTO> ObtenerProcesosDeFacturacionPendientes(DateTime fechaProcesoFacturacion,
                                                                                  bool? pendientes, int? repartoId, int? diaId, int tipoClienteId,
                                                                                  CurrentSession_DTO currentSession);
        /// <summary>
        /// Takes the billing process as a 64-bit id plus an optional invoice date, and returns the
        /// resulting Factura_DTO.
        /// </summary>
        Factura_DTO FacturarProceso(Int64 procesoFacturacion_id, DateTime? fechaDeFacturacion, 
                                    CurrentSession_DTO currentSession);


        //-------------------------------------------------------
        //  PROCESOS DIARIOS (Imputar Abonos + Facturar)
        //-------------------------------------------------------
        //Proceso "Imputar Abonos"
        void ImputarAbonosDeCliente_Hoy(CurrentSession_DTO currentSession);
        /// <summary>
        /// Date-based overload; the one below adds a client id and a list of 64-bit abono ids for
        /// that date.
        /// </summary>
        void ImputarAbonosDeCliente(DateTime fecha, CurrentSession_DTO currentSession);
        /// <summary>
        /// Narrows the date-based call to one client and the listed abonos only.
        /// </summary>
        void ImputarAbonosDeCliente(DateTime fecha, int cliente_id, List<long> abonosIds, 
                                    CurrentSession_DTO currentSession);

        //Proceso de Ventas + Entregas + Facturacion
        long EjecutarProcesoDiario(DateTime fechaDeProceso, long procesoId, int? repartoId, int? diaId,
                                   CurrentSession_DTO currentSession);
        /// <summary>
        /// Takes the same 64-bit process id type that EjecutarProcesoDiario returns, so that result
        /// can be passed straight in here.
        /// </summary>
        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerItemsAFacturar(Int64 proceso_id,
                                                                      CurrentSession_DTO currentSession);

        //-------------------------------------------------------
        //  MODIFICACION MASIVA DE PRECIOS
        //-------------------------------------------------------
        void CambiarPreciosMasivamenteAbonos(TiposDeModificacionDePrecio tipoModificacion,
                                             decimal porcentajeAumento,
                                             decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente,
                                             decimal precioFinal, List<int> clientesIncluidos, List<int> clientesExcluidos,
                                             int? zona_ids,
                                             CurrentSession_DTO currentSession);

        /// <summary>
        /// Has the parameters of CambiarPreciosMasivamenteAbonos, in the same order, with nullable
        /// rubro_id and producto added between precioFinal and the client lists.
        /// </summary>
        void CambiarPreciosMasivamenteArticulosDeAbono(TiposDeModificacionDePrecio tipoModificacion,
                                                        decimal porcentajeAumento,
                                                        decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente,
                                                        decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos,
                                                        List<int> clientesExcluidos, int? zona_ids,
                                                        CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes exactly the parameter list of CambiarPreciosMasivamenteArticulosDeAbono in the
        /// same order, so a caller can switch between the two by method name alone.
        /// </summary>
        void CambiarPreciosMasivamenteComodatos(TiposDeModificacionDePrecio tipoModificacion,
                                                decimal porcentajeAumento,
                                                decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente,
                                                decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos,
                                                List<int> clientesExcluidos, int? zona_ids,
                                                CurrentSession_DTO currentSession);


        //-------------------------------------------------------
        //  IMPRIMIR FACTURAS PDFs
        //-------------------------------------------------------
        void GenerarFacturasPdfPendientes(CurrentSession_DTO currentSession);
        /// <summary>
        /// Single-invoice counterpart of GenerarFacturasPdfPendientes, addressed by a 64-bit
        /// invoice id.
        /// </summary>
        void GenerarFacturaPdf(long facturaId, CurrentSession_DTO currentSession);
    }
}
