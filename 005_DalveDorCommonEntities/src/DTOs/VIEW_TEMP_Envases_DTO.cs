/*
 * Records one packaging event tied to a sale: the article, quantity and event type, product data,
 * and the route sheet, route and client it belongs to.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_Envases_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        /// <summary>
        /// tipoEvento_ids is a plain int, and nothing in this class says what each value means.
        /// </summary>
        public int tipoEvento_ids { get; set; }
        public string codigoInterno { get; set; }
        public int rubro_ids { get; set; }
        public string nombreArticulo { get; set; }
        public int tipoEnvase_ids { get; set; }
        public bool controlableEnPlaya { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public string nombreCliente { get; set; }
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
    }
}
