using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Envases : IRepository_Envases
    {
        public void ActualizarPrestamos()
        {
            throw new NotImplementedException();
        }

        public void AprobarSolicitud(long solicitudId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> BuscarPrestamosDevolucionesEnvases(DateTime desde, DateTime hasta, int? repartoId)
        {
            throw new NotImplementedException();
        }

        public void CancelarSolicitud(long solicitudId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void CrearSolicitudDeStockParaCompenzarPrestamo(int articuloId, int clienteId, int cantidad, int motivoId, long? hojaDeRutaId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void EliminarPrestamoDevolucionEnvases(long itemId)
        {
            throw new NotImplementedException();
        }

        public List<EnvaseDeCliente_DTO> ObtenerEnvasesDeCliente(int clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ComodatosXCliente_DTO> ObtenerEnvasesDeComodatos(int clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public PrestamosDevolucione_DTO ObtenerPrestamoDevolucionEnvases(long devolucionId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesDeCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesXHojaDeRuta(long hojaDeRutaId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendienteAcumulados(int clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosPendienteDeDevolucion(int clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The containers the clients of the sheet owe, in the sheet's order.
        /// </summary>
        public List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendientesDeHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_PrestamosDeEnvasesAcumulado_DTO>(
                    "SELECT p.* FROM VIEW_PrestamosDeEnvasesAcumulado p JOIN ClientesXHojasDeRuta x ON x.cliente_id = p.cliente_id " +
                    "WHERE x.hojaDeRuta_id = @hojaDeRutaId AND p.cantidadAdeudada > 0 ORDER BY x.orden, p.nombreArticulo", new { hojaDeRutaId }).ToList();
            }
        }

        public List<VIEW_SolicitudDeStock_DTO> ObtenerSolicitudesDeStock(int? estadoId, int? clienteId, DateTime? desde, DateTime? hasta, int? repartoId, int? tipoSolicitudId, int? idVerRelevamiento)
        {
            throw new NotImplementedException();
        }

        public PrestamosDevolucione_DTO RegistrarPrestamoDevolucionEnvases(PrestamosDevolucione_DTO presDevEnvases)
        {
            throw new NotImplementedException();
        }
    }
}
