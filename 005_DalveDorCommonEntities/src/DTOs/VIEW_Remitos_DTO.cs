/*
 * Carries one delivery note: its issue date, text, amount and number, its route sheet, and
 * optional signature and sale references, as plain properties.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Remitos_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public System.DateTime fechaEmision { get; set; }
        public string leyendaPrincipal { get; set; }
        public string contenido { get; set; }
        public decimal monto { get; set; }
        public string nroRemito { get; set; }
        /// <summary>
        /// The signature, sale and temporary-sale links are nullable, so a note with no signature
        /// record holds null in firmaRemito_id.
        /// </summary>
        public long? firmaRemito_id { get; set; }
        public string archivoRemitoPdf { get; set; }
        public long hojaDeRuta_id { get; set; }
        public string nombreFirmante { get; set; }
        public long? ventaEntrega_id { get; set; }
        public string pathImagenFirma { get; set; }
        public long? ventaTemporal_id { get; set; }
    }
}
