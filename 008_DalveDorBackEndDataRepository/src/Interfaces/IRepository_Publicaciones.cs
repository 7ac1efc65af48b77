/*
 * Declares creating, deleting and listing publications, and deleting a single attached file by int
 * id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Publicaciones
    {
        /// <summary>
        /// Files arrive as a list of Tuple&lt;string, string&gt; whose two components are unnamed.
        /// </summary>
        void CrearPublicacion(PublicacionAClienteDto publicacion, List<Tuple<string, string>> archivos, CurrentSession_DTO currentSession);

        void DeletePublicacion(int publicacion_id);

        void Delete_ArchivoDePublicacion(int archivo_id);

        /// <summary>
        /// The int? type allows a null cliente_id.
        /// </summary>
        List<ViewPublicacionAClienteDto> ObtenerPublicaciones(int? cliente_id, CurrentSession_DTO currentSession);
    }
}
