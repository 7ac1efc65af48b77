/*
 * One line of a service detail report: the article with its quantity and, as plain strings, the
 * dispenser's number, brand, type and description.
 */
namespace DalveDor.Common.Entities.Reportes
{
    public class RepDetalleDeServicioTecnico
    {
        public string nombreArticulo { get; set; }
        public string codigoInterno { get; set; }
        public int cantidad { get; set; }
        public string nroDispenser { get; set; }
        public string marcaDispenser { get; set; }
        public string tipoDispenser { get; set; }
        public string descripcionDispenser { get; set; }
    }
}
