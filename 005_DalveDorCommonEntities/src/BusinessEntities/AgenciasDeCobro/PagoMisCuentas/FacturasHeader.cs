
/*
 * Builds the header line of the invoice-publication file. The constructor presets codigoRegistro,
 * codigoPrisma and tipoDeRefresh. It leaves codigoEmpresa at 0, and fechaArchivo and filler null,
 * for the caller to set. The second arguments, 1+3+4+8+1+263, add to 280.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{
    public class FacturasHeader
    {
        public FacturasHeader()
        {
            this.codigoRegistro = 0;
            this.codigoPrisma = 400;
            this.tipoDeRefresh = 1;
        }

        [ExportToTextFile(1, 1, ' ')]
        public int codigoRegistro { get; set; } // siempre 0

        [ExportToTextFile(2, 3, ' ')]
        public int codigoPrisma { get;       set; } // PMC = 400

        [ExportToTextFile(3, 4, '0', true)]
        public int codigoEmpresa { get; set; }

        [ExportToTextFile(4, 8, ' ')]
        public string fechaArchivo { get; set; } // "YYYYMMDD"

        [ExportToTextFile(5, 1, ' ')]
        public int tipoDeRefresh { get;       set; } // 1

        [ExportToTextFile(6, 263, '0')]
        public string filler { get;    set; } // filtro
    }
}
