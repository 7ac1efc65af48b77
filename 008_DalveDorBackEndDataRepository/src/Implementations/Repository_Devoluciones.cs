using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Devoluciones : IRepository_Devoluciones
    {
        public List<VIEW_ArticulosConsumidosRecientes_DTO> ObtenerArticulosPosiblesDevoluciones(int clienteEntregado_id)
        {
            throw new NotImplementedException();
        }

        public Devolucion_DTO ObtenerDevolucion(long id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<SAT_Motivos_Devolucion_DTO> ObtenerMotivosDeDevolucion()
        {
            throw new NotImplementedException();
        }

        public Devolucion_DTO RegistrarDevolucion(Devolucion_DTO devolucion)
        {
            throw new NotImplementedException();
        }

        public NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, int clienteDevuelve_id)
        {
            throw new NotImplementedException();
        }
    }
}
