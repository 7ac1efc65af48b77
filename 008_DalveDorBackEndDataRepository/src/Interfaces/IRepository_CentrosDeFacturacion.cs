/*
 * Lists CentrosDeFacturacion view rows for a session, with soloActivos limiting the list. It also
 * creates a centre (returning the stored DTO), updates one, and deletes one by int id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_CentrosDeFacturacion
    {
        List<VIEW_CentrosDeFacturacion_DTO> ObtenerCentrosDeFacturacion(CurrentSession_DTO currentSession, bool soloActivos);

        CentrosDeFacturacion_DTO Create_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro);

        void Update_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro);

        void Delete_CentrosDeFacturacion(int centro_id);
    }
}
