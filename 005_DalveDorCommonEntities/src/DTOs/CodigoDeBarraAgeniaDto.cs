/*
 * Carries the pieces of a barcode record as separate strings next to the assembled codigoDeBarras,
 * with numeric ids for type and entity. Nothing here builds, pads or checks the parts.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class CodigoDeBarraAgeniaDto
    {
        public Int64 id { get; set; }
        public Int32 tipoComprobante_ids { get; set; }
        public Int64 idEntidad { get; set; }
        public String codigoDeLaEmpresa { get; set; }
        public String numeroDeCliente { get; set; }
        public String numeroDeComprobante { get; set; }
        public String importeAlVencimiento { get; set; }
        public String vencimiento { get; set; }
        public String recargo { get; set; }
        public String diasAlSegundoVencimiento { get; set; }
        public String digitoVerificador { get; set; }
        public String codigoDeBarras { get; set; }
    }
}
