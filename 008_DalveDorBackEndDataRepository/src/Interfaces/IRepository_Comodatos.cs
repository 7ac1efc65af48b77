/*
 * Lists a client's comodato view rows, and gets, saves, modifies or deletes a single comodato by
 * long id. Saving returns the stored DTO. ProcesarFixComodatos takes a whole list in one call.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Comodatos
    {
        List<VIEW_ComodatosXCliente_DTO> ObtenerComodatosDeCliente(int cliente_id);

        ComodatosXCliente_DTO ObtenerComodato(long comodato_id);

        ComodatosXCliente_DTO GuardarComodato(ComodatosXCliente_DTO comodato);

        void ModificarComodato(ComodatosXCliente_DTO comodato);

        void EliminarComodato(long comodato_id);

        void ProcesarFixComodatos(List<ComodatosXCliente_DTO> comodatos);
    }
}
