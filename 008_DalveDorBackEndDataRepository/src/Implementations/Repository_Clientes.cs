using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Clientes : IRepository_Clientes
    {
        public ClienteDTO Create_Cliente(ClienteDTO cliente, int condicionIvaId, bool facturaActomatica)
        {
            throw new NotImplementedException();
        }

        public int CrearNuevoCliente(NuevoClienteDto cliente, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void Update_Cliente(ClienteDTO cliente)
        {
            throw new NotImplementedException();
        }

        public void MarcarDatosCompletos(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public void GuardarDiasDeVisitas(List<DiasDeVisitasXCliente_DTO> dias, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public ClienteDTO Get_Cliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public void EliminarCliente(int clienteId)
        {
            throw new NotImplementedException();
        }

        public void CambiarDeEstadoACliente(int clienteId, EstadosDeCliente nuevoEstado, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<SaldoInicialCliente_DTO> ConfigurarSaldoInicialMasivo(List<SaldoInicialCliente_DTO> clientes, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<SaldoInicialCliente_DTO> EjecutarProcesoDeSaldoInicial(string filePath, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<ResultadoDeMigracionDeCliente> EjecutarProcesoDeMigracion(string filePath)
        {
            throw new NotImplementedException();
        }

        public DomicilioDTO AsignarDomicilio(DomicilioDTO domicilioDto, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public void EditarDomicilio(DomicilioDTO domicilioDto)
        {
            throw new NotImplementedException();
        }

        public DomicilioDTO ObtenerDomicilio(int domicilio_id)
        {
            throw new NotImplementedException();
        }

        public DatosDeContactosDeCliente_DTO AgregarContacto(DatosDeContactosDeCliente_DTO item, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_DatosDeContactosDeClientes_DTO> ObtenerDatosDeContactos(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public DatosDeContactosDeCliente_DTO ObtenerDatoDeContacto(long contacto_id)
        {
            throw new NotImplementedException();
        }

        public void ModificarContacto(DatosDeContactosDeCliente_DTO item)
        {
            throw new NotImplementedException();
        }

        public void EliminarContacto(long contacto_id)
        {
            throw new NotImplementedException();
        }

        public DatosFacturacion_DTO GuardarDatosFacturacion(DatosFacturacion_DTO item, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public void ModificarDatosFacturacion(DatosFacturacion_DTO item)
        {
            throw new NotImplementedException();
        }

        public DatosFacturacion_DTO ObtenerDatosDeFacturacion(int datoFacturacion_id)
        {
            throw new NotImplementedException();
        }

        public List<CiclosDeFacturacionDTO> ObtenerCiclosDeFacturacion(int datoFacturacion_id)
        {
            throw new NotImplementedException();
        }

        public void GuardarCiclosFacturacion(List<CiclosDeFacturacionDTO> ciclosFacturacion, int datosFacturacion_id)
        {
            throw new NotImplementedException();
        }

        public void GuardarDiasFacturacion(List<DiasFacturacionCliente_DTO> diasFacturacion, int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<DiasFacturacionCliente_DTO> ObtenerDiasDeFacturacionCliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_DiasFacturacionClientes_DTO> BuscarDiasDeFacturacionClientes(DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Clientes_DTO> BuscarClientes(int? id, string datosCliente, string domicilio, int? tipo_id, int? estado_id, int? promotor_id, int? reparto_id, bool soloIncompletos, string telefono, int[] diasVisitas)
        {
            throw new NotImplementedException();
        }

        public VIEW_Clientes_DTO BuscarCliente(int id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Clientes_DTO> ObtenerSucursales(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public ObtenerSaldosDelCliente_DTO ObtenerSaldosDeCliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public DetalleDeClienteDto ObtenerDetalleDeCliente(int clienteId, IRepository_AbonosClientes repAbonos)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Clientes_DTO> ObtenerClientesPorIds(List<long> idsClientes, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, bool> ObtenerClientesConGeneracionDeResumenDeCuentaActivada(List<int> clientesIds)
        {
            throw new NotImplementedException();
        }

        public DatosClienteForPopover ObtenerDatosDeClienteParaPopover(int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_PrecioDeClienteDTO> ObtenerPreciosDeCliente(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public void AgregarPrecioEspecial(PrecioDeClienteDto precio, CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void InactivarPrecio(long precio_id, CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void AsignarListaDePrecio(int cliente_id, int listaDePrecios_id, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void QuitarListaDePrecio(int cliente_id, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }
    }
}
