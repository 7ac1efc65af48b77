/*
 * Groups the program's string constants; Secciones gives the codes of the billing sections as
 * text, so code and stored data can name a section the same way.
 */
namespace DalveDor.Common.Utilities
{
    public static class Constants
    {
        /// <summary>
        /// Menu option codes of the sections that the billing screens guard.
        /// </summary>
        public static class Secciones
        {
            /// <summary>
            /// Each value spells its own constant's name; renaming the identifier leaves the text
            /// unchanged, and the text is the code that gets compared.
            /// </summary>
            public const string CLIENTES_FACTURACION = "CLIENTES_FACTURACION";
            public const string CLIENTES_FAC_VEN = "CLIENTES_FAC_VEN";
            public const string CLIENTES_FAC_ART = "CLIENTES_FAC_ART";
            public const string CLIENTES_FAC_AJU = "CLIENTES_FAC_AJU";
            public const string MOVIMIENTOS_CONSUMOS = "MOVIMIENTOS_CONSUMOS";
            public const string FACTURACION = "FACTURACION";
            public const string FACTURACION_PROCESOS = "FACTURACION_PROCESOS";
            public const string FACTURACION_EJEPROC = "FACTURACION_EJEPROC";
            public const string FACTURACION_NDC = "FACTURACION_NDC";
            public const string FAC_IMPORTAR_COB = "FAC_IMPORTAR_COB";
            public const string REPORTES = "REPORTES";
        }
    }
}
