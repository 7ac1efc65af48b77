using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_VentasEntregas : IRepository_VentasEntregas
    {
        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregas(DateTime desde, DateTime hasta, int? reparto_id, int? repartidor_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregasPorCliente(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud)
        {
            throw new NotImplementedException();
        }

        public void ModificarItemVendido(int? cantidad, decimal? precioUnitario, long idItemVendido)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntrega(long ventaEntrega_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntregaPorCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> ObtenerPathDeReciboPorCobroConsumos(long cobroConsumo_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> ObtenerPathDeReciboPorCobroFactura(long cobroFactura_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> ObtenerPathDeRemitoPorVenta(long ventaEntrega_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> ObtenerZipRemitosDeFactura(long factura_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> ObtenerZipRemitosPorVentas(List<long> idsVentas, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
