/*
 * Declares the comodato operations for a client: list by client, then fetch, save, change and
 * delete by 64-bit id. Save returns the stored DTO, and every call takes a token string.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_Comodatos
    {
        //-------------------------------------------
        //    Comodatos del Cliente
        //-------------------------------------------
        List<VIEW_ComodatosXCliente_DTO> ObtenerComodatosDeCliente(int cliente_id, string token);
        ComodatosXCliente_DTO ObtenerComodato(Int64 comodato_id, string token);
        ComodatosXCliente_DTO GuardarComodato(ComodatosXCliente_DTO comodato, string token);
        void ModificarComodato(ComodatosXCliente_DTO comodato, string token);
        void EliminarComodato(Int64 comodato_id, string token);
    }
}
