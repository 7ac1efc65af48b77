/*
 * Manages route sheets by date and reparto. It generates them, reads them by date and reparto or
 * by long id, and edits their client lists. It also adds and removes clients, changes state,
 * confirms closing, and loads a sheet to or from mobile. Cash declarations and settlement are here
 * too. Every member takes a CurrentSession_DTO except the list overload of
 * RegistrarDineroDeclarado.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_HojasDeRutas
    {
        /// <summary>
        /// Takes only a date; GenerarHojaDeRuta below also needs a reparto_id and crearSinClientes,
        /// which lets it create a sheet without clients.
        /// </summary>
        void GenerarHojasDeRuta(DateTime fecha, CurrentSession_DTO currentSession);

        void GenerarHojaDeRuta(DateTime fecha, int reparto_id, bool crearSinClientes, CurrentSession_DTO currentSession);

        HojaDeRuta_DTO ObtenerHojaDeRuta(DateTime fecha, int reparto_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Overload that finds the sheet by its long id instead of by date and reparto.
        /// </summary>
        HojaDeRuta_DTO ObtenerHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);

        VIEW_HojasDeRutas_DTO ObtenerDetallesHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes a list of reparto ids and returns full HojaDeRuta_DTO objects; BuscarHojasDeRutas
        /// below takes one optional reparto and returns view rows.
        /// </summary>
        List<HojaDeRuta_DTO> ObtenerHojasDeRutas(DateTime fecha, List<int> reparto_ids, CurrentSession_DTO currentSession);

        List<VIEW_HojasDeRutas_DTO> BuscarHojasDeRutas(DateTime fecha, int? reparto_id, CurrentSession_DTO currentSession);

        List<VIEW_HojasDeRutas_DTO> ObtenerHojasDeRutasActivas(CurrentSession_DTO currentSession);

        void ModificarHojaDeRuta(List<ClientesXHojasDeRuta_DTO> clientes, long hojaDeRuta_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Records one declared cash amount for one repartidor; the overload further down takes a
        /// list of declarations and no session.
        /// </summary>
        void RegistrarDineroDeclarado(decimal montoEfectivoDeclarado, int repartidor_id, long hojaDeRuta_id, CurrentSession_DTO currentSession);

        CierreControlDePlaya_DTO ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Temporary counterpart of the operations query above, returning
        /// OperacionesTempConCliente_DTO for the same client and sheet.
        /// </summary>
        OperacionesTempConCliente_DTO ObtenerOperacionesTemporalesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// servicioTecnicoId and incidenteId are nullable, so a client can be added without linking
        /// a technical service or incident; esPedido and esVentaExtra describe why the client is on
        /// the sheet.
        /// </summary>
        void AgregarClienteAHojaDeRuta(int clienteId, long hojaDeRuta_id, bool esPedido, bool esVentaExtra, long? servicioTecnicoId, long? incidenteId, String notas, CurrentSession_DTO currentSession);
        void EliminarClienteDeHojaDeRuta(int clienteId, long hojaRuta_id, CurrentSession_DTO currentSession);
        /// <summary>
        /// The new state is given as an int id.
        /// </summary>
        void CambiarDeEstadoHojaDeRuta(long hojaDeRuta_id, int estadoIds, CurrentSession_DTO currentSession);
        void ConfirmarCierreHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession);
        /// <summary>
        /// Paired with DescargarHojaDeRutaMobile below; both act on one sheet by id.
        /// </summary>
        void CargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        void DescargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        List<VIEW_DeclaracionesEfectivo_DTO> ObtenerRendicionDeEfectivo(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientesPedidosDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// List overload of RegistrarDineroDeclarado; unlike every other member it takes no
        /// session.
        /// </summary>
        void RegistrarDineroDeclarado(List<DeclaracionesEfectivo_DTO> declaraciones, long hojaDeRuta_id);

        HojaDeRutaExportableDto ObtenerHojaDeRutaExportable(long hojaDeRutaId, CurrentSession_DTO currentSession);
    }
}
