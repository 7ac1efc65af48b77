/*
 * Holds the header values of the publication file, including the last processed rendición and the
 * update and online-publication marks. All are strings with no text-file attributes.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoPublicacionHeader
    {
        public string TipoDeRegistro { get; set; }
        public string CodigoDeOrganismo { get; set; }
        public string CodigoDeCanal { get; set; }
        public string NumeroDeEnvio { get; set; }
        public string UltimaRendicionProcesada { get; set; }
        public string MarcaDeActualizacion { get; set; }
        public string MarcaDePublicacionOnLine { get; set; }
        public string Relleno { get; set; }
    }
}
