/*
 * Service for temporary visit and sale records of a route sheet (hoja de ruta), stored through
 * IRepository_TransaccionesTemporales. A record is found either by its own id or by client plus
 * sheet id. Only GuardarVentaVisita does work of its own. It marks the record as visited and, for
 * a visit that is not absent, rebuilds the operation flags from the detail collections and fills
 * in a missing timestamp before saving. Absence and no-management events go through their own
 * methods, which carry coordinates.
 */
using System;
using System.Linq;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.BackEnd.Common.Utilities;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_TransaccionesTemporales : IService_TransaccionesTemporales
    {
        private IRepository_TransaccionesTemporales _repTransaccionesTemporales;

        public Service_TransaccionesTemporales(IRepository_TransaccionesTemporales repTransaccionesTemporales)
        {
            _repTransaccionesTemporales = repTransaccionesTemporales;
        }

        public TEMP_VisitasVentasEntregas_DTO GuardarVentaVisita(TEMP_VisitasVentasEntregas_DTO ventaVisita,CurrentSession_DTO currentSession)
        {
            // Set before the absence check, so absent visits are also stored as visited.
            ventaVisita.esVisitado = true; // Siempre

            // For absent visits none of the flags or the timestamp below are touched, so they are
            // saved as received.
            if (ventaVisita.esAusente == false)
            { 
                // Configuro propiedades perdidas con la conversión a JSON
                ventaVisita.esVentaEntrega = ventaVisita.ArticulosEntregados != null && ventaVisita.ArticulosEntregados.Any();
                // True when an amount above zero was entered or consumption charges are listed. An
                // amount of 150 with a null list gives true; 0 with an empty list gives false.
                // Each null check comes first, so Any() is never called on null, which would throw
                // ArgumentNullException.
                ventaVisita.esCobroConsumos = ventaVisita.montoCobroConsumos > 0 || (ventaVisita.CobrosConsumos != null && ventaVisita.CobrosConsumos.Any());
                ventaVisita.esCobroFacturas = ventaVisita.CobrosFacturas != null && ventaVisita.CobrosFacturas.Any();
                ventaVisita.esDevoluciones = ventaVisita.Devoluciones != null && ventaVisita.Devoluciones.Any();
                ventaVisita.esEnvases = ventaVisita.Envases != null && ventaVisita.Envases.Any();

                // DateTime.MinValue is the default for an unset DateTime, so a visit sent without
                // a time is stamped with Misc.DateNow().
                ventaVisita.fechaHora = ventaVisita.fechaHora == DateTime.MinValue ? Misc.DateNow() : ventaVisita.fechaHora;
            }


            return _repTransaccionesTemporales.GuardarVentaVisita(ventaVisita,currentSession);
        }

        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(long ventaVisita_id, CurrentSession_DTO currentSession)
        {
            return _repTransaccionesTemporales.ObtenerVentaVisita(ventaVisita_id);
        }

        public void EliminarVentaVisita(long ventaVisita_id, CurrentSession_DTO currentSession)
        {
            _repTransaccionesTemporales.EliminarVentaVisita(ventaVisita_id);
        }

        public void EliminarVentasVisitasDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            _repTransaccionesTemporales.EliminarVentasVisitasDeHojaDeRuta(hojaDeRuta_id);
        }

        /// <summary>
        /// Overload of ObtenerVentaVisita that finds the record by client and route sheet instead
        /// of by its own id.
        /// </summary>
        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            return _repTransaccionesTemporales.ObtenerVentaVisita(cliente_id, hojaDeRutaId);
        }

        public void RegistrarAusente(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession, string latitud, string longitud)
        {
            _repTransaccionesTemporales.RegistrarAusente(cliente_id, hojaDeRutaId, latitud, longitud);
        }
        public void RegistrarNoGestion(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession, string latitud, string longitud)
        {
            _repTransaccionesTemporales.RegistrarNoGestion(cliente_id, hojaDeRutaId, latitud, longitud);
        }

        public OperacionesHojaDeRuta ObtenerOpercionesEnHojaDeRuta(int? repartoId, DateTime fecha, CurrentSession_DTO currentSession)
        {
            return _repTransaccionesTemporales.ObtenerOpercionesEnHojaDeRuta(repartoId, fecha);
        }
    }
}
