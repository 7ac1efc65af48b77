/*
 * Stores, reads, changes and deletes dispensers by int id, and searches them in several ways,
 * returning VIEW_Dispensers_DTO rows. Some members take a raw token string, others a
 * CurrentSession_DTO, and the filtered BuscarDispensers takes neither.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Dispensers
    {
        /// <summary>
        /// Returns an int, the same type as the dispenser_id that ObtenerDispenser and
        /// EliminarDispenser key on.
        /// </summary>
        int GuardarNuevoDispenser(DispenserDTO Dispenser, string token);

        DispenserDTO ObtenerDispenser(int dispenser_id, string token);

        void ModificarDispenser(DispenserDTO Dispenser, string token);

        void EliminarDispenser(int dispenser_id, string token);

        /// <summary>
        /// Every filter is nullable or a string, so a caller may leave any of them unset;
        /// ocultarBloqueados is the only value that must always be given.
        /// </summary>
        List<VIEW_Dispensers_DTO> BuscarDispensers(
            int? id,
            string nroSerie,
            string nroInterno,
            int? tipo_ids,
            int? codigoMarca,
            int? cliente_id,
            int? estado_ids,
            int? tipoContrato_ids,
            int? condicion_id,
            int? ubicacion_id,
            bool ocultarBloqueados);

        List<VIEW_Dispensers_DTO> ObtenerDispenserDeAbono(long abono_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Overload that replaces the separate filters with one free-text value plus the session.
        /// </summary>
        List<VIEW_Dispensers_DTO> BuscarDispensers(string valorBuscado, CurrentSession_DTO currentSession);

        List<VIEW_Dispensers_DTO> ObtenerDispenserDeClientes(int cliente_id, CurrentSession_DTO currentSession);

        void AsignarDispenserACliente(int clienteId, int dispenser, CurrentSession_DTO currentSession);
    }
}
