/*
 * Declares client maintenance: the client record, delivery addresses, contacts, billing data with
 * its cycles and billing days, and visit days. It also covers searches, balances and bulk
 * processes. Methods identify the caller in different ways: some take a token string, others a
 * CurrentSession_DTO, and a few take neither. Billing cycles hang off a billing-data id, while
 * billing days and visit days hang off the client id.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_Cliente
    {
        //-------------------------------------------
        //    Clientes
        //-------------------------------------------
        int GuardarNuevoCliente(ClienteDTO cliente, int condicionIvaId, bool facturaActomatica, string token);
        ClienteDTO ObtenerCliente(int cliente_id, string token);
        void ModificarCliente(ClienteDTO cliente, string token);
        /// <summary>
        /// Takes only the client id, with no token or session.
        /// </summary>
        void MarcarDatosCompletos(int cliente_id);
        /// <summary>
        /// Receives the whole set of visit days for one client in a single call, keyed by the
        /// separate cliente_id.
        /// </summary>
        void GuardarDiasDeVisitas(List<DiasDeVisitasXCliente_DTO> dias, int cliente_id,
                                  CurrentSession_DTO currentSession);

        //-------------------------------------------
        //    Clientes > Lugares de Entrega
        //-------------------------------------------
        DomicilioDTO AsignarDomicilio(DomicilioDTO domicilioDto, int cliente_id, string token);
        /// <summary>
        /// Editing identifies the address through the DTO alone, while assignment needs the client
        /// id as a separate argument.
        /// </summary>
        void EditarDomicilio(DomicilioDTO domicioDto, string token);
        DomicilioDTO ObtenerDomicilio(int domicilio_id, string token);

        //-------------------------------------------
        //    Clientes > Contactos
        //-------------------------------------------
        DatosDeContactosDeCliente_DTO AgregarContacto(DatosDeContactosDeCliente_DTO item, int cliente_id, string token);
        List<VIEW_DatosDeContactosDeClientes_DTO> ObtenerDatosDeContactos(int cliente_id, string token);
        /// <summary>
        /// Contact ids are 64-bit, unlike client and address ids, which are int.
        /// </summary>
        DatosDeContactosDeCliente_DTO ObtenerDatoDeContacto(Int64 contacto_id, string token);
        void ModificarContacto(DatosDeContactosDeCliente_DTO item, string token);
        void EliminarContacto(Int64 contacto_id, string token);

        //-------------------------------------------
        //    Clientes > Datos de Facturacion
        //-------------------------------------------
        DatosFacturacion_DTO GuardarDatosFacturacion(DatosFacturacion_DTO item, int cliente_id, string token);
        void ModificarDatosFacturacion(DatosFacturacion_DTO item, string token);
        DatosFacturacion_DTO ObtenerDatosDeFacturacion(int datoFacturacion_id, string token);
        List<CiclosDeFacturacionDTO> ObtenerCiclosDeFacturacion(int datoFacturacion_id, string token);
        /// <summary>
        /// Cycles are saved against a billing-data id rather than the client id, matching
        /// ObtenerCiclosDeFacturacion.
        /// </summary>
        void GuardarCiclosFacturacion(List<CiclosDeFacturacionDTO> ciclosFacturacion, int datosFacturacion_id,
                                      string token);
        void GuardarDiasFacturacion(List<DiasFacturacionCliente_DTO> diasFacturacion, int cliente_id,
                                    CurrentSession_DTO currentSession);
        List<DiasFacturacionCliente_DTO> ObtenerDiasDeFacturacionCliente(int cliente_id,
                                                                         CurrentSession_DTO currentSession);
        /// <summary>
        /// Searches billing days across all clients for one date, rather than for one client.
        /// </summary>
        List<VIEW_DiasFacturacionClientes_DTO> BuscarDiasDeFacturacionClientes(DateTime fecha,
                                                                               CurrentSession_DTO currentSession);


        //-------------------------------------------
        //    Busquedas
        //-------------------------------------------
        List<VIEW_Clientes_DTO> BuscarClientes(int? id, string datosCliente, string domicilio, int? tipo_id, 
                                               int? estado_id, int? promotor_id, int? reparto_id, 
                                               bool soloIncompletos, string telefono, int[] diasVisitas = null);
        /// <summary>
        /// Single-client counterpart of BuscarClientes, returning the same view DTO.
        /// </summary>
        VIEW_Clientes_DTO BuscarCliente(int id);
        List<VIEW_Clientes_DTO> ObtenerSucursales(int cliente_id);

        /// <summary>
        /// This takes a token, whereas the abonos service's list of the same DTO type takes a
        /// CurrentSession_DTO.
        /// </summary>
        List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id, string token);
        ObtenerSaldosDelCliente_DTO ObtenerSaldosDeCliente(int cliente_id, CurrentSession_DTO session);


        //-------------------------------------------
        //    Procesos
        //-------------------------------------------
        void EliminarCliente(int clienteId);
        /// <summary>
        /// Takes a list of initial-balance entries and returns a list of the same DTO type.
        /// </summary>
        List<SaldoInicialCliente_DTO> ConfigurarSaldoInicialMasivo(List<SaldoInicialCliente_DTO> clientes, 
                                                                   CurrentSession_DTO currentSession);
        /// <summary>
        /// Reads its entries from a file path instead of a list, and returns the same DTO type as
        /// ConfigurarSaldoInicialMasivo.
        /// </summary>
        List<SaldoInicialCliente_DTO> EjecutarProcesoDeSaldoInicial(string filePath, CurrentSession_DTO currentSession);
        /// <summary>
        /// Also file-driven, but takes no session and returns ResultadoDeMigracionDeCliente
        /// entries.
        /// </summary>
        List<ResultadoDeMigracionDeCliente> EjecutarProcesoDeMigracion(string filePath);

    }
}
