/*
 * Maps the closing line of a rendición file through ReadFromTextFile. After the shared
 * 43-character prefix come two 10-character counts and four 15-character decimal totals. A
 * 277-character filler follows, for 400 characters in all.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoRendicionTrailer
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
        public string NumeroDeSecuenciaDeRegistro { get; set; }

        [ReadFromTextFile(Order = 6, Length = 10)]
        public int CantidadDeRegistros { get; set; }

        [ReadFromTextFile(Order = 7, Length = 10)]
        public int CantidadDePagosRendidos { get; set; }

        /// <summary>
        /// These totals are read as decimal, unlike the amount fields of ArchivoRendicionPagos,
        /// which stay strings.
        /// </summary>
        [ReadFromTextFile(Order = 8, Length = 15)]
        public decimal TotalDeImportesRendidos { get; set; }

        /// <summary>
        /// Commissions are reported three ways: accumulated to accrue, collected, and to accrue for
        /// the company.
        /// </summary>
        [ReadFromTextFile(Order = 9, Length = 15)]
        public decimal AcumuladoDeComisionesADevengar { get; set; }

        [ReadFromTextFile(Order = 10, Length = 15)]
        public decimal TotalImporteComisionesCobradas { get; set; }

        [ReadFromTextFile(Order = 11, Length = 15)]
        public decimal TotalComisionesADevengarEmpresa { get; set; }

        [ReadFromTextFile(Order = 12, Length = 277)]
        public string Relleno { get; set; }
    }
}
