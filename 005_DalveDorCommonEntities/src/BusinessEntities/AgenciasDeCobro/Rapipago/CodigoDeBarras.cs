/*
 * Splits a barcode string into its parts through ReadFromTextFile. The parts are company code,
 * customer number, voucher number, amount up to the first due date, first due date, surcharge,
 * days to the second due date and a check digit. The widths add to 44, the Length of
 * RendicionEstandarDetalle.CodigoDeBarras.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    using System;

    public class CodigoDeBarras
    {
        [ReadFromTextFile(Order = 1, Length = 3)]
        public string CodigoDeEmpresa { get; set; }

        [ReadFromTextFile(Order = 2, Length = 8)]
        public int NumeroDeCliente { get; set; }

        [ReadFromTextFile(Order = 3, Length = 11)]
        public Int64 NumeroDeComprobante { get; set; }

        [ReadFromTextFile(Order = 4, Length = 8)]
        public string ImporteHastaPrimerVencimiento { get; set; }

        [ReadFromTextFile(Order = 5, Length = 5)]
        public string FechaPrimerVencimiento { get; set; }

        [ReadFromTextFile(Order = 6, Length = 6)]
        public string ImporteRecargo { get; set; }

        [ReadFromTextFile(Order = 7, Length = 2)]
        public int DiasAlSegundoVencimiento { get; set; }

        [ReadFromTextFile(Order = 8, Length = 1)]
        public int DigitoVerificador { get; set; }
    }
}
