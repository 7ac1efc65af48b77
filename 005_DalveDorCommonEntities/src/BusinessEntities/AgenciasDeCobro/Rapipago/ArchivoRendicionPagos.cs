/*
 * Maps one payment line of a rendición file through ReadFromTextFile. After the shared
 * 43-character prefix it carries the payer (number, name, CUIT) and when the payment was made. It
 * then gives how many documents the payment covered or left pending, the payment and commission
 * totals, dollar rates, branch and slip data, an adjustment and a 100-character capture field. The
 * Length values add to 400, like the other rendición records.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoRendicionPagos
    {
        [ReadFromTextFile(Order = 1, Length = 17)]
        public string CódigoDeOrganismo { get; set; }

        [ReadFromTextFile(Order = 2, Length = 5)]
        public string NumeroDeRendicion { get; set; }

        [ReadFromTextFile(Order = 3, Length = 1)]
        public string TipoDeRegistro { get; set; }

        [ReadFromTextFile(Order = 4, Length = 19)]
        public string IdentificacionDelRegistro { get; set; }

        [ReadFromTextFile(Order = 5, Length = 1)]
        public int NumeroSecuenciaRegistro{ get; set; }

        /// <summary>
        /// NumeroCliente is a 22-character string, wider than the int customer number in
        /// ArchivoPublicacionDetalle.
        /// </summary>
        [ReadFromTextFile(Order = 6, Length = 22)]
        public string NumeroCliente { get; set; }

        [ReadFromTextFile(Order = 7, Length = 30)]
        public string NombreCliente { get; set; }

        [ReadFromTextFile(Order = 8, Length = 11)]
        public string CuitCliente { get; set; }

        [ReadFromTextFile(Order = 9, Length = 8)]
        public string FechaDePago { get; set; }

        [ReadFromTextFile(Order = 10, Length = 8)]
        public string HoraDePago{ get; set; }

        [ReadFromTextFile(Order = 11, Length = 3)]
        public int NumeroDeBancoCorresponsal { get; set; }

        /// <summary>
        /// Both document counts are two characters wide, so each can hold at most 99.
        /// </summary>
        [ReadFromTextFile(Order = 12, Length = 2)]
        public int CantidadDeDocumentos { get; set; }

        [ReadFromTextFile(Order = 13, Length = 2)]
        public int CantidadDocPendientes { get; set; }

        /// <summary>
        /// The payment and commission totals stay 15-character strings, while the dollar rates
        /// below are read as int.
        /// </summary>
        [ReadFromTextFile(Order = 14, Length = 15)]
        public string TotalDePago { get; set; }

        [ReadFromTextFile(Order = 15, Length = 15)]
        public string TotalComisionEmpresa { get; set; }

        [ReadFromTextFile(Order = 16, Length = 15)]
        public string TotalComisionDepositante { get; set; }

        [ReadFromTextFile(Order = 17, Length = 15)]
        public int CotizacionDolarVendedor { get; set; }

        [ReadFromTextFile(Order = 18, Length = 15)]
        public int CotizacionDolarComprador { get; set; }

        [ReadFromTextFile(Order = 19, Length = 3)]
        public int SucursalOrigen { get; set; }

        [ReadFromTextFile(Order = 20, Length = 19)]
        public string NumeroDeBoleta { get; set; }

        [ReadFromTextFile(Order = 21, Length = 4)]
        public string CodigoDeTransaccion{ get; set; }

        /// <summary>
        /// The adjustment is spread over three fields: a one-character reason, a one-character sign
        /// and the 15-character ImporteDelAjuste. This keeps the sign apart from the amount.
        /// </summary>
        [ReadFromTextFile(Order = 22, Length = 1)]
        public string MotivoDeAjuste { get; set; }

        [ReadFromTextFile(Order = 23, Length = 1)]
        public string SignoAjuste { get; set; }

        [ReadFromTextFile(Order = 24, Length = 15)]
        public int ImporteDelAjuste { get; set; }

        [ReadFromTextFile(Order = 25, Length = 100)]
        public string CapturadoEnCaja { get; set; }

        [ReadFromTextFile(Order = 26, Length = 5)]
        public string SucursalCobroParaElCanal { get; set; }

        [ReadFromTextFile(Order = 27, Length = 48)]
        public string Relleno { get; set; }
    }
}
