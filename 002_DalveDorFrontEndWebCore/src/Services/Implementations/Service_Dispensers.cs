/*
 * Forwards dispenser creation, editing, lookup, deletion, search and client assignment to
 * IRepository_Dispensers. Creation returns only the new record's id; every other method returns or
 * discards exactly what the repository gives. The two BuscarDispensers overloads map to separate
 * repository searches: one takes a field-by-field filter set, the other a single search value.
 */
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Dispensers : Service_Base, IService_Dispensers
    {
        private IRepository_Dispensers _repDispensers;
        private IRepository_General _repGeneral;

        public Service_Dispensers(IRepository_Dispensers repDispensers, IRepository_General repGeneral)
        {
            _repDispensers = repDispensers;
            _repGeneral = repGeneral;
        }
        /// <summary>
        /// Only the id of the DTO returned by Create_Dispenser is kept, so a null result throws
        /// here before returning.
        /// </summary>
        public int GuardarNuevoDispenser(DispenserDTO Dispenser, string token)
        {
            return _repDispensers.Create_Dispenser(Dispenser).id;
        }
        public void ModificarDispenser(DispenserDTO Dispenser, string token)
        {
            _repDispensers.Update_Dispenser(Dispenser);
        }
        public DispenserDTO ObtenerDispenser(int dispenser_id, string token)
        {
            return _repDispensers.Get_Dispenser(dispenser_id);
        }

        public void EliminarDispenser(int dispenser_id, string token)
        {
            _repDispensers.Remove_Dispenser(dispenser_id);
        }

        /// <summary>
        /// The eleven filters are passed in declaration order, so adding or reordering a parameter
        /// must be mirrored in the repository call. ocultarBloqueados is the only filter that
        /// cannot be null.
        /// </summary>
        public List<VIEW_Dispensers_DTO> BuscarDispensers(int? id, string nroSerie, string nroInterno, int? tipo_ids, int? codigoMarca, int? cliente_id, int? estado_ids, int? tipoContrato_ids, int? condicion_id, int? ubicacion_id, bool ocultarBloqueados)
        {
            return _repDispensers.BuscarDispensers(id, nroSerie, nroInterno, tipo_ids, codigoMarca, cliente_id, estado_ids, tipoContrato_ids, condicion_id, ubicacion_id, ocultarBloqueados);
        }


        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeAbono(long abono_id, CurrentSession_DTO currentSession)
        {
            return _repDispensers.ObtenerDispenserDeAbono(abono_id);
        }

        public List<VIEW_Dispensers_DTO> BuscarDispensers(string valorBuscado, CurrentSession_DTO currentSession)
        {
            return _repDispensers.BuscarDispensers(valorBuscado);
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeClientes(int cliente_id, CurrentSession_DTO currentSession)
        {
            return _repDispensers.ObtenerDispenserDeClientes(cliente_id);
        }

        /// <summary>
        /// Takes the client id first and the dispenser id second, and passes them to the repository
        /// in that same order.
        /// </summary>
        public void AsignarDispenserACliente(int clienteId, int dispenser, CurrentSession_DTO currentSession)
        {
            _repDispensers.AsignarDispenserACliente(clienteId, dispenser);
        }
    }
}
