/*
 * Covers the client aggregate: creating and updating clients, and managing their addresses,
 * contacts, billing data, billing cycles and days, visit days, special prices and price lists. It
 * also provides searches, balances and bulk processes that read a file path. Related repositories
 * such as IRepository_ProcesoDeFacturacion and IRepository_AbonosClientes are passed in as method
 * arguments per call. Price and price-list writes take an IDbTransaction owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Clientes
    {
        /// <summary>
        /// This method takes condicionIvaId and facturaActomatica as separate arguments next to the
        /// ClienteDTO and returns a ClienteDTO. CrearNuevoCliente instead takes a NuevoClienteDto
        /// and a session and returns only an int.
        /// </summary>
        ClienteDTO Create_Cliente(ClienteDTO cliente, int condicionIvaId, bool facturaActomatica);

        int CrearNuevoCliente(NuevoClienteDto cliente, CurrentSession_DTO currentSession);

        void Update_Cliente(ClienteDTO cliente);

        void MarcarDatosCompletos(int cliente_id);

        void GuardarDiasDeVisitas(List<DiasDeVisitasXCliente_DTO> dias, int cliente_id);

        ClienteDTO Get_Cliente(int cliente_id);

        void EliminarCliente(int clienteId);

        void CambiarDeEstadoACliente(int clienteId, EstadosDeCliente nuevoEstado, CurrentSession_DTO currentSession);

        /// <summary>
        /// Both saldo inicial methods return a list of SaldoInicialCliente_DTO and need an
        /// IRepository_ProcesoDeFacturacion from the caller. The second one starts from a filePath
        /// instead of an in-memory list.
        /// </summary>
        List<SaldoInicialCliente_DTO> ConfigurarSaldoInicialMasivo(List<SaldoInicialCliente_DTO> clientes, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession);

        List<SaldoInicialCliente_DTO> EjecutarProcesoDeSaldoInicial(string filePath, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession);

        /// <summary>
        /// This method takes a filePath and no session, and it returns a list of
        /// ResultadoDeMigracionDeCliente.
        /// </summary>
        List<ResultadoDeMigracionDeCliente> EjecutarProcesoDeMigracion(string filePath);

        /// <summary>
        /// Addresses, contacts and billing data each pair an add method that returns the stored DTO
        /// with edit and get methods. Contacts use long ids, while addresses and billing data use
        /// int ids.
        /// </summary>
        DomicilioDTO AsignarDomicilio(DomicilioDTO domicilioDto, int cliente_id);

        void EditarDomicilio(DomicilioDTO domicilioDto);

        DomicilioDTO ObtenerDomicilio(int domicilio_id);

        DatosDeContactosDeCliente_DTO AgregarContacto(DatosDeContactosDeCliente_DTO item, int cliente_id);

        List<VIEW_DatosDeContactosDeClientes_DTO> ObtenerDatosDeContactos(int cliente_id);

        DatosDeContactosDeCliente_DTO ObtenerDatoDeContacto(long contacto_id);

        void ModificarContacto(DatosDeContactosDeCliente_DTO item);

        void EliminarContacto(long contacto_id);

        DatosFacturacion_DTO GuardarDatosFacturacion(DatosFacturacion_DTO item, int cliente_id);

        void ModificarDatosFacturacion(DatosFacturacion_DTO item);

        DatosFacturacion_DTO ObtenerDatosDeFacturacion(int datoFacturacion_id);

        List<CiclosDeFacturacionDTO> ObtenerCiclosDeFacturacion(int datoFacturacion_id);

        /// <summary>
        /// Billing cycles are attached to a datosFacturacion_id, while billing days are attached to
        /// the cliente_id.
        /// </summary>
        void GuardarCiclosFacturacion(List<CiclosDeFacturacionDTO> ciclosFacturacion, int datosFacturacion_id);

        void GuardarDiasFacturacion(List<DiasFacturacionCliente_DTO> diasFacturacion, int cliente_id);

        List<DiasFacturacionCliente_DTO> ObtenerDiasDeFacturacionCliente(int cliente_id);

        List<VIEW_DiasFacturacionClientes_DTO> BuscarDiasDeFacturacionClientes(DateTime fecha);

        /// <summary>
        /// Every filter is optional by type (nullable ints, strings and an int array) except
        /// soloIncompletos, which is a plain bool.
        /// </summary>
        List<VIEW_Clientes_DTO> BuscarClientes(int? id, string datosCliente, string domicilio, int? tipo_id, int? estado_id, int? promotor_id, int? reparto_id, bool soloIncompletos, string telefono, int[] diasVisitas);

        VIEW_Clientes_DTO BuscarCliente(int id);

        List<VIEW_Clientes_DTO> ObtenerSucursales(int cliente_id);

        /// <summary>
        /// It has the same signature as IRepository_AbonosClientes.ObtenerAbonosDeCliente.
        /// </summary>
        List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id);

        ObtenerSaldosDelCliente_DTO ObtenerSaldosDeCliente(int cliente_id);

        /// <summary>
        /// The caller supplies the IRepository_AbonosClientes instance along with the client id.
        /// </summary>
        DetalleDeClienteDto ObtenerDetalleDeCliente(int clienteId, IRepository_AbonosClientes repAbonos);

        /// <summary>
        /// Client ids are long here while the other client methods use int, so a List&lt;int&gt;
        /// must be converted to List&lt;long&gt; before the call.
        /// </summary>
        List<VIEW_Clientes_DTO> ObtenerClientesPorIds(List<long> idsClientes, CurrentSession_DTO currentSession);

        /// <summary>
        /// The result maps each client id to one bool.
        /// </summary>
        Dictionary<int, bool> ObtenerClientesConGeneracionDeResumenDeCuentaActivada(List<int> clientesIds);

        DatosClienteForPopover ObtenerDatosDeClienteParaPopover(int clienteId, CurrentSession_DTO currentSession);

        List<VIEW_PrecioDeClienteDTO> ObtenerPreciosDeCliente(int cliente_id);

        /// <summary>
        /// All four price and price-list writes take an IDbTransaction, so the caller can commit
        /// them together or roll them back together.
        /// </summary>
        void AgregarPrecioEspecial(PrecioDeClienteDto precio, CurrentSession_DTO currentSession, IDbTransaction transaction);

        void InactivarPrecio(long precio_id, CurrentSession_DTO currentSession, IDbTransaction transaction);

        void AsignarListaDePrecio(int cliente_id, int listaDePrecios_id, IDbTransaction transaction);

        void QuitarListaDePrecio(int cliente_id, IDbTransaction transaction);
    }
}
