
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{
    //    Los registros detalle, comienza identificando el Pago a través de datod del Servicio (idFactura + idMuestra + idSubMuestra + nroControl)
    //Luego se publican los datos del pago

    public class CobranzaDetalle
    {
        /// <summary>
        /// Every collection record is 100 characters wide. The record code is parsed into an int,
        /// so a non-numeric code would not read as a number.
        /// </summary>
        [ReadFromTextFile(Order = 1, Length = 1)]
        public int codigoRegistro { get; set; } // P, Pago , siempre 4)

        [ReadFromTextFile(Order = 2, Length = 19)]
        public string codigoReferencia { get; set; }

        /// <summary>
        /// Twenty digits go beyond the long maximum of 19 digits (9223372036854775807). A value
        /// that uses all 20 digits will not fit.
        /// </summary>
        [ReadFromTextFile(Order = 3, Length = 20)]
        public long idFactura { get; set; }

        [ReadFromTextFile(Order = 4, Length = 8)]
        public string fechaVencimiento { get; set; }

        [ReadFromTextFile(Order = 5, Length = 1)]
        public string codigoMoneda { get; set; }

        [ReadFromTextFile(Order = 6, Length = 8)]
        public string fechaAplicacion { get; set; } // Fecha en la que se aplico el pago al servicio

        /// <summary>
        /// The amount occupies 11 characters.
        /// </summary>
        [ReadFromTextFile(Order = 7, Length = 11)]
        public decimal importe { get; set; } // Importe del pago

        [ReadFromTextFile(Order = 8, Length = 1)]
        public int codigoMovimiento { get; set; } // 1 = Pago con orden de débito, 2 = Alta de pago en plataforma, 3 = Baja de pago en plataforma

        [ReadFromTextFile(Order = 9, Length = 8)]
        public string fechaAcreditacion { get; set; }

        [ReadFromTextFile(Order = 10, Length = 2)]
        public string canalDePago { get; set; } // id de la empresa. instituto, etc. que está efectuando el pago

        /// <summary>
        /// Control number, one of the fields that identify the payment together with idFactura.
        /// </summary>
        [ReadFromTextFile(Order = 11, Length = 4)]
        public string nroControl { get; set; }

        [ReadFromTextFile(Order = 12, Length = 3)]
        public string codigoProvincia { get; set; }

        /// <summary>
        /// Padding that completes the 100 characters.
        /// </summary>
        [ReadFromTextFile(Order = 13, Length = 14)]
        public string filler { get; set; }
    }
}
