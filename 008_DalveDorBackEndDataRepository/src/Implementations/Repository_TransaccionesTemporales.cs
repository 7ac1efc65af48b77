using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_TransaccionesTemporales : IRepository_TransaccionesTemporales
    {
        public void EliminarVentaVisita(long ventaVisita_id)
        {
            throw new NotImplementedException();
        }

        public void EliminarVentasVisitasDeHojaDeRuta(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public TEMP_VisitasVentasEntregas_DTO GuardarVentaVisita(TEMP_VisitasVentasEntregas_DTO ventaVisita, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public string ImportarVentasDesdeExcel(List<string> fileNames, IRepository_HojasDeRuta repHojaDeRuta)
        {
            throw new NotImplementedException();
        }

        public OperacionesHojaDeRuta ObtenerOpercionesEnHojaDeRuta(int? repartoId, DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(long ventaVisita_id)
        {
            throw new NotImplementedException();
        }

        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(int cliente_id, long hojaDeRutaId)
        {
            throw new NotImplementedException();
        }

        public void RegistrarAusente(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            throw new NotImplementedException();
        }

        public void RegistrarNoGestion(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            throw new NotImplementedException();
        }
    }
}
