using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Comodatos : IRepository_Comodatos
    {
        public List<VIEW_ComodatosXCliente_DTO> ObtenerComodatosDeCliente(int cliente_id)
        {
            // The client detail page lists the loans; they come with their table (issue 12), until then there are none.
            return new List<VIEW_ComodatosXCliente_DTO>();
        }

        public ComodatosXCliente_DTO ObtenerComodato(long comodato_id)
        {
            throw new NotImplementedException();
        }

        public ComodatosXCliente_DTO GuardarComodato(ComodatosXCliente_DTO comodato)
        {
            throw new NotImplementedException();
        }

        public void ModificarComodato(ComodatosXCliente_DTO comodato)
        {
            throw new NotImplementedException();
        }

        public void EliminarComodato(long comodato_id)
        {
            throw new NotImplementedException();
        }

        public void ProcesarFixComodatos(List<ComodatosXCliente_DTO> comodatos)
        {
            throw new NotImplementedException();
        }
    }
}
