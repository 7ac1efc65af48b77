/*
 * Maps one payment-instrument line of a rendición file through ReadFromTextFile. It repeats the
 * 43-character prefix common to the rendición records. It then describes the instrument:
 * payment-form text, instrument number, amount, accreditation date and mark, a CPD due date and a
 * numeric payment-form code. Its widths add to 400.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoRendicionInstrumentosDePago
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
        public int NumeroDeSecuenciaDeRegistro { get; set; }

        [ReadFromTextFile(Order = 6, Length = 8)]
        public string DescripcionDeLaFormaDePago { get; set; }

        [ReadFromTextFile(Order = 7, Length = 31)]
        public string NroDeInstrumento { get; set; }

        [ReadFromTextFile(Order = 8, Length = 15)]
        public string Importe { get; set; }

        [ReadFromTextFile(Order = 9, Length = 8)]
        public string FechaDeAcreditacion { get; set; }

        [ReadFromTextFile(Order = 10, Length = 1)]
        public string MarcaDeAcreditacion { get; set; }

        [ReadFromTextFile(Order = 11, Length = 8)]
        public string FechaVtoCPD { get; set; }

        /// <summary>
        /// After the prefix this is the only field read as a number; the amount and the dates are
        /// kept as strings.
        /// </summary>
        [ReadFromTextFile(Order = 12, Length = 2)]
        public int CodigoDeFormaDePago { get; set; }

        [ReadFromTextFile(Order = 13, Length = 284)]
        public string Relleno { get; set; }
    }
}
