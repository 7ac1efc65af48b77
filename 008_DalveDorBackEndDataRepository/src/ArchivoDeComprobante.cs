/*
 * A voucher file: its bytes and its file name.
 */
namespace DalveDor.BackEnd.DataRepository
{
    public class ArchivoDeComprobante
    {
        public byte[] contenido { get; set; }

        public string nombreArchivo { get; set; }
    }
}
