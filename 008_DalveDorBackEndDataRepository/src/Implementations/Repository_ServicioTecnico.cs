using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ServicioTecnico : IRepository_ServicioTecnico
    {
        public List<VIEW_MantenimientosDispensers_DTO> BuscarMantenimientos(DateTime fechaDesde, DateTime fechaHasta, int? tecnicoId, bool soloPendientes, bool soloConDaniosDelCliente, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ServiciosTecnicos_DTO> BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId, DateTime? fechaPlanificadoDesde, DateTime? fechaPlanificadoHasta, DateTime fechaCreadoDesde, DateTime fechaCreadoHasta, bool soloAbiertos, bool soloNoPlanificados, int? estadoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void CancelarServicioTecnico(ServicioTecnico_DTO servicioTecnico, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO CerrarServicioTecnico(long servicioTecnicoId, string comentarios, int motivoDeCierreIds, int tecnicoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ConfirmarTransferenciaDeCostos(List<long> idsMantenimientos, TiposDePreciosDeTransferencias tipo, int clienteId, List<long> idsDetallesMantenimientosSeleccionados, string leyendaPersonalizada, decimal precioTotalPersonalizado, decimal precioManoDeObra, decimal precioRepuestos, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int usuarioTecnicoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public MantenimientoDeDispensers_DTO Create_Mantenimiento(MantenimientoDeDispensers_DTO mantenimiento, long? servicioTecnicoId, bool? pasarAObservacion, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico, List<DispensersAsociadosAServiciosTecnicos_DTO> dispensersAsociados, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void Delete_ServicioTecnico(int servicioTecnico_id)
        {
            throw new NotImplementedException();
        }

        public void EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void EstablecerComoNoFuncional(int dispenserId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha, int? tecnicoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void GenerarServiciosTecnicosParaSanitizaciones(List<ClienteParaSanitizacion_DTO> clientes, DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public DatosParaTransferenciaDeCostos GetDataForTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO GetServicioTecnicoById(int servicioTecnico_id)
        {
            throw new NotImplementedException();
        }

        public void GuardarMedicionesDeDispenser(List<MedicionesDeMantenimiento_DTO> mediciones, int dispenserId, bool registrarMantenimiento, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void IniciarReparacion(int dispenserId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<ClienteConDispensers> ObtenerClientesConDispensersParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public DashboardTallerDto ObtenerDatosDeTaller()
        {
            throw new NotImplementedException();
        }

        public MantenimientoDeDispensers_DTO ObtenerDetalleDeMantenimiento(long mantenimientoId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_DispensersAsociadosAServiciosTecnicos_DTO> ObtenerDispensersAsociadosDeServicioTecnico(long servicioTecnicoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The dispensers loaded on the truck of a route sheet: those its departure yard checks counted.
        /// </summary>
        public List<VIEW_Dispensers_DTO> ObtenerDispensersPrecargadosParaHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Dispensers_DTO>(
                    "SELECT * FROM VIEW_Dispensers WHERE id IN (SELECT x.dispenser_id FROM DispensersXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id " +
                    "WHERE c.hojaDeRuta_id = @hojaDeRutaId AND c.tipoEvento_ids = 1) ORDER BY numeroInterno", new { hojaDeRutaId }).ToList();
            }
        }

        public List<VIEW_MantenimientosDispensers_DTO> ObtenerMantenimientosPorDispenser(long dispenserId, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public VIEW_ServiciosTecnicos_DTO ObtenerServicioTecnico(long servicioTecnico_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ServiciosTecnicosClientes_DTO> ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ServiciosTecnicos_DTO> ObtenerServiciosTecnicosPorFecha(DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public void OrdenarVisitasServiciosTecnicos(List<OrdenClienteServicioTecnico_DTO> clientes, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void PlanificarServiciosTecnicos(List<long> serviciosTecnicosIds, int repartoId, DateTime? fecha, int? franjaHoraria_ids, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void QuitarPlanificacionServiciosTecnicos(List<long> serviciosTecnicosIds, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public ServicioTecnico_DTO RePlanificarServiciosTecnico(long servicioTecnicoId, int repartoId, DateTime fecha, int franjaHoraria_ids, int? usuarioTelefonistaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void TransferirDispenser(int dispenserId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void Update_ServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            throw new NotImplementedException();
        }

        public void ValidarMantenimientosParaTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            throw new NotImplementedException();
        }
    }
}
