using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Dispensers : IRepository_Dispensers
    {
        public void AsignarDispenserACliente(int clienteId, int dispenser_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> BuscarDispensers(int? id = null, string numeroSerie = null, string numeroInterno = null, int? tipoDispenser_ids = null, int? codigoMarca = null, int? clienteId = null, int? estadoDispenserActual_ids = null, int? tipoContrato_ids = null, int? condicionActual_ids = null, int? ubicacionActual_ids = null, bool ocultarBloqueados = false, int? color_ids = null)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> BuscarDispensers(string valorBuscado)
        {
            throw new NotImplementedException();
        }

        public DispenserDTO Create_Dispenser(DispenserDTO dispenser)
        {
            throw new NotImplementedException();
        }

        public DispenserDTO Get_Dispenser(int dispenser_id)
        {
            throw new NotImplementedException();
        }

        public VIEW_Dispensers_DTO Get_Dispenser_Completo(int dispenser_id)
        {
            throw new NotImplementedException();
        }

        public VIEW_Dispensers_DTO ObtenerDispenserConDetalles(int dispenserId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeAbono(long abono_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeClientes(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public VIEW_Dispensers_DTO ObtenerDispenserPorNumeroInterno(string numeroInterno)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispensersDisponiblesParaInstalacion()
        {
            throw new NotImplementedException();
        }

        public string ObtenerNumeroInternoSugerido()
        {
            throw new NotImplementedException();
        }

        public void Remove_Dispenser(int dispenser_id)
        {
            throw new NotImplementedException();
        }

        public void Update_Dispenser(DispenserDTO dispenser)
        {
            throw new NotImplementedException();
        }
    }
}
