/*
 * Describes one returned article in a sale: the quantity and reason, whether it was a direct
 * exchange and whether it is reusable, product and packaging data, commissions, and route and
 * client details.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_Devoluciones_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public int motivoDevolucion_ids { get; set; }
        /// <summary>
        /// esCambioDirecto and esReutilizable are independent flags, so all four combinations of
        /// the two can be stored.
        /// </summary>
        public bool esCambioDirecto { get; set; }
        public bool esReutilizable { get; set; }
        public string codigoInterno { get; set; }
        public int rubro_ids { get; set; }
        public string nombreArticulo { get; set; }
        public int tipoEnvase_ids { get; set; }
        public decimal comisionFamilia { get; set; }
        public decimal comisionEmpresa { get; set; }
        public string rubroArticulo { get; set; }
        public string tipoEnvase { get; set; }
        /// <summary>
        /// medidaUnidad is a decimal, so fractional unit sizes are kept exactly.
        /// </summary>
        public decimal medidaUnidad { get; set; }
        public bool controlableEnPlaya { get; set; }
        public int Expr1 { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public string nombreCliente { get; set; }
    }
}
