/*
 * Closes the publication file with a total at first due date and a count of records informed.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoPublicacionTrailer
    {
        public string TipoDeRegistro { get; set; }
        public string ImporteTotalAlPrimerVencimiento { get; set; }
        public string Ceros { get; set; }
        public int CantidadDeRegistrosInformados { get; set; }
        public string Relleno { get; set; }
    }
}
