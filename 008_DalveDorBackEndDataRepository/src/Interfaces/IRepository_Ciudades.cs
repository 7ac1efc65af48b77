/*
 * Lists city view rows and writes CiudadDTO records. Every write takes an IDbTransaction, so the
 * caller commits or rolls back and can group several writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Ciudades
    {
        List<VIEW_CiudadesDTO> ObtenerCiudades();

        CiudadDTO Create_Ciudad(CiudadDTO ciudad, IDbTransaction transaction);

        void Update_Ciudad(CiudadDTO ciudad, IDbTransaction transaction);

        void Delete_Ciudad(int ciudad_id, IDbTransaction transaction);
    }
}
