/*
 * Maps one paid-document line of a rendición file through ReadFromTextFile. Its first five fields
 * (widths 17, 5, 1, 19, 1) match the other rendición record classes, so TipoDeRegistro starts at
 * the same offset, 22, in every line type. The Length values add to 400, the width shared by those
 * classes.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoRendicionDocumentosPagados
    {
        [ReadFromTextFile(Order = 1, Length = 17)]
        public string CodigoDeOrganismo { get; set; }

        [ReadFromTextFile(Order = 2, Length = 5)]
        public string NumeroDeRendicion { get; set; }

        [ReadFromTextFile(Order = 3, Length = 1)]
        public string TipoDeRegistro { get; set; }

        [ReadFromTextFile(Order = 4, Length = 19)]
        public string IdentificacionDelRegistro { get; set; }

        [ReadFromTextFile(Order = 5, Length = 1)]
        public int NumeroDeSecuenciaDeRegistro { get; set; }

        [ReadFromTextFile(Order = 6, Length = 2)]
        public string TipoDeComprobante { get; set; }

        [ReadFromTextFile(Order = 7, Length = 15)]
        public string NumeroDeComprobante { get; set; }

        [ReadFromTextFile(Order = 8, Length = 4)]
        public string NumeroDeCuota { get; set; }

        [ReadFromTextFile(Order = 9, Length = 8)]
        public string FechaDeVencimiento { get; set; }

        /// <summary>
        /// The debt, penalty and discount amounts are read into int, while ImporteDelPago is kept
        /// as its 15-character string.
        /// </summary>
        [ReadFromTextFile(Order = 10, Length = 5)]
        public int TasaDePunitorios { get; set; }

        [ReadFromTextFile(Order = 11, Length = 15)]
        public int ImporteDeuda { get; set; }

        [ReadFromTextFile(Order = 12, Length = 15)]
        public int ImportePunitorios { get; set; }

        [ReadFromTextFile(Order = 13, Length = 15)]
        public int ImporteDescuentos { get; set; }

        [ReadFromTextFile(Order = 14, Length = 15)]
        public string ImporteDelPago { get; set; }

        /// <summary>
        /// Three free data fields of 18, 15 and 15 characters come before the 215-character filler.
        /// </summary>
        [ReadFromTextFile(Order = 15, Length = 18)]
        public string DatoLibre1 { get; set; }

        [ReadFromTextFile(Order = 16, Length = 15)]
        public string DatoLibre2 { get; set; }

        [ReadFromTextFile(Order = 17, Length = 15)]
        public string DatoLibre3 { get; set; }

        [ReadFromTextFile(Order = 18, Length = 215)]
        public string Relleno { get; set; }
    }
}
