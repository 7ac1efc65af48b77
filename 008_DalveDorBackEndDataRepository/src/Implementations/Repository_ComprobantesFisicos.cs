using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ComprobantesFisicos : IRepository_ComprobantesFisicos
    {
        public void AsignarNumeracionAComprobantes(List<Tuple<long, long, DateTime>> comprobantes)
        {
            throw new NotImplementedException();
        }

        public void AsignarNumeracionInicialDeComprobantes(int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public RangoDeComprobanteFisico_DTO CrearRangoDeComprobante(RangoDeComprobanteFisico_DTO rango)
        {
            if (rango.tipoDeComprobanteFisico_ids == 0)
                throw new Exception("El tipo de comprobante es obligatorio");
            if (rango.desde <= 0 || rango.hasta < rango.desde)
                throw new Exception("El rango debe ir de un número mayor a cero a otro no menor");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A paper number is printed once: no two ranges of the same type and prefix share a number.
                var superpuesto = conexion.ExecuteScalar<long?>(
                    "SELECT id FROM RangosDeComprobantesFisicos WHERE tipoDeComprobanteFisico_ids = @tipoDeComprobanteFisico_ids AND prefijo = @prefijo " +
                    "AND desde <= @hasta AND hasta >= @desde LIMIT 1", rango);
                if (superpuesto.HasValue)
                    throw new Exception("El rango se superpone con el rango " + superpuesto.Value);
                rango.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO RangosDeComprobantesFisicos (tipoDeComprobanteFisico_ids, prefijo, desde, hasta, fechaDeAlta, reparto_id, fechaDeAsignacion, usuarioAsigna_id, activo) " +
                    "VALUES (@tipoDeComprobanteFisico_ids, @prefijo, @desde, @hasta, @fechaDeAlta, @reparto_id, @fechaDeAsignacion, @usuarioAsigna_id, @activo); SELECT last_insert_rowid();",
                    rango);
            }
            return rango;
        }

        public void EliminarRangoDeComprobante(long rangoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute(
                    "DELETE FROM RangosDeComprobantesFisicos WHERE id = @rangoId AND NOT EXISTS (SELECT 1 FROM SecuenciaDeComprobantesFisicos WHERE rango_id = @rangoId)",
                    new { rangoId }) == 0)
                    throw new Exception("No existe el rango " + rangoId + " o ya tiene números utilizados");
            }
        }

        public void InactivarRangoDeComprobantes(long rangoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("UPDATE RangosDeComprobantesFisicos SET activo = 0 WHERE id = @rangoId AND activo = 1", new { rangoId }) == 0)
                    throw new Exception("No existe el rango activo " + rangoId);
            }
        }

        public List<View_ComprobantesFiscales_DTO> ObtenerComprobantesFiscales(DateTime fechaDesde, DateTime fechaHasta, int? centroDeFacturacionId, int? tipoComprobanteId, bool soloPendientes)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerPdfsPorIntervalo(long desde, long hasta, int centroDeFacturacionId, int tipoComprobanteId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_RangosDeComprobantesFisicos_DTO> ObtenerRangos(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, long? prefijo, long? nroComprobante, bool activo)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_RangosDeComprobantesFisicos_DTO>(
                    "SELECT * FROM VIEW_RangosDeComprobantesFisicos WHERE fechaDeAlta BETWEEN @fechaDesde AND @fechaHasta AND activo = @activo " +
                    "AND (@repartoId IS NULL OR reparto_id = @repartoId) AND (@prefijo IS NULL OR prefijo = @prefijo) " +
                    "AND (@nroComprobante IS NULL OR @nroComprobante BETWEEN desde AND hasta)",
                    new { fechaDesde, fechaHasta, repartoId, prefijo, nroComprobante, activo }).ToList();
            }
        }

        public List<SecuenciaCompFisicoValido> ObtenerSecuenciaValidaParaReparto(int repartoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The free numbers of each active range of the route, lowest first: the first is the next to use.
                var rangos = conexion.Query<VIEW_RangosDeComprobantesFisicos_DTO>(
                    "SELECT * FROM VIEW_RangosDeComprobantesFisicos WHERE reparto_id = @repartoId AND activo = 1 ORDER BY tipoDeComprobanteFisico_ids, prefijo, desde",
                    new { repartoId }).ToList();
                return rangos.Select(r =>
                {
                    var usados = new HashSet<long>(conexion.Query<long>("SELECT numero FROM SecuenciaDeComprobantesFisicos WHERE rango_id = @id", new { r.id }));
                    return new SecuenciaCompFisicoValido
                    {
                        idRango = r.id,
                        tipoDeComprobante = r.tipoComprobanteFisico,
                        idTipoComprobante = r.tipoDeComprobanteFisico_ids,
                        prefijo = r.prefijo,
                        numeros = Enumerable.Range(0, (int)(r.hasta - r.desde + 1)).Select(i => r.desde + i).Where(n => !usados.Contains(n)).ToList()
                    };
                }).ToList();
            }
        }
    }
}
