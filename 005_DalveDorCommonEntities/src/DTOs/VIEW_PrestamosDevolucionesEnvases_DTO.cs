/*
 * Records one event for an article and a client: the quantities given and returned, the user and
 * the time, and optional links to a route sheet, a visit and a loan.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_PrestamosDevolucionesEnvases_DTO
    {
        public int id { get; set; }
        public string evento { get; set; }
        public int tipoAccion_ids { get; set; }
        public int articulo_id { get; set; }
        /// <summary>
        /// cantidad, cantidadDevueltos and cantidadAdeudada are separate stored values, and nothing
        /// here derives the owed figure from the other two.
        /// </summary>
        public int cantidad { get; set; }
        public int cantidadDevueltos { get; set; }
        public int? cantidadAdeudada { get; set; }
        public int cliente_id { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public System.DateTime fechaHora { get; set; }
        public int usuario_id { get; set; }
        public string usuarioEvento { get; set; }
        public string cliente { get; set; }
        public string nombreArticulo { get; set; }
        public string codigoInternoArt { get; set; }
        public int clienteFactura_id { get; set; }
        public int? reparto_id { get; set; }
        public long? visita_id { get; set; }
        public bool? liquidada { get; set; }
        public int? prestamo_id { get; set; }
        public System.DateTime? fechaVencimiento { get; set; }
        public bool esAjusteEnComodato { get; set; }
    }
}
