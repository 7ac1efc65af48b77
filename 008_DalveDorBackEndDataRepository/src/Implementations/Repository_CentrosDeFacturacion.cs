/*
 * Reads, creates, updates and deactivates billing centres in a SQLite store through Dapper,
 * opening a new connection for each call and binding DTO properties to SQL parameters of the same
 * names. Reads go through the VIEW_CentrosDeFacturacion view, while writes go to the
 * CentrosDeFacturacion table. Deleting is a soft delete that clears activo, so a deleted centre
 * can still be read when inactive ones are requested. Update and delete throw when no row has the
 * id. Create sets the generated id on the same object it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_CentrosDeFacturacion : IRepository_CentrosDeFacturacion
    {
        /// <summary>
        /// When soloActivos is false, the SQL's first test is true for every row, so inactive
        /// centres are included; when it is true, only rows with activo = 1 pass. Ordering by
        /// razonSocial and then id keeps the order stable even when two centres share a name.
        /// </summary>
        public List<VIEW_CentrosDeFacturacion_DTO> ObtenerCentrosDeFacturacion(CurrentSession_DTO currentSession, bool soloActivos)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_CentrosDeFacturacion_DTO>(
                    "SELECT * FROM VIEW_CentrosDeFacturacion WHERE (@soloActivos = 0 OR activo = 1) ORDER BY razonSocial, id",
                    new { soloActivos }).ToList();
            }
        }

        public CentrosDeFacturacion_DTO Create_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Both statements run in one command: the INSERT, then SELECT last_insert_rowid(),
                // which returns the rowid SQLite gave the new row on this connection. It comes
                // back as a 64-bit value and is narrowed to int for the DTO's id.
                centro.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO CentrosDeFacturacion (razonSocial, nombreDeFantasia, fechaInicioActividades, domicilio, condicionIva, cuit, " +
                    "emailEmpresa, sitioWebEmpresa, telefonos, nombreArchivoCertificado, passwordCertificado, tipoFacturacion_ids, puntoDeVenta, " +
                    "entorno, activo, archivoLogo, ultimoFacturaA, ultimoFacturaB, ultimoFacturaC, ultimaNotaDeCreditoA, ultimaNotaDeCreditoB, " +
                    "ultimaNotaDeCreditoC, ultimaNotaDeDebitoA, ultimaNotaDeDebitoB, ultimaNotaDeDebitoC, codigoEmpresaRapipago, " +
                    "codigoEmpresaPagoMisCuentas, ingresosBrutos, facturarTipoA, regimenAfiFacturapM) " +
                    "VALUES (@razonSocial, @nombreDeFantasia, @fechaInicioActividades, @domicilio, @condicionIva, @cuit, " +
                    "@emailEmpresa, @sitioWebEmpresa, @telefonos, @nombreArchivoCertificado, @passwordCertificado, @tipoFacturacion_ids, @puntoDeVenta, " +
                    "@entorno, @activo, @archivoLogo, @ultimoFacturaA, @ultimoFacturaB, @ultimoFacturaC, @ultimaNotaDeCreditoA, @ultimaNotaDeCreditoB, " +
                    "@ultimaNotaDeCreditoC, @ultimaNotaDeDebitoA, @ultimaNotaDeDebitoB, @ultimaNotaDeDebitoC, @codigoEmpresaRapipago, " +
                    "@codigoEmpresaPagoMisCuentas, @ingresosBrutos, @facturarTipoA, @regimenAfiFacturapM); SELECT last_insert_rowid();",
                    centro);
            }
            return centro;
        }

        /// <summary>
        /// A file, certificate password or last number not sent keeps the stored one; the AFIP sign and token
        /// are not changed here.
        /// </summary>
        public void Update_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The certificate file, its password and the logo go through NULLIF and then
                // COALESCE, so both null and an empty string keep the stored value. The
                // last-number counters use COALESCE alone, so null keeps the stored number but 0
                // overwrites it, resetting that counter.
                var filas = conexion.Execute(
                    "UPDATE CentrosDeFacturacion SET razonSocial = @razonSocial, nombreDeFantasia = @nombreDeFantasia, " +
                    "fechaInicioActividades = @fechaInicioActividades, domicilio = @domicilio, condicionIva = @condicionIva, cuit = @cuit, " +
                    "emailEmpresa = @emailEmpresa, sitioWebEmpresa = @sitioWebEmpresa, telefonos = @telefonos, " +
                    "nombreArchivoCertificado = COALESCE(NULLIF(@nombreArchivoCertificado, ''), nombreArchivoCertificado), " +
                    "passwordCertificado = COALESCE(NULLIF(@passwordCertificado, ''), passwordCertificado), " +
                    "tipoFacturacion_ids = @tipoFacturacion_ids, puntoDeVenta = @puntoDeVenta, entorno = @entorno, activo = @activo, " +
                    "archivoLogo = COALESCE(NULLIF(@archivoLogo, ''), archivoLogo), " +
                    "ultimoFacturaA = COALESCE(@ultimoFacturaA, ultimoFacturaA), ultimoFacturaB = COALESCE(@ultimoFacturaB, ultimoFacturaB), " +
                    "ultimoFacturaC = COALESCE(@ultimoFacturaC, ultimoFacturaC), ultimaNotaDeCreditoA = COALESCE(@ultimaNotaDeCreditoA, ultimaNotaDeCreditoA), " +
                    "ultimaNotaDeCreditoB = COALESCE(@ultimaNotaDeCreditoB, ultimaNotaDeCreditoB), ultimaNotaDeCreditoC = COALESCE(@ultimaNotaDeCreditoC, ultimaNotaDeCreditoC), " +
                    "ultimaNotaDeDebitoA = COALESCE(@ultimaNotaDeDebitoA, ultimaNotaDeDebitoA), ultimaNotaDeDebitoB = COALESCE(@ultimaNotaDeDebitoB, ultimaNotaDeDebitoB), " +
                    "ultimaNotaDeDebitoC = COALESCE(@ultimaNotaDeDebitoC, ultimaNotaDeDebitoC), codigoEmpresaRapipago = @codigoEmpresaRapipago, " +
                    "codigoEmpresaPagoMisCuentas = @codigoEmpresaPagoMisCuentas, ingresosBrutos = @ingresosBrutos, facturarTipoA = @facturarTipoA, " +
                    "regimenAfiFacturapM = @regimenAfiFacturapM WHERE id = @id",
                    centro);
                // Zero affected rows means no centre has this id, and that is raised as an
                // exception rather than passing silently.
                if (filas == 0)
                    throw new Exception("No existe el centro de facturación " + centro.id);
            }
        }

        public void Delete_CentrosDeFacturacion(int centro_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // This sets activo = 0 instead of removing the row. SQLite counts a matched row
                // even when it was already inactive, so deactivating twice succeeds and only a
                // missing id throws.
                if (conexion.Execute("UPDATE CentrosDeFacturacion SET activo = 0 WHERE id = @centro_id", new { centro_id }) == 0)
                    throw new Exception("No existe el centro de facturación " + centro_id);
            }
        }
    }
}
