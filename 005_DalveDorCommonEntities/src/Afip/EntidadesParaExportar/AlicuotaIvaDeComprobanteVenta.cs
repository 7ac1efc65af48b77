
/*
 * Describes one VAT-rate line of a sales voucher for text-file export. The first arguments of
 * ExportToTextFile run from 1 to 6 in declaration order, and the second arguments sum to 62.
 */
namespace DalveDor.Common.Entities.Afip.EntidadesParaExportar
{
    public class AlicuotaIvaDeComprobanteVenta
    {
        [ExportToTextFile(1, 3, '0', true)]
        public int TipoDeComprobante { get;set; }

        [ExportToTextFile(2, 5, '0', true)]
        public string PuntoDeVenta { get;set; }
        
        [ExportToTextFile(3, 20, '0', true)]
        public long NumeroDeComprobante { get;set; }
        
        [ExportToTextFile(4, 15, '0', true)]
        public string ImporteNetoGravado { get;set; }
        
        [ExportToTextFile(5, 4, '0', true)]
        public int AlicuotaDeIva { get;set; }

        [ExportToTextFile(6, 15, '0', true)]
        public string ImpuestoLiquidado { get;set; }
    }
}
