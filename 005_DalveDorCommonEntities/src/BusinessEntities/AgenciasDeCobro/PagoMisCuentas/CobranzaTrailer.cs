/*
 * Maps the closing line of the same collection file through ReadFromTextFile. Its first four
 * fields repeat the widths of CobranzaHeader (1, 3, 4, 8), and all its widths add to 100.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{

    public class CobranzaTrailer
    {
        [ReadFromTextFile(Order = 1, Length = 1)]
        public int codigoRegistro { get; set; } // Pie de cobranza, siempre vale 9

        [ReadFromTextFile(Order = 2, Length = 3)]
        public int codigoPrisma { get; set; } // codigo del prisma Pagos Mis Cuentas

        [ReadFromTextFile(Order = 3, Length = 4)]
        public int codigoEmpresa { get; set; }

        [ReadFromTextFile(Order = 4, Length = 8)]
        public string fechaArchivo { get; set; }

        /// <summary>
        /// Counts and totals are split by currency: pesos in this field and totalImportePesos,
        /// dollars in the next field and totalImporteDolares.
        /// </summary>
        [ReadFromTextFile(Order = 5, Length = 7)]
        public int cantidadRegistrosPesos { get; set; }

        [ReadFromTextFile(Order = 6, Length = 7)]
        public int cantidadRegistrosDolares { get; set; }

        [ReadFromTextFile(Order = 7, Length = 11)]
        public decimal totalImportePesos { get; set; }

        [ReadFromTextFile(Order = 8, Length = 11)]
        public decimal totalImporteDolares { get; set; }

        [ReadFromTextFile(Order = 9, Length = 48)]
        public string filler { get; set; }
    }
}
