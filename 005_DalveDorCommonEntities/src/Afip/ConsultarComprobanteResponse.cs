/*
 * Holds the result of a voucher lookup. Errors and observations are single strings, not lists, and
 * PtoVta and CbteTipo default to 0 when unset.
 */
namespace DalveDor.Common.Entities.Afip
{
    public class ConsultarComprobanteResponse
    {
        public string Errores { get; set; }
        public string Observaciones { get; set; }
        public string Resultado { get; set; }
        public string CodAutorizacion { get; set; }
        public string EmisionTipo { get; set; }
        public string FchVto { get; set; }
        public string FchProceso { get; set; }
        public int PtoVta { get; set; }
        public int CbteTipo { get; set; }

    }
}
