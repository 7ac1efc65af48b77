/*
 * Records a numeric range from desde to hasta under a prefijo for one physical document kind.
 * Assignment to a reparto, with its date and user, is optional. Nothing here checks that desde
 * does not exceed hasta.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class RangoDeComprobanteFisico_DTO
    {
        public Int64 id { get; set; }
        public Int32 tipoDeComprobanteFisico_ids { get; set; }
        public Int64 prefijo { get; set; }
        public Int64 desde { get; set; }
        public Int64 hasta { get; set; }
        public DateTime fechaDeAlta { get; set; }
        public Int32? reparto_id { get; set; }
        public DateTime? fechaDeAsignacion { get; set; }
        public Int32? usuarioAsigna_id { get; set; }
        public Boolean activo { get; set; }
    }
}
