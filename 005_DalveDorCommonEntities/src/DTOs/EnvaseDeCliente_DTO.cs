/*
 * Per-client container balance for one article, split into temporary and permanent stock counts,
 * with the article name and internal code.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class EnvaseDeCliente_DTO
    {
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public string codigoInterno { get; set; }
        public int stockTemporal { get; set; }
        public int stockPermanente { get; set; }
    }
}
