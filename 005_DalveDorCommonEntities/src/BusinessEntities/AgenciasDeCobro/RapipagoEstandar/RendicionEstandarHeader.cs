/*
 * Maps the header line of a standard rendición file: identifier, company name, process date, file
 * identifier and a 17-character filler. The line is 73 characters in all, and every field is read
 * as a string.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.RapipagoEstandar
{
    public class RendicionEstandarHeader
    {
        [ReadFromTextFile(Order = 1, Length = 8)]
        public string Id_header { get; set; }

        [ReadFromTextFile(Order = 2, Length = 20)]
        public string NombreEmpresa { get; set; }

        [ReadFromTextFile(Order = 3, Length = 8)]
        public string Fh_proceso { get; set; }

        [ReadFromTextFile(Order = 4, Length = 20)]
        public string Id_archivo { get; set; }

        [ReadFromTextFile(Order = 5, Length = 17)]
        public string Filler { get; set; }
    }
}
