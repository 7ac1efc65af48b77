/*
 * Handles envases lent to and returned by clients: registering, reading and deleting
 * préstamo/devolución rows, listing them by client and dates, by reparto or by hoja de ruta, and
 * listing pending loans. It also manages stock solicitudes that are created, approved or cancelled
 * under a session. ActualizarPrestamos takes no arguments, so its scope is set entirely by the
 * implementation.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Envases
    {
        void ActualizarPrestamos();

        void AprobarSolicitud(long solicitudId, CurrentSession_DTO session);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> BuscarPrestamosDevolucionesEnvases(DateTime desde, DateTime hasta, int? repartoId);

        void CancelarSolicitud(long solicitudId, CurrentSession_DTO session);

        /// <summary>
        /// The request is built from plain values rather than a DTO. Because hojaDeRutaId is
        /// nullable, a request need not be tied to a hoja de ruta.
        /// </summary>
        void CrearSolicitudDeStockParaCompenzarPrestamo(int articuloId, int clienteId, int cantidad, int motivoId, long? hojaDeRutaId, CurrentSession_DTO session);

        void EliminarPrestamoDevolucionEnvases(long itemId);

        List<EnvaseDeCliente_DTO> ObtenerEnvasesDeCliente(int clienteId, CurrentSession_DTO session);

        List<VIEW_ComodatosXCliente_DTO> ObtenerEnvasesDeComodatos(int clienteId, CurrentSession_DTO session);

        PrestamosDevolucione_DTO ObtenerPrestamoDevolucionEnvases(long devolucionId);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesDeCliente(int cliente_id, DateTime desde, DateTime hasta);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesXHojaDeRuta(long hojaDeRutaId);

        /// <summary>
        /// Pending loans come in two shapes: accumulated rows per client or per hoja de ruta, and
        /// individual rows per client.
        /// </summary>
        List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendienteAcumulados(int clienteId, CurrentSession_DTO session);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosPendienteDeDevolucion(int clienteId, CurrentSession_DTO session);

        List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendientesDeHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO session);

        /// <summary>
        /// Every filter is nullable, dates included, so any combination may be left unset.
        /// </summary>
        List<VIEW_SolicitudDeStock_DTO> ObtenerSolicitudesDeStock(int? estadoId, int? clienteId, DateTime? desde, DateTime? hasta, int? repartoId, int? tipoSolicitudId, int? idVerRelevamiento);

        PrestamosDevolucione_DTO RegistrarPrestamoDevolucionEnvases(PrestamosDevolucione_DTO presDevEnvases);
    }
}
