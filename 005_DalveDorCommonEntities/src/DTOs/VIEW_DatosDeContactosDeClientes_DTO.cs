/*
 * Holds one contact entry of a client as a plain data object: contact type, person, sector, phone,
 * mobile, email, notes and whether it is the main contact. There is no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_DatosDeContactosDeClientes_DTO
    {
        public long id { get; set; }
        public string tipoContacto { get; set; }
        public int tipoContacto_ids { get; set; }
        public string nombrePersona { get; set; }
        public string sectorEmpresa { get; set; }
        public string telefono { get; set; }
        public string email { get; set; }
        public string observaciones { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// Nothing here stops a client from having several entries with contactoPrincipal set to
        /// true.
        /// </summary>
        public bool contactoPrincipal { get; set; }
        public string celular { get; set; }
        /// <summary>
        /// Nullable, while tipoContacto_ids is not, so a sector is optional.
        /// </summary>
        public Nullable<int> sector_ids { get; set; }
        public string sectorContacto { get; set; }
    }
}
