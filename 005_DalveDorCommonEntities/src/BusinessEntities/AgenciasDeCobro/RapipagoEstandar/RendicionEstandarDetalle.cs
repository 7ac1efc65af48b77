/*
 * Maps one 67-character detail line: an 8-character date, a 15-character decimal amount and the
 * 44-character barcode that CodigoDeBarras can split.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.RapipagoEstandar
{
    public class RendicionEstandarDetalle
    {
        [ReadFromTextFile(Order = 1, Length = 8)]
        public string FechaCobro { get; set; }

        [ReadFromTextFile(Order = 2, Length = 15)]
        public decimal ImporteCobrado { get; set; }

        [ReadFromTextFile(Order = 3, Length = 44)]
        public string CodigoDeBarras { get; set; }
    }
}
