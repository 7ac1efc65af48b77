/*
 * One row of a route-sheet client alarm report: position, client id, name, address, current
 * balance, last collection and delivery dates as text, and alarm type and comment.
 */
namespace DalveDor.Common.Entities.BusinessEntities.Reportes
{
    public class ItemRepAlarmasClientesHojaDeRuta
    {
        public int Orden { get; set; }
        public int ClienteId { get; set; }
        public string NombreCliente { get; set; }
        public string Domicilio { get; set; }
        public decimal SaldoActual { get; set; }
        public string FechaUltimoCobro { get; set; }
        public string FechaUltimaEntrega { get; set; }
        public string TipoDeAlarma { get; set; }
        public string ComentarioDeAlarma { get; set; }
    }
}
