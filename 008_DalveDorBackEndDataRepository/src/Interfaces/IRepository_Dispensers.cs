/*
 * Covers dispensers: create, read, update and remove by int id, and fetch by numeroInterno, with
 * details, per abono (long id) or per client. It also lists dispensers available for installation,
 * assigns one to a client, and searches either by many optional filters or by one free-text value.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Dispensers
    {
        void AsignarDispenserACliente(int clienteId, int dispenser_id);

        /// <summary>
        /// Every filter has a default (null for ids and strings, false for ocultarBloqueados), so
        /// callers name only what they need. A call with one unnamed string resolves to the string
        /// overload below, because a string does not convert to int?.
        /// </summary>
        List<VIEW_Dispensers_DTO> BuscarDispensers(int? id = null, string numeroSerie = null, string numeroInterno = null, int? tipoDispenser_ids = null, int? codigoMarca = null, int? clienteId = null, int? estadoDispenserActual_ids = null, int? tipoContrato_ids = null, int? condicionActual_ids = null, int? ubicacionActual_ids = null, bool ocultarBloqueados = false, int? color_ids = null);

        List<VIEW_Dispensers_DTO> BuscarDispensers(string valorBuscado);

        DispenserDTO Create_Dispenser(DispenserDTO dispenser);

        DispenserDTO Get_Dispenser(int dispenser_id);

        VIEW_Dispensers_DTO Get_Dispenser_Completo(int dispenser_id);

        VIEW_Dispensers_DTO ObtenerDispenserConDetalles(int dispenserId);

        List<VIEW_Dispensers_DTO> ObtenerDispenserDeAbono(long abono_id);

        List<VIEW_Dispensers_DTO> ObtenerDispenserDeClientes(int cliente_id);

        VIEW_Dispensers_DTO ObtenerDispenserPorNumeroInterno(string numeroInterno);

        List<VIEW_Dispensers_DTO> ObtenerDispensersDisponiblesParaInstalacion();

        /// <summary>
        /// The suggestion comes back as a plain string.
        /// </summary>
        string ObtenerNumeroInternoSugerido();

        void Remove_Dispenser(int dispenser_id);

        void Update_Dispenser(DispenserDTO dispenser);
    }
}
