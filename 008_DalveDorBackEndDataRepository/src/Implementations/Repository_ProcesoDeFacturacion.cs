using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ProcesoDeFacturacion : IRepository_ProcesoDeFacturacion
    {
        public void GenerarProcesosDeFacturacion_HOY()
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ProcesosFacturacion_DTO> ObtenerProcesosDeFacturacionPendientes(DateTime fechaProcesoFacturacion, bool? pendientes, int? repartoId, int? diaId, int tipoClienteId)
        {
            throw new NotImplementedException();
        }

        public Factura_DTO FacturarProceso(long procesoFacturacion_id, DateTime? fechaDeFacturacion, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerItemsAFacturar(long proceso_id)
        {
            throw new NotImplementedException();
        }

        public void IniciarProcesoDeFacturacion(DateTime fecha, DateTime fechaFacturacion, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public AvanceDeProcesoDeFacturacion ObtenerAvanceDeProcesoDeFacturacion(CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void FacturarArticulosVendidos(List<long> articulosVendidosIds, int clienteId, DateTime? fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
