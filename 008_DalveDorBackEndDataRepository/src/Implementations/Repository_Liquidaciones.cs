using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Liquidaciones : IRepository_Liquidaciones
    {
        public CierreControlDePlaya_DTO ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientesPedidosDeHojaDeRuta(long hojaDeRuta_id, int? cliente_id)
        {
            throw new NotImplementedException();
        }

        public GestionDeEnvases ObtenerGestionDeEnvases(long hojaDeRuta_id)
        {
            throw new NotImplementedException();
        }

        public LiquidacionDeServicioTecnicoDto ObtenerLiquidacionDeServicioTecnico(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void CapturarLiquidaciones(DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }
    }
}
