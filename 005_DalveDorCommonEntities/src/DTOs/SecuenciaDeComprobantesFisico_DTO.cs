/*
 * Two shapes for physical voucher numbering: a single number tied optionally to a range and to an
 * entity, and a range header with its type, prefix and a list of numbers.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class SecuenciaDeComprobantesFisico_DTO
    {
        public long id { get; set; }
        public Nullable<long> rango_id { get; set; }
        public long numero { get; set; }
        public Nullable<long> idEntidad { get; set; }
        public Nullable<int> tipoEntidadId { get; set; }
    }
    public class SecuenciaCompFisicoValido
    {
        public long idRango { get; set; }
        public string tipoDeComprobante { get; set; }
        public int idTipoComprobante { get; set; }
        public long prefijo { get; set; }
        public List<long> numeros { get; set; }
    }
}
