/*
 * View model for attachments: one ArchivosAdjunto_DTO being worked on, a title and description,
 * and the full attachment list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class ArchivosAdjuntosModel
    {
        public ArchivosAdjunto_DTO ArchivoAdjunto { get; set; }

        public string Titulo { get; set; }

        public string Descripcion { get; set; }

        public List<ArchivosAdjunto_DTO> ArchivosAdjuntos { get; set; }

        /// <summary>
        /// Creates the DTO and an empty list so views can read both without null checks. Titulo and
        /// Descripcion start null.
        /// </summary>
        public ArchivosAdjuntosModel()
        {
            this.ArchivoAdjunto = new ArchivosAdjunto_DTO();
            this.ArchivosAdjuntos = new List<ArchivosAdjunto_DTO>();
        }
    }
}
