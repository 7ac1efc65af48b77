
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{
    /// <summary>
    /// Bill file trailer, 280 characters. The constructor fixes the record code to 9 and the code
    /// to 400.
    /// </summary>
    public class FacturasTrailer
    {
        public FacturasTrailer()
        {
            this.codigoRegistro = 9;
            this.codigoPrisma = 400;
        }

        [ExportToTextFile(1, 1, ' ')]
        public int codigoRegistro { get;       set; } // siempre = 9
        
        [ExportToTextFile(2, 3, ' ')]
        public int codigoPrisma { get;       set; } // PMC codigo 400

        [ExportToTextFile(3, 4, '0', true)]
        public int codigoEmpresa { get;       set; } // codigo que PMC le asigna a Prisma (a nosotros), 
        
        [ExportToTextFile(4, 8, ' ')]
        public string fechaArchivo { get; set; } // 'YYYYMMDD'
        
        /// <summary>
        /// Seven digits padded with zeros, so at most 9999999 records.
        /// </summary>
        [ExportToTextFile(5, 7, '0', true)]
        public int cantRegistros { get;       set; } // cantidad de cuentas enviadas, rellenado con 0 adelante, ej: 0000123
        
        /// <summary>
        /// Zero filler of 7 characters.
        /// </summary>
        [ExportToTextFile(6, 7, '0')]
        public string filler1 { get; set; }
        
        /// <summary>
        /// Sixteen characters padded with zeros. The existing comment says this is the sum of the
        /// first due-date amounts.
        /// </summary>
        [ExportToTextFile(7, 16, '0', true)]
        public string totalImporte { get; set; } // en ceros si no se usa, sumatoria de los importes primer vencimiento
        
        /// <summary>
        /// Zero filler of 234 characters, which completes the 280.
        /// </summary>
        [ExportToTextFile(8, 234, '0')]
        public string filler2 { get; set; }
    }
}
