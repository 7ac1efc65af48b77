using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_AbonosClientes : IRepository_AbonosClientes
    {
        public AbonosClienteDTO GuardarNuevoAbono(AbonosClienteDTO abono)
        {
            throw new NotImplementedException();
        }

        public void ModificarAbono(AbonosClienteDTO abono)
        {
            throw new NotImplementedException();
        }

        public AbonosClienteDTO ObtenerAbono(long abono_id)
        {
            throw new NotImplementedException();
        }

        public void EliminarAbono(long abono_id)
        {
            throw new NotImplementedException();
        }

        public ArticulosXAbonoDTO AgregarArticulo(ArticulosXAbonoDTO articuloAbono)
        {
            throw new NotImplementedException();
        }

        public void QuitarArticulo(long articuloAbono_id)
        {
            throw new NotImplementedException();
        }

        public void ModificarArticulo(ArticulosXAbonoDTO articuloAbono)
        {
            throw new NotImplementedException();
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public ArticulosXAbonoDTO ObtenerArticuloDeAbono(long articulo_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonoDTO> ObtenerArticulosDeAbono(long abono_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, DateTime fechaVenta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonos(int cliente_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerDisponiblesAcumuladosPorArticulos(int cliente_id, DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public void ImputarArticulosDisponiblesAVentas(int cliente_id, DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void AsignarDispenser(long abono_id, int dispenser_id, int clienteLocacion_id)
        {
            throw new NotImplementedException();
        }

        public void AsignarDispensers(long abono_id, List<int> idsDispensers, int cliente_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void DesasignarDispenser(int dispenser_id)
        {
            throw new NotImplementedException();
        }
    }
}
