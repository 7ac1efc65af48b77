/*
 * Holds one billing center's settings as settable properties with no logic, plus a class of two
 * string constants. The entorno property is a free string, and nothing here limits it to the
 * values in EntornosCentrosDeFacturacion.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class CentrosDeFacturacion_DTO
    {
        public Int32 id { get; set; }
        public String razonSocial { get; set; }
        public String nombreDeFantasia { get; set; }
        public String fechaInicioActividades { get; set; }
        public String domicilio { get; set; }
        public String condicionIva { get; set; }
        public String cuit { get; set; }
        public String emailEmpresa { get; set; }
        public String sitioWebEmpresa { get; set; }
        public String telefonos { get; set; }
        public String nombreArchivoCertificado { get; set; }
        public String passwordCertificado { get; set; }
        public Int32 tipoFacturacion_ids { get; set; }
        public String puntoDeVenta { get; set; }
        public String entorno { get; set; }
        public Boolean activo { get; set; }
        public String archivoLogo { get; set; }
        /// <summary>
        /// There are nine nullable Int64 counters, one for each of A, B and C across three document
        /// kinds. Null is distinct from zero, so readers must handle the unset case.
        /// </summary>
        public Int64? ultimoFacturaA { get; set; }
        public Int64? ultimoFacturaB { get; set; }
        public Int64? ultimoFacturaC { get; set; }
        public Int64? ultimaNotaDeCreditoA { get; set; }
        public Int64? ultimaNotaDeCreditoB { get; set; }
        public Int64? ultimaNotaDeCreditoC { get; set; }
        public Int64? ultimaNotaDeDebitoA { get; set; }
        public Int64? ultimaNotaDeDebitoB { get; set; }
        public Int64? ultimaNotaDeDebitoC { get; set; }
        public string currentSign { get; set; }
        public string currentToken { get; set; }
        /// <summary>
        /// It is nullable, so a record can exist with no expiration value. Nothing in this class
        /// compares it with the current time.
        /// </summary>
        public DateTime? tokenSignExpiration { get; set; }

        /// <summary>
        /// These are non-nullable ints, so a record that never sets them reads 0.
        /// </summary>
        public int codigoEmpresaRapipago { get; set; }
        public int codigoEmpresaPagoMisCuentas { get; set; }

        public String ingresosBrutos { get; set; }
        public Boolean facturarTipoA { get; set; }
        public Boolean regimenAfiFacturapM { get; set; }
    }

    public class EntornosCentrosDeFacturacion
    {
        /// <summary>
        /// These are const, so their values are compiled into callers in other assemblies. Changing
        /// a value means rebuilding those callers.
        /// </summary>
        public const String PRODUCCION = "PRODUCCION";
        public const String TESTING = "TESTING";
    }
}
