using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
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
            return new Repository_AbonosClientes().ObtenerAbonosDeCliente(cliente_id);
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
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_PrecioDeClienteDTO>("SELECT * FROM VIEW_PrecioDeCliente WHERE cliente_id = @cliente_id ORDER BY activo DESC, id DESC",
                    new { cliente_id }).ToList();
            }
        }

        public void AgregarPrecioEspecial(PrecioDeClienteDto precio, CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            if (precio == null || precio.articulo_id == 0 || precio.precio <= 0)
                throw new Exception("Debe indicar el artículo y un precio mayor a cero");
            // The article's earlier special price of the client gives way to the new one
            EjecutarPrecios(
                "UPDATE PreciosDeClientes SET activo = 0, fechaInactivo = @fecha WHERE cliente_id = @cliente_id AND articulo_id = @articulo_id AND activo = 1; " +
                "INSERT INTO PreciosDeClientes (cliente_id, articulo_id, precio, activo, fechaAlta, usuarioAlta_id, esAjusteMasivoDePrecios) " +
                "VALUES (@cliente_id, @articulo_id, @precio, 1, @fecha, @usuario_id, @esAjusteMasivoDePrecios)",
                new { precio.cliente_id, precio.articulo_id, precio.precio, precio.esAjusteMasivoDePrecios, fecha = DateTime.Now,
                      usuario_id = currentSession != null && currentSession.User != null ? currentSession.User.usuario_id : 0 }, transaction);
        }

        public void InactivarPrecio(long precio_id, CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            if (EjecutarPrecios("UPDATE PreciosDeClientes SET activo = 0, fechaInactivo = @fecha WHERE id = @precio_id AND activo = 1",
                new { precio_id, fecha = DateTime.Now }, transaction) == 0)
                throw new Exception("No existe el precio activo " + precio_id);
        }

        public void AsignarListaDePrecio(int cliente_id, int listaDePrecios_id, IDbTransaction transaction)
        {
            if (EjecutarPrecios("UPDATE Clientes SET listaDePrecios_id = @listaDePrecios_id WHERE id = @cliente_id " +
                "AND EXISTS (SELECT 1 FROM ListasDePrecios WHERE id = @listaDePrecios_id AND activo = 1)", new { cliente_id, listaDePrecios_id }, transaction) == 0)
                throw new Exception("No existe el cliente o la lista de precios");
        }

        public void QuitarListaDePrecio(int cliente_id, IDbTransaction transaction)
        {
            if (EjecutarPrecios("UPDATE Clientes SET listaDePrecios_id = NULL WHERE id = @cliente_id", new { cliente_id }, transaction) == 0)
                throw new Exception("No existe el cliente " + cliente_id);
        }

        // Runs on the caller's transaction when there is one
        private static int EjecutarPrecios(string sql, object parametros, IDbTransaction transaction)
        {
            if (transaction != null)
                return transaction.Connection.Execute(sql, parametros, transaction);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Execute(sql, parametros);
            }
        }
    }
}
