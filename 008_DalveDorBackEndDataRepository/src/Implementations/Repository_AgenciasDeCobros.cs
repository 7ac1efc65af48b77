using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_AgenciasDeCobros : IRepository_AgenciasDeCobros
    {
        public List<VIEW_CobranzasPagoMisCuentas_DTO> ObtenerCobranzasPagoMisCuentas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_CobranzasRapipago_DTO> ObtenerCobranzasRapipago(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarDetalleDeCobranzaPagoMisCuentas(long idDetalleCobranza, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void EliminarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarCobranzaRapipago(long idCobranza, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ImputarDetalleDeCobranzaRapipago(long idDetalleCobranza, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void SubirArchivoDeCobranza(string fileName, AgenciasDeCobros agencia, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerArchivoParaPagoMisCuentas()
        {
            throw new NotImplementedException();
        }
    }
}
