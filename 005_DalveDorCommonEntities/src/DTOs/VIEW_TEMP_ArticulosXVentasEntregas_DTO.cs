/*
 * Lists one article line of a sale on a route, with its price, two commission values, packaging
 * and product data, the route's date, state and name, and the client.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_ArticulosXVentasEntregas_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        /// <summary>
        /// precio is a decimal and cantidad an int, and no line total is stored, so any total is
        /// left to the caller.
        /// </summary>
        public decimal precio { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public decimal comisionFamilia { get; set; }
        public decimal comisionEmpresa { get; set; }
        public string rubroArticulo { get; set; }
        public string tipoEnvase { get; set; }
        public int tipoEnvase_ids { get; set; }
        public bool controlableEnPlaya { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public string nombreCliente { get; set; }
    }
}
