/*
 * One row of the route cash report, with money broken down by payment means, declared cash,
 * expenses and collections. Cheques, deposits, declared cash and expenses are non-nullable. The
 * other amounts may be null, so consumers must handle null for them. diferenciaEnEfectivo is
 * stored, not computed here.
 */
using System;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepCajaDiariaDeRepartoDto
    {
        public long id { get; set; }
        public string periodo { get; set; }
        public DateTime fechaRuta { get; set; }
        public int reparto_id { get; set; }
        public int? repartidor_id { get; set; }
        public string nombreReparto { get; set; }
        public string repartidor { get; set; }
        public decimal? montoEnEfectivo { get; set; }
        public decimal montoEnCheques { get; set; }
        public decimal montoEnDepositos { get; set; }
        public decimal? montoEnRetenciones { get; set; }
        public decimal montoEfectivoDeclarado { get; set; }
        public decimal totalGastos { get; set; }
        public decimal? totalCobros { get; set; }
        public decimal? diferenciaEnEfectivo { get; set; }
        public decimal? montoEnTarjeta { get; set; }
    }
}
