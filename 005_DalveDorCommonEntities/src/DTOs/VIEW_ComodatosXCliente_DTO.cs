/*
 * Pairs a client and an article with a quantity, a price, dates and an active flag, next to the
 * article's descriptive fields, as plain properties with no logic.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ComodatosXCliente_DTO
    {
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public string rubro { get; set; }
        public string unidad { get; set; }
        public decimal medidaUnidad { get; set; }
        public int cantidadXPack { get; set; }
        public string tipoEnvase { get; set; }
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int articulo_id { get; set; }
        public decimal cantidad { get; set; }
        public decimal precio { get; set; }
        public string observaciones { get; set; }
        public System.DateTime fechaAlta { get; set; }
        /// <summary>
        /// Stays null while no inactive date is recorded. The activo flag is stored separately, so
        /// nothing here ties the two together.
        /// </summary>
        public System.DateTime? fechaInactivo { get; set; }
        public bool activo { get; set; }
    }
}
