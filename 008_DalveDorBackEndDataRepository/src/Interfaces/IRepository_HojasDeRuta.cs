/*
 * Declares the operations on HojaDeRuta records: generation, lookup, client add/remove and
 * ordering, state changes, closing, mobile load and download, cash declarations, movil assignment
 * and export. A route sheet is addressed either by a long id or by a DateTime plus an int reparto
 * id. Client, reparto, repartidor and movil ids are int. Nine of the twenty-nine members take a
 * CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_HojasDeRuta
    {
        /// <summary>
        /// Takes only a date, while the next member adds one reparto id and a crearSinClientes
        /// flag.
        /// </summary>
        void GenerarHojasDeRuta(DateTime fecha);

        void GenerarHojaDeRuta(DateTime fecha, int reparto_id, bool crearSinClientes);

        /// <summary>
        /// ObtenerHojaDeRuta has three overloads: by date and reparto id, by long id, or by a
        /// string mobile identification code and a date. All three return HojaDeRuta_DTO.
        /// </summary>
        HojaDeRuta_DTO ObtenerHojaDeRuta(DateTime fecha, int reparto_id);

        HojaDeRuta_DTO ObtenerHojaDeRuta(long hojaDeRutaId);

        HojaDeRuta_DTO ObtenerHojaDeRuta(string codigoIdentificacionMovil, DateTime fechaDeHojaDeRuta);

        VIEW_HojasDeRutas_DTO ObtenerDetallesHojaDeRuta(long hojaDeRutaId);

        VIEW_HojasDeRutas_DTO ObtenerHojaDeRutaSinClientes(long hojaDeRutaId, CurrentSession_DTO currentSession);

        List<HojaDeRuta_DTO> ObtenerHojasDeRutas(DateTime fecha, List<int> reparto_ids);

        /// <summary>
        /// reparto_id is int? here, and cargarClientes is a bool flag.
        /// </summary>
        List<VIEW_HojasDeRutas_DTO> BuscarHojasDeRutas(DateTime fecha, int? reparto_id, bool cargarClientes, CurrentSession_DTO currentSession);

        List<VIEW_HojasDeRutas_DTO> ObtenerHojasDeRutasActivas();

        void ModificarHojaDeRuta(List<ClientesXHojasDeRuta_DTO> clientes, long hojaDeRuta_id);

        /// <summary>
        /// RegistrarDineroDeclarado has two overloads. One takes a single decimal amount for one
        /// repartidor, the other a list of DeclaracionesEfectivo_DTO. Both target one route sheet.
        /// </summary>
        void RegistrarDineroDeclarado(decimal montoEfectivoDeclarado, int repartidor_id, long hojaDeRuta_id);

        void RegistrarDineroDeclarado(List<DeclaracionesEfectivo_DTO> declaraciones, long hojaDeRuta_id);

        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id);

        OperacionesTempConCliente_DTO ObtenerOperacionesTemporalesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id);

        /// <summary>
        /// Besides the client and route-sheet ids, takes two bool flags (esPedido, esVentaExtra),
        /// two long? ids (servicioTecnicoId, incidenteId) and a free-text notas string.
        /// </summary>
        void AgregarClienteAHojaDeRuta(int clienteId, long hojaDeRuta_id, bool esPedido, bool esVentaExtra, long? servicioTecnicoId, long? incidenteId, string notas);

        void EliminarClienteDeHojaDeRuta(int clienteId, long hojaRuta_id);

        /// <summary>
        /// The new state is a single int despite the plural parameter name estadoIds.
        /// </summary>
        void CambiarDeEstadoHojaDeRuta(long hojaDeRuta_id, int estadoIds);

        void ConfirmarCierreHojaDeRuta(long hojaDeRuta_id);

        void CargarHojaDeRutaMobile(long hojaDeRuta_id);

        /// <summary>
        /// Unlike CargarHojaDeRutaMobile, this member also takes the session.
        /// </summary>
        void DescargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        List<VIEW_DeclaracionesEfectivo_DTO> ObtenerRendicionDeEfectivo(long hojaDeRuta_id);

        HojaDeRutaExportableDto ObtenerHojaDeRutaExportable(long hojaDeRutaId, CurrentSession_DTO currentSession);

        void AsignarMovil(long hojasDeRutasId, int movilAsignadoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Extends AsignarMovil with int vehicle and repartidor ids.
        /// </summary>
        void AsignarMovilYVehiculo(long hojasDeRutasId, int movilAsignadoId, int vehiculoId, int repartidorId, CurrentSession_DTO currentSession);

        List<VIEW_HojasDeRutasConMoviles_DTO> ObtenerUbicacionesDeRepartos(DateTime fecha, CurrentSession_DTO currentSession);

        List<PrestamosPendientesDeClientePorHojaDeRuta_DTO> ObtenerAlarmasDelCliente(long hojaDeRutaId, int clienteId);

        void OrdenarClientes(List<OrdenDeClienteDeHojaDeRutaDto> clientes, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes a date range rather than a single route-sheet id, unlike
        /// ConfirmarCierreHojaDeRuta.
        /// </summary>
        void CerrarHojasDeRutas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);
    }
}
