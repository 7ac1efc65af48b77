/*
 * Per-client migration outcome. It holds the client's name, external number, generated id, an
 * error message and one nullable flag per table. The two computed properties read those flags
 * differently.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ResultadoDeMigracionDeCliente
    {
        public string NombreCliente { get; set; }

        public string NumeroExterno { get; set; }

        public int IdGenerado { get; set; }

        public string MensajeError { get; set; }

        public bool? TablaClientes { get; set; }

        public bool? TablaDomicilios { get; set; }

        public bool? TablaVisitas { get; set; }

        public bool? TablaFacturacion { get; set; }

        public bool? TablaContactos { get; set; }

        public bool? TablaAbonos { get; set; }

        public bool? TablaComodatos { get; set; }

        /// <summary>
        /// True only when TablaClientes is exactly true. Both null and false give false.
        /// </summary>
        public bool Migrado
        {
            get { return TablaClientes == true; }
        }

        /// <summary>
        /// Treats null as success, so only an explicit false on any of the seven flags fails it.
        /// Example: with all flags null this is true, while Migrado is false.
        /// </summary>
        public bool MigradoExitoso
        {
            get => TablaClientes != false && TablaDomicilios != false && TablaVisitas != false &&
                   TablaFacturacion != false && TablaContactos != false && TablaAbonos != false &&
                   TablaComodatos != false;
        }
    }
}
