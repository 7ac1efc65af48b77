/*
 * Declares maintenance of MovilDTO records by int id, plus location reporting and location
 * history. InformarUbicacion identifies the sender by a string code rather than an id. History is
 * read per long route-sheet id.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Moviles
    {
        List<VIEW_Moviles_DTO> ObtenerMoviles(CurrentSession_DTO currentSession);

        MovilDTO ObtenerMovil(int movilId, CurrentSession_DTO currentSession);

        MovilDTO Create_Movil(MovilDTO movil);

        void Update_Movil(MovilDTO movil);

        void Delete_Movil(int movil_id);

        /// <summary>
        /// Takes the location DTO and the string code, but no session.
        /// </summary>
        void InformarUbicacion(UbicacionesMovile_DTO ubicacion, string codigoIdentificacionMovil);

        List<VIEW_UbicacionesDeMoviles_DTO> ObtenerUbicacionesDeMovil(long hojaDeRutaId, CurrentSession_DTO currentSession);
    }
}
