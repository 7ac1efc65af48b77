/*
 * Maps the closing line, 34 characters wide: an 8-character identifier, an int record count and an
 * 18-character decimal total.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.RapipagoEstandar
{
    public class RendicionEstandarTrailer
    {
        [ReadFromTextFile(Order = 1, Length = 8)]
        public string Id_trailer { get; set; }

        [ReadFromTextFile(Order = 2, Length = 8)]
        public int Cant_reg { get; set; }

        [ReadFromTextFile(Order = 3, Length = 18)]
        public decimal Importe_total { get; set; }
    }
}
