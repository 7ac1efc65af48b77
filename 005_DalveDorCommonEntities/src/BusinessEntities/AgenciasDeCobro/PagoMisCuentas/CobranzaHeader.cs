/*
 * Maps the header line of a collection file through ReadFromTextFile. The Length values 1, 3, 4, 8
 * and 84 add to 100, the same width as CobranzaTrailer.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas
{

    public class CobranzaHeader
    {
        [ReadFromTextFile(Order = 1, Length = 1)]
        public int codigoRegistro { get; set; } // Cabecera, siempre vale 1

        [ReadFromTextFile(Order = 2, Length = 3)]
        public int codigoPrisma { get; set; } // codigo del prisma Pagos Mis Cuentas

        [ReadFromTextFile(Order = 3, Length = 4)]
        public int codigoEmpresa { get; set; }

        [ReadFromTextFile(Order = 4, Length = 8)]
        public string fechaArchivo { get; set; }

        [ReadFromTextFile(Order = 5, Length = 84)]
        public string filler { get; set; }
    }
}
