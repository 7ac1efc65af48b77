/*
 * Covers Configuraciones_DTO rows: list all, create and return the stored DTO, update, and delete
 * by int id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Configuraciones
    {
        Configuraciones_DTO Create_Configuraciones(Configuraciones_DTO configuracion);

        void Delete_Configuracion(int id);

        List<Configuraciones_DTO> ObtenerConfiguraciones();

        void Update_Configuraciones(Configuraciones_DTO configuracion);
    }
}
