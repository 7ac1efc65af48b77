/*
 * Reads and changes one client's comodato records by forwarding each call straight to the
 * comodatos repository, with no checks or changes of its own.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Comodatos : IService_Comodatos
    {
        private IRepository_Comodatos _repComodatos;
        private IRepository_General _repGeneral;

        /// <summary>
        /// Initializes a new instance of the Service_Comodatos class.
        /// </summary>
        public Service_Comodatos(IRepository_Comodatos repComodatos, IRepository_General repGeneral)
        {
            this._repComodatos = repComodatos;
            this._repGeneral = repGeneral;
        }

        //ABM COMODATOS
        public List<VIEW_ComodatosXCliente_DTO> ObtenerComodatosDeCliente(int cliente_id, string token)
        {
            // Returns view rows for every comodato of the given client, as the repository selects
            // them.
            return _repComodatos.ObtenerComodatosDeCliente(cliente_id);
        }

        public ComodatosXCliente_DTO ObtenerComodato(long comodato_id, string token)
        {
            return _repComodatos.ObtenerComodato(comodato_id);
        }

        public ComodatosXCliente_DTO GuardarComodato(ComodatosXCliente_DTO comodato, string token)
        {
            // Returns the DTO the repository gives back after saving, which the caller uses in
            // place of the one it passed in.
            return _repComodatos.GuardarComodato(comodato);
        }

        public void ModificarComodato(ComodatosXCliente_DTO comodato, string token)
        {
            // Updates an existing record identified inside the DTO.
            _repComodatos.ModificarComodato(comodato);
        }

        public void EliminarComodato(long comodato_id, string token)
        {
            // Deletes by comodato id alone; the token does not affect which record is removed.
            _repComodatos.EliminarComodato(comodato_id);
        }
    }
}
