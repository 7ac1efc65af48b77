
/*
 * Builds one detail line of an invoice-publication text file, with each property tagged by
 * ExportToTextFile. The constructor presets codigoDeRegistro to 5 and codigoMoneda to 0. Every
 * string property stays null unless the caller fills it. The second arguments of the attributes
 * add to 280, the same total as in FacturasHeader.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{
    public class FacturasDetalle
    {
        public FacturasDetalle()
        {
            this.codigoDeRegistro = 5;
            this.codigoMoneda = 0;
        }
        [ExportToTextFile(1, 1, ' ')]
        public int codigoDeRegistro { get; set; }


        [ExportToTextFile(2, 19, ' ')]
        public string nroReferencia { get; set; } // id de la cuenta


        [ExportToTextFile(3, 20, ' ')]
        public long idFactura { get; set; }


        [ExportToTextFile(4, 1, ' ')]
        public int codigoMoneda { get; set; }


        [ExportToTextFile(5, 8, ' ')]
        public string fechaPrimerVencimiento { get; set; } // formato YYYYMMDD


        [ExportToTextFile(6, 11, '0', true)]
        public string importePrimerVencimiento { get; set; } // ej: 245,59 sería 00000024559


        [ExportToTextFile(7, 8, ' ')]
        public string fechaSegundoVencimiento { get; set; } // formato YYYYMMDD


        /// <summary>
        /// This attribute's first argument is 10, and the next two fields carry 9 and 8, so
        /// declaration order differs from argument order. By argument the sequence runs first due
        /// date (5, 6), second (7, 8), third (9, 10).
        /// </summary>
        [ExportToTextFile(10, 11, '0', true)]
        public string importeTercerVencimiento { get; set; } // ej: 245,59 sería 00000024559


        [ExportToTextFile(9, 8, ' ')]
        public string fechaTercerVencimiento { get; set; } // formato YYYYMMDD


        [ExportToTextFile(8, 11, '0', true)]
        public string importeSegundoVencimiento { get; set; } // ej: 245,59 sería 00000024559


        /// <summary>
        /// filter1 and filter2 take '0' as their third argument, unlike the space used by the
        /// neighbouring text fields.
        /// </summary>
        [ExportToTextFile(11, 19, '0')]
        public string filter1 { get; set; } // no usado


        [ExportToTextFile(12, 19, ' ')]
        public string nroReferenciaAnt { get; set; } // no usado, vacíos


        [ExportToTextFile(13, 40, ' ')]
        public string mensajeTicket { get; set; } // no usado, vacíos


        [ExportToTextFile(14, 15, ' ')]
        public string mensajePantalla { get; set; } // no usado, vacíos


        [ExportToTextFile(15, 60, ' ')]
        public string codigosDeBarras { get; set; } // no usado, vacíos


        [ExportToTextFile(16, 29, '0')]
        public string filter2 { get; set; } // no usado
    }
}
