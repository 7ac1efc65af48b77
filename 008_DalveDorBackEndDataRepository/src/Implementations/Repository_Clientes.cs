/*
 * Manages clients and the rows tied to them (address, contacts, billing data with its cycles and
 * days, visit days and special prices) through Dapper, opening a connection for each call and a
 * transaction wherever several tables must change together. A client row is never deleted:
 * eliminado = 1 hides it, and the client reads and updates here filter on eliminado = 0, so a
 * hidden client is reported as missing. Create_Cliente and CrearNuevoCliente both insert the
 * billing data before the client, so the client row can point at it. The Excel imports of clients
 * and of opening balances handle each row on its own and record its outcome instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities.Providers;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Clientes : IRepository_Clientes
    {
        /// <summary>
        /// Each column name doubles as a parameter name, so the DTO needs a property with each
        /// name. The ", " separator matters: inserts replace it with ", @" and updates split on it.
        /// </summary>
        private const string COLUMNAS_DOMICILIO = "provincia_ids, ciudad_id, barrio_id, calle_id, codigoPostal, torre, piso, depto, manzana, lote, " +
            "altitud, longitud, datoExtra1, datoExtra2, numeroPuerta, domicilioNoParametrizado";

        /// <summary>
        /// Same pattern as COLUMNAS_DOMICILIO, for contacts; the insert appends cliente_id
        /// separately.
        /// </summary>
        private const string COLUMNAS_CONTACTO = "tipoContacto_ids, nombrePersona, sectorEmpresa, telefono, email, observaciones, contactoPrincipal, " +
            "celular, sector_ids, caracteristicaCelular, porComprobantesFiscales, porCuentaCorriente";

        /// <summary>
        /// Same pattern, for billing data; every column listed is overwritten by
        /// ModificarDatosFacturacion.
        /// </summary>
        private const string COLUMNAS_FACTURACION = "condicionIva_ids, tipoFactura_ids, tipoAbono_ids, cobrador_id, razonSocial, domicioFiscal, compensa, " +
            "cuit, ingresosBrutos, facturacionAutomatica, conRemito, limiteFacturas, creditoPermitido, validaCredito, calificacionCrediticia_ids, " +
            "dniPersona, facturarAbonoEnInicioCiclo, validarOrdenesDeCompra, modificacionMasivaDePrecios, generarResumenDeCuenta, centroFacturacion_id, formaDeCobro_ids";

        /// <summary>
        /// Billing data, the client row and its visit days are written in one transaction, so a
        /// failure in any step leaves none of them. A condicionIvaId of 0 or less creates no
        /// billing data, and the client gets a null datosFacturacion_id.
        /// </summary>
        public ClienteDTO Create_Cliente(ClienteDTO cliente, int condicionIvaId, bool facturaActomatica)
        {
            ValidarCliente(cliente);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // A DTO whose fechaIngreso was never set still holds DateTime.MinValue, and it
                // gets the current time instead.
                if (cliente.fechaIngreso == DateTime.MinValue)
                    cliente.fechaIngreso = DateTime.Now;
                cliente.datosFacturacion_id = CrearDatosFacturacion(conexion, transaccion, cliente.nombreCliente, cliente.dniCliente, condicionIvaId, facturaActomatica);
                // A promotor, reparto or parent client of 0 is stored as NULL through NULLIF.
                cliente.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Clientes (nombreCliente, actividad_ids, tipoCliente_ids, fechaIngreso, estadoCliente_ids, promotor_id, reparto_id, datosFacturacion_id, " +
                    "dniCliente, fechaNacimiento, clientePadre, zona_ids) VALUES (@nombreCliente, @actividad_ids, @tipoCliente_ids, @fechaIngreso, @estadoCliente_ids, " +
                    "NULLIF(@promotor_id, 0), NULLIF(@reparto_id, 0), @datosFacturacion_id, @dniCliente, @fechaNacimiento, NULLIF(@clientePadre, 0), @zona_ids); SELECT last_insert_rowid();",
                    cliente, transaccion);
                // Visit days are saved after the client insert because their ordering query reads
                // this client's reparto_id from the Clientes row.
                GuardarDiasDeVisitas(conexion, transaccion, cliente.DiasDeVisitas, cliente.id);
                transaccion.Commit();
            }
            return cliente;
        }

        /// <summary>
        /// The neighbourhood is looked up before the transaction to get its province and city. When
        /// there is no address, or the lookup gives null, the client is created without one.
        /// Address, billing data, client row and an optional main contact are then written in one
        /// transaction, and the new id is returned.
        /// </summary>
        public int CrearNuevoCliente(NuevoClienteDto cliente, CurrentSession_DTO currentSession)
        {
            if (cliente == null || string.IsNullOrWhiteSpace(cliente.nombre))
                throw new Exception("El nombre del cliente es obligatorio");
            var general = new Repository_General();
            VIEW_BarriosDTO barrio = cliente.domicilio != null ? general.ObtenerViewBarrio(cliente.domicilio.barrioId) : null;
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                int? domicilio_id = null;
                if (barrio != null)
                {
                    var d = cliente.domicilio;
                    // Province and city are taken from the neighbourhood view, not from the
                    // request. A calleId of 0 is stored as NULL, and the door number is written as
                    // text.
                    domicilio_id = (int)conexion.ExecuteScalar<long>(
                        "INSERT INTO Domicilios (provincia_ids, ciudad_id, barrio_id, calle_id, codigoPostal, torre, piso, depto, manzana, lote, altitud, longitud, numeroPuerta, datoExtra1) " +
                        "VALUES (@provincia_ids, @ciudad_id, @barrioId, NULLIF(@calleId, 0), @cp, @torre, @piso, @depto, @manzana, @lote, @latitud, @longitud, @puerta, @observaciones); SELECT last_insert_rowid();",
                        new { barrio.provincia_ids, barrio.ciudad_id, d.barrioId, d.calleId, d.cp, d.torre, d.piso, d.depto, d.manzana, d.lote, d.latitud, d.longitud, puerta = d.puerta.ToString(), d.observaciones },
                        transaccion);
                }
                // Automatic billing for a company (type 2), as GuardarCliente sets it.
                var datosFacturacion_id = CrearDatosFacturacion(conexion, transaccion, cliente.nombre.Trim(), cliente.dniCuit, cliente.condicionIvaId, cliente.tipoDeClienteId == 2);
                // A new client always starts in the Activo state, with the current time as its
                // date of entry.
                var id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Clientes (nombreCliente, domicilio_id, actividad_ids, tipoCliente_ids, fechaIngreso, estadoCliente_ids, datosFacturacion_id, dniCliente) " +
                    "VALUES (@nombre, @domicilio_id, @actividadId, @tipoDeClienteId, @fecha, @estado, @datosFacturacion_id, @dniCuit); SELECT last_insert_rowid();",
                    new { nombre = cliente.nombre.Trim(), domicilio_id, cliente.actividadId, cliente.tipoDeClienteId, fecha = DateTime.Now, estado = (int)EstadosDeCliente.Activo, datosFacturacion_id, cliente.dniCuit },
                    transaccion);
                // The main contact is added only when a phone or an email is given, and it is
                // named after the client.
                if (!string.IsNullOrWhiteSpace(cliente.telefono) || !string.IsNullOrWhiteSpace(cliente.email))
                    conexion.Execute(
                        "INSERT INTO DatosDeContactosDeCliente (nombrePersona, telefono, email, cliente_id, contactoPrincipal) VALUES (@nombre, @telefono, @email, @id, 1)",
                        new { nombre = cliente.nombre.Trim(), cliente.telefono, cliente.email, id }, transaccion);
                transaccion.Commit();
                return id;
            }
        }

        /// <summary>
        /// A missing or hidden client throws before the visit days are touched, and disposing the
        /// transaction without Commit rolls it back. The address, billing data and parent client
        /// are not changed by this edit.
        /// </summary>
        public void Update_Cliente(ClienteDTO cliente)
        {
            ValidarCliente(cliente);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The state is not part of the edit: it changes through CambiarDeEstadoACliente (its own permission).
                if (conexion.Execute(
                    "UPDATE Clientes SET nombreCliente = @nombreCliente, actividad_ids = @actividad_ids, tipoCliente_ids = @tipoCliente_ids, " +
                    "promotor_id = NULLIF(@promotor_id, 0), reparto_id = NULLIF(@reparto_id, 0), dniCliente = @dniCliente, fechaNacimiento = @fechaNacimiento, zona_ids = @zona_ids " +
                    "WHERE id = @id AND eliminado = 0", cliente, transaccion) == 0)
                    throw new Exception("No existe el cliente " + cliente.id);
                GuardarDiasDeVisitas(conexion, transaccion, cliente.DiasDeVisitas, cliente.id);
                transaccion.Commit();
            }
        }

        public void MarcarDatosCompletos(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("UPDATE Clientes SET datosCompletos = 1 WHERE id = @cliente_id AND eliminado = 0", new { cliente_id }) == 0)
                    throw new Exception("No existe el cliente " + cliente_id);
            }
        }

        /// <summary>
        /// Runs the private GuardarDiasDeVisitas in a transaction of its own; a null list changes
        /// nothing.
        /// </summary>
        public void GuardarDiasDeVisitas(List<DiasDeVisitasXCliente_DTO> dias, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                GuardarDiasDeVisitas(conexion, transaccion, dias, cliente_id);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Throws for a missing or hidden client, then loads its visit days ordered by day id.
        /// </summary>
        public ClienteDTO Get_Cliente(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var cliente = conexion.QuerySingleOrDefault<ClienteDTO>("SELECT * FROM Clientes WHERE id = @cliente_id AND eliminado = 0", new { cliente_id });
                if (cliente == null)
                    throw new Exception("No existe el cliente " + cliente_id);
                cliente.DiasDeVisitas = conexion.Query<DiasDeVisitasXCliente_DTO>(
                    "SELECT * FROM DiasDeVisitasXCliente WHERE cliente_id = @cliente_id ORDER BY dia_ids", new { cliente_id }).ToList();
                return cliente;
            }
        }

        /// <summary>
        /// This is a soft delete, so a second call for the same client throws, because the row no
        /// longer matches eliminado = 0.
        /// </summary>
        public void EliminarCliente(int clienteId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("UPDATE Clientes SET eliminado = 1 WHERE id = @clienteId AND eliminado = 0", new { clienteId }) == 0)
                    throw new Exception("No existe el cliente " + clienteId);
            }
        }

        public void CambiarDeEstadoACliente(int clienteId, EstadosDeCliente nuevoEstado, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Enum.IsDefined rejects an integer cast to EstadosDeCliente that is not one of
                // its named values, before any SQL runs.
                if (!Enum.IsDefined(typeof(EstadosDeCliente), nuevoEstado))
                    throw new Exception("El estado " + (int)nuevoEstado + " no es un estado de cliente");
                if (conexion.Execute("UPDATE Clientes SET estadoCliente_ids = @nuevoEstado WHERE id = @clienteId AND eliminado = 0",
                    new { clienteId, nuevoEstado = (int)nuevoEstado }) == 0)
                    throw new Exception("No existe el cliente " + clienteId);
            }
        }

        /// <summary>
        /// Each client's opening balance, found by its id or else by its number in the external system (IdExterno), as a
        /// movement of its consumption account (a debit, or a credit when negative) dated on its invoice's date or today.
        /// </summary>
        public List<SaldoInicialCliente_DTO> ConfigurarSaldoInicialMasivo(List<SaldoInicialCliente_DTO> clientes, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession)
        {
            // Each item gets its own connection, transaction and try block, so a failing row is
            // marked with its message while the remaining rows still run.
            foreach (var item in clientes)
            {
                try
                {
                    using (var conexion = BaseDeDatos.AbrirConexion())
                    using (var transaccion = conexion.BeginTransaction())
                    {
                        // When there is no positive Cliente_id, the client is found by
                        // clienteIdSistemaExterno and the id found is written back into the item;
                        // no match throws. A positive id is checked against the visible clients
                        // instead.
                        if (item.Cliente_id <= 0)
                            item.Cliente_id = conexion.ExecuteScalar<int?>(
                                "SELECT id FROM Clientes WHERE clienteIdSistemaExterno = @IdExterno AND eliminado = 0", item, transaccion)
                                ?? throw new Exception("No existe el cliente con número externo " + item.IdExterno);
                        else if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @Cliente_id AND eliminado = 0", item, transaccion) == 0)
                            throw new Exception("No existe el cliente " + item.Cliente_id);

                        // The trimmed invoice number, when given, is added to the description in
                        // parentheses.
                        var descripcion = "Saldo inicial" + (string.IsNullOrWhiteSpace(item.NroDeFactura) ? "" : " (factura " + item.NroDeFactura.Trim() + ")");
                        // SaldoInicial is split by sign: 1500 gives a debit of 1500 and a credit
                        // of 0, and −200 gives a debit of 0 and a credit of 200. A zero balance
                        // still writes a movement, with 0 on both sides. The movement date falls
                        // back to today without a time.
                        Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, item.Cliente_id, descripcion, TiposMovimientosConsumos.AjusteDebito,
                            item.FechaFactura ?? DateTime.Now.Date, Math.Max(item.SaldoInicial, 0), Math.Max(-item.SaldoInicial, 0), null, null);
                        transaccion.Commit();
                    }
                    item.Exitoso = true;
                }
                catch (Exception ex)
                {
                    item.Exitoso = false;
                    item.Errores = ex.Message;
                }
            }
            return clientes;
        }

        /// <summary>
        /// The opening balances of an Excel file: on its first sheet, a row per client with the columns IdExterno,
        /// SaldoInicial and, optionally, NroDeFactura, FechaFactura, TotalFactura and SaldoFactura.
        /// </summary>
        public List<SaldoInicialCliente_DTO> EjecutarProcesoDeSaldoInicial(string filePath, IRepository_ProcesoDeFacturacion repProcesoFacturacion, CurrentSession_DTO currentSession)
        {
            // Each row is parsed and then passed alone to ConfigurarSaldoInicialMasivo, which
            // records success or its own error on the item. The catch here receives only parsing
            // errors, and in that case Exitoso is not set.
            var clientes = new List<SaldoInicialCliente_DTO>();
            foreach (DataRow fila in LeerPrimeraHoja(filePath).Rows)
            {
                var item = new SaldoInicialCliente_DTO();
                try
                {
                    item.IdExterno = Gdr.ToInt(fila, "IdExterno");
                    item.SaldoInicial = Gdr.ToDec(fila, "SaldoInicial");
                    // Optional columns are read only when the sheet has them; otherwise the field
                    // stays null.
                    item.NroDeFactura = fila.Table.Columns.Contains("NroDeFactura") ? Gdr.ToStrg(fila, "NroDeFactura") : null;
                    item.FechaFactura = fila.Table.Columns.Contains("FechaFactura") ? Gdr.ToDateN(fila, "FechaFactura") : null;
                    item.TotalFactura = fila.Table.Columns.Contains("TotalFactura") ? Gdr.ToDecN(fila, "TotalFactura") : null;
                    item.SaldoFactura = fila.Table.Columns.Contains("SaldoFactura") ? Gdr.ToDecN(fila, "SaldoFactura") : null;
                    ConfigurarSaldoInicialMasivo(new List<SaldoInicialCliente_DTO> { item }, repProcesoFacturacion, currentSession);
                }
                catch (Exception ex)
                {
                    item.Errores = ex.Message;
                }
                clientes.Add(item);
            }
            return clientes;
        }

        /// <summary>
        /// The clients of an Excel file: on its first sheet, a row per client with the columns NumeroExterno,
        /// NombreCliente, TipoCliente, DniCuit, CondicionIva, Domicilio, NumeroPuerta, Reparto, DiasDeVisita (day ids
        /// separated by commas), Telefono and Email. Each client's tables are written in turn; a client already
        /// migrated (same NumeroExterno) is not written again.
        /// </summary>
        public List<ResultadoDeMigracionDeCliente> EjecutarProcesoDeMigracion(string filePath)
        {
            // Rows are handled one at a time. Each result is added to the list before any step
            // runs, so a failing row still appears with its name and number.
            var resultados = new List<ResultadoDeMigracionDeCliente>();
            foreach (DataRow fila in LeerPrimeraHoja(filePath).Rows)
            {
                var r = new ResultadoDeMigracionDeCliente { NombreCliente = Gdr.ToStrg(fila, "NombreCliente", ""), NumeroExterno = Gdr.ToStrg(fila, "NumeroExterno", "") };
                resultados.Add(r);
                try
                {
                    var numeroExterno = Gdr.ToIntN(fila, "NumeroExterno");
                    using (var conexion = BaseDeDatos.AbrirConexion())
                    {
                        // A row whose NumeroExterno already belongs to a visible client is
                        // refused. When numeroExterno is null this check is skipped.
                        if (numeroExterno != null && conexion.ExecuteScalar<long>(
                                "SELECT COUNT(*) FROM Clientes WHERE clienteIdSistemaExterno = @numeroExterno AND eliminado = 0", new { numeroExterno }) > 0)
                            throw new Exception("Ya existe un cliente con el número externo " + numeroExterno);
                    }
                    // Create_Cliente commits the client and, for a positive CondicionIva, its
                    // billing data in its own transaction; a CondicionIva of 0 gives no billing
                    // data.
                    var cliente = Create_Cliente(new ClienteDTO
                    {
                        nombreCliente = r.NombreCliente, tipoCliente_ids = Gdr.ToInt(fila, "TipoCliente", 0), dniCliente = Gdr.ToStrg(fila, "DniCuit", ""),
                        reparto_id = Gdr.ToInt(fila, "Reparto", 0), estadoCliente_ids = (int)EstadosDeCliente.Activo
                    }, Gdr.ToInt(fila, "CondicionIva", 0), false);
                    // The external number is stored after creation so that later imports, both
                    // this one and the opening-balance import, can find the client by it.
                    using (var conexion = BaseDeDatos.AbrirConexion())
                        conexion.Execute("UPDATE Clientes SET clienteIdSistemaExterno = @numeroExterno WHERE id = @id", new { numeroExterno, cliente.id });
                    r.IdGenerado = cliente.id;
                    r.TablaClientes = true;
                    // TablaFacturacion is null, not false, when no billing data was created.
                    r.TablaFacturacion = cliente.datosFacturacion_id != null ? true : (bool?)null;
                }
                catch (Exception ex)
                {
                    r.TablaClientes = false;
                    r.MensajeError = ex.Message;
                    // When the client row could not be written, the remaining steps are skipped
                    // and their flags stay unset.
                    continue;
                }

                var domicilio = Gdr.ToStrg(fila, "Domicilio", "");
                // Each later step runs only when the row has data for it, and a failure in one
                // step is added to the message without stopping the others.
                r.TablaDomicilios = PasoDeMigracion(r, domicilio != "", () =>
                    AsignarDomicilio(new DomicilioDTO { domicilioNoParametrizado = domicilio, numeroPuerta = Gdr.ToStrg(fila, "NumeroPuerta", "") }, r.IdGenerado));
                var dias = Gdr.ToStrg(fila, "DiasDeVisita", "");
                // Visit days arrive as comma-separated ids: "1, 3,5" gives 1, 3 and 5. A
                // non-numeric piece makes Convert.ToInt32 throw, which fails only this step.
                r.TablaVisitas = PasoDeMigracion(r, dias != "", () =>
                    GuardarDiasDeVisitas(dias.Split(',').Select(d => new DiasDeVisitasXCliente_DTO { dia_ids = Convert.ToInt32(d.Trim()) }).ToList(), r.IdGenerado));
                var telefono = Gdr.ToStrg(fila, "Telefono", "");
                var email = Gdr.ToStrg(fila, "Email", "");
                r.TablaContactos = PasoDeMigracion(r, telefono != "" || email != "", () =>
                    AgregarContacto(new DatosDeContactosDeCliente_DTO { nombrePersona = r.NombreCliente, telefono = telefono, email = email, contactoPrincipal = true }, r.IdGenerado));
            }
            return resultados;
        }

        // null when the row has nothing for the step, else whether it was written (its error added to the result's)
        private static bool? PasoDeMigracion(ResultadoDeMigracionDeCliente resultado, bool hayDatos, Action paso)
        {
            if (!hayDatos)
                return null;
            try
            {
                paso();
                return true;
            }
            catch (Exception ex)
            {
                // The first error keeps its place and each later one follows after a space.
                resultado.MensajeError = (resultado.MensajeError == null ? "" : resultado.MensajeError + " ") + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Throws for a blank or missing path or a workbook with no sheets; only the first sheet is
        /// returned.
        /// </summary>
        private static DataTable LeerPrimeraHoja(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || !System.IO.File.Exists(filePath))
                throw new Exception("No se encuentra el archivo " + filePath);
            var hojas = new ExcelProvider(filePath).ReadExcelFile(filePath);
            if (hojas.Tables.Count == 0)
                throw new Exception("El archivo no tiene hojas");
            return hojas.Tables[0];
        }

        /// <summary>
        /// Always inserts a new Domicilios row and points the client at it, in one transaction; the
        /// client's earlier address row is not removed. A missing or hidden client throws, and the
        /// new address is rolled back with it.
        /// </summary>
        public DomicilioDTO AsignarDomicilio(DomicilioDTO domicilioDto, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The VALUES list is built from COLUMNAS_DOMICILIO: "provincia_ids, ciudad_id"
                // becomes "@provincia_ids, @ciudad_id", with the leading "@" covering the first
                // name.
                domicilioDto.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Domicilios (" + COLUMNAS_DOMICILIO + ") VALUES (@" + COLUMNAS_DOMICILIO.Replace(", ", ", @") + "); SELECT last_insert_rowid();",
                    domicilioDto, transaccion);
                if (conexion.Execute("UPDATE Clientes SET domicilio_id = @id WHERE id = @cliente_id AND eliminado = 0", new { domicilioDto.id, cliente_id }, transaccion) == 0)
                    throw new Exception("No existe el cliente " + cliente_id);
                transaccion.Commit();
            }
            return domicilioDto;
        }

        public void EditarDomicilio(DomicilioDTO domicilioDto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Builds "col = @col" for each column, for example "provincia_ids =
                // @provincia_ids, ciudad_id = @ciudad_id", so every address column is overwritten,
                // nulls included.
                var asignaciones = string.Join(", ", COLUMNAS_DOMICILIO.Split(new[] { ", " }, StringSplitOptions.None).Select(c => c + " = @" + c));
                if (conexion.Execute("UPDATE Domicilios SET " + asignaciones + " WHERE id = @id", domicilioDto) == 0)
                    throw new Exception("No existe el domicilio " + domicilioDto.id);
            }
        }

        public DomicilioDTO ObtenerDomicilio(int domicilio_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var domicilio = conexion.QuerySingleOrDefault<DomicilioDTO>("SELECT * FROM Domicilios WHERE id = @domicilio_id", new { domicilio_id });
                if (domicilio == null)
                    throw new Exception("No existe el domicilio " + domicilio_id);
                return domicilio;
            }
        }

        public DatosDeContactosDeCliente_DTO AgregarContacto(DatosDeContactosDeCliente_DTO item, int cliente_id)
        {
            ValidarContacto(item);
            // cliente_id is set on the item before the insert so that the appended @cliente_id
            // parameter binds to it.
            item.cliente_id = cliente_id;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Get_Cliente is called only so that it throws for a missing or hidden client; it
                // opens a connection of its own.
                Get_Cliente(cliente_id);
                item.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO DatosDeContactosDeCliente (" + COLUMNAS_CONTACTO + ", cliente_id) VALUES (@" + COLUMNAS_CONTACTO.Replace(", ", ", @") + ", @cliente_id); SELECT last_insert_rowid();",
                    item);
            }
            return item;
        }

        public List<VIEW_DatosDeContactosDeClientes_DTO> ObtenerDatosDeContactos(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The main contact comes first, then the rest by name.
                return conexion.Query<VIEW_DatosDeContactosDeClientes_DTO>(
                    "SELECT * FROM VIEW_DatosDeContactosDeClientes WHERE cliente_id = @cliente_id ORDER BY contactoPrincipal DESC, nombrePersona", new { cliente_id }).ToList();
            }
        }

        public DatosDeContactosDeCliente_DTO ObtenerDatoDeContacto(long contacto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var contacto = conexion.QuerySingleOrDefault<DatosDeContactosDeCliente_DTO>("SELECT * FROM DatosDeContactosDeCliente WHERE id = @contacto_id", new { contacto_id });
                if (contacto == null)
                    throw new Exception("No existe el contacto " + contacto_id);
                return contacto;
            }
        }

        public void ModificarContacto(DatosDeContactosDeCliente_DTO item)
        {
            ValidarContacto(item);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var asignaciones = string.Join(", ", COLUMNAS_CONTACTO.Split(new[] { ", " }, StringSplitOptions.None).Select(c => c + " = @" + c));
                if (conexion.Execute("UPDATE DatosDeContactosDeCliente SET " + asignaciones + " WHERE id = @id", item) == 0)
                    throw new Exception("No existe el contacto " + item.id);
            }
        }

        public void EliminarContacto(long contacto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("DELETE FROM DatosDeContactosDeCliente WHERE id = @contacto_id", new { contacto_id }) == 0)
                    throw new Exception("No existe el contacto " + contacto_id);
            }
        }

        /// <summary>
        /// Like AsignarDomicilio, this inserts a new billing-data row every time and repoints the
        /// client at it inside one transaction.
        /// </summary>
        public DatosFacturacion_DTO GuardarDatosFacturacion(DatosFacturacion_DTO item, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                item.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO DatosFacturacion (" + COLUMNAS_FACTURACION + ") VALUES (@" + COLUMNAS_FACTURACION.Replace(", ", ", @") + "); SELECT last_insert_rowid();",
                    item, transaccion);
                if (conexion.Execute("UPDATE Clientes SET datosFacturacion_id = @id WHERE id = @cliente_id AND eliminado = 0", new { item.id, cliente_id }, transaccion) == 0)
                    throw new Exception("No existe el cliente " + cliente_id);
                transaccion.Commit();
            }
            return item;
        }

        public void ModificarDatosFacturacion(DatosFacturacion_DTO item)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Every column in COLUMNAS_FACTURACION is overwritten, so a property left unset on
                // the DTO is written as it stands.
                var asignaciones = string.Join(", ", COLUMNAS_FACTURACION.Split(new[] { ", " }, StringSplitOptions.None).Select(c => c + " = @" + c));
                if (conexion.Execute("UPDATE DatosFacturacion SET " + asignaciones + " WHERE id = @id", item) == 0)
                    throw new Exception("No existen los datos de facturación " + item.id);
            }
        }

        public DatosFacturacion_DTO ObtenerDatosDeFacturacion(int datoFacturacion_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var datos = conexion.QuerySingleOrDefault<DatosFacturacion_DTO>("SELECT * FROM DatosFacturacion WHERE id = @datoFacturacion_id", new { datoFacturacion_id });
                if (datos == null)
                    throw new Exception("No existen los datos de facturación " + datoFacturacion_id);
                return datos;
            }
        }

        public List<CiclosDeFacturacionDTO> ObtenerCiclosDeFacturacion(int datoFacturacion_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The column is aliased to dactosFacturacion_id to match the DTO's property, and
                // eliminado is returned as a constant 0.
                return conexion.Query<CiclosDeFacturacionDTO>(
                    "SELECT id, datosFacturacion_id AS dactosFacturacion_id, diaInicio, diaFin, imputarAbonos, facturarAbonoEnInicio, facturarAbonoEnFin, 0 AS eliminado " +
                    "FROM CiclosDeFacturacion WHERE datosFacturacion_id = @datoFacturacion_id ORDER BY diaInicio", new { datoFacturacion_id }).ToList();
            }
        }

        /// <summary>
        /// Replaces all cycles in one transaction: after confirming the billing data exists, it
        /// deletes the existing cycles and inserts the given ones, so an empty list leaves none.
        /// Each cycle's own billing id is ignored in favour of the parameter.
        /// </summary>
        public void GuardarCiclosFacturacion(List<CiclosDeFacturacionDTO> ciclosFacturacion, int datosFacturacion_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM DatosFacturacion WHERE id = @datosFacturacion_id", new { datosFacturacion_id }, transaccion) == 0)
                    throw new Exception("No existen los datos de facturación " + datosFacturacion_id);
                conexion.Execute("DELETE FROM CiclosDeFacturacion WHERE datosFacturacion_id = @datosFacturacion_id", new { datosFacturacion_id }, transaccion);
                foreach (var ciclo in ciclosFacturacion)
                    conexion.Execute(
                        "INSERT INTO CiclosDeFacturacion (datosFacturacion_id, diaInicio, diaFin, imputarAbonos, facturarAbonoEnInicio, facturarAbonoEnFin) " +
                        "VALUES (@datosFacturacion_id, @diaInicio, @diaFin, @imputarAbonos, @facturarAbonoEnInicio, @facturarAbonoEnFin)",
                        new { datosFacturacion_id, ciclo.diaInicio, ciclo.diaFin, ciclo.imputarAbonos, ciclo.facturarAbonoEnInicio, ciclo.facturarAbonoEnFin }, transaccion);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Replaces all billing days of the client in one transaction; a null list is treated as
        /// empty and clears them.
        /// </summary>
        public void GuardarDiasFacturacion(List<DiasFacturacionCliente_DTO> diasFacturacion, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                conexion.Execute("DELETE FROM DiasFacturacionCliente WHERE cliente_id = @cliente_id", new { cliente_id }, transaccion);
                foreach (var dia in diasFacturacion ?? new List<DiasFacturacionCliente_DTO>())
                    conexion.Execute(
                        "INSERT INTO DiasFacturacionCliente (cliente_id, dia, imputarAbonos, facturarAbonos, fechaUltimoProceso, esDiaInicio) " +
                        "VALUES (@cliente_id, @dia, @imputarAbonos, @facturarAbonos, @fechaUltimoProceso, @esDiaInicio)",
                        new { cliente_id, dia.dia, dia.imputarAbonos, dia.facturarAbonos, dia.fechaUltimoProceso, dia.esDiaInicio }, transaccion);
                transaccion.Commit();
            }
        }

        public List<DiasFacturacionCliente_DTO> ObtenerDiasDeFacturacionCliente(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<DiasFacturacionCliente_DTO>(
                    "SELECT * FROM DiasFacturacionCliente WHERE cliente_id = @cliente_id ORDER BY dia", new { cliente_id }).ToList();
            }
        }

        /// <summary>
        /// Days match by day of the month only: a fecha on the 15th returns every row with dia =
        /// 15, whatever the month. Clients with no billing data still come through the LEFT JOIN,
        /// with facturacionAutomatica 0.
        /// </summary>
        public List<VIEW_DiasFacturacionClientes_DTO> BuscarDiasDeFacturacionClientes(DateTime fecha)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_DiasFacturacionClientes_DTO>(
                    "SELECT d.id, d.cliente_id, d.dia, d.imputarAbonos, d.facturarAbonos, d.fechaUltimoProceso, d.esDiaInicio, c.nombreCliente, " +
                    "c.estadoCliente_ids, c.datosCompletos, IFNULL(f.facturacionAutomatica, 0) AS facturacionAutomatica, c.datosFacturacion_id " +
                    "FROM DiasFacturacionCliente d JOIN Clientes c ON c.id = d.cliente_id LEFT JOIN DatosFacturacion f ON f.id = c.datosFacturacion_id " +
                    "WHERE d.dia = @dia ORDER BY d.cliente_id, d.id", new { dia = fecha.Day }).ToList();
            }
        }

        /// <summary>
        /// Every filter is optional, because a null parameter makes its clause true. Text filters
        /// become "%text%" through Patron, so "ana" matches any name, DNI, company name or CUIT
        /// containing it. The trimmed text is also compared with the client id as a string, so "42"
        /// finds client 42. The visit-day filter matches clients having any of the given days.
        /// </summary>
        public List<VIEW_Clientes_DTO> BuscarClientes(int? id, string datosCliente, string domicilio, int? tipo_id, int? estado_id, int? promotor_id, int? reparto_id, bool soloIncompletos, string telefono, int[] diasVisitas)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // cantidadDias carries the array's length so the SQL can skip the day filter for
                // an empty or null array; Dapper expands IN @dias into one parameter per day.
                var dias = diasVisitas ?? new int[0];
                return conexion.Query<VIEW_Clientes_DTO>(
                    "SELECT * FROM VIEW_Clientes c WHERE eliminado = 0 AND (@id IS NULL OR cliente_id = @id) " +
                    "AND (@datosCliente IS NULL OR nombreCliente LIKE @datosCliente OR dniCliente LIKE @datosCliente OR razonSocial LIKE @datosCliente OR cuit LIKE @datosCliente OR CAST(cliente_id AS TEXT) = @texto) " +
                    "AND (@domicilio IS NULL OR domicilioCompleto LIKE @domicilio) " +
                    "AND (@tipo_id IS NULL OR tipoCliente_ids = @tipo_id) AND (@estado_id IS NULL OR estadoCliente_ids = @estado_id) " +
                    "AND (@promotor_id IS NULL OR promotor_id = @promotor_id) AND (@reparto_id IS NULL OR reparto_id = @reparto_id) " +
                    "AND (@soloIncompletos = 0 OR datosCompletos = 0) " +
                    "AND (@telefono IS NULL OR EXISTS (SELECT 1 FROM DatosDeContactosDeCliente dc WHERE dc.cliente_id = c.cliente_id AND (dc.telefono LIKE @telefono OR dc.celular LIKE @telefono))) " +
                    "AND (@cantidadDias = 0 OR EXISTS (SELECT 1 FROM DiasDeVisitasXCliente v WHERE v.cliente_id = c.cliente_id AND v.dia_ids IN @dias)) " +
                    "ORDER BY nombreCliente",
                    new
                    {
                        id, datosCliente = Patron(datosCliente), texto = string.IsNullOrWhiteSpace(datosCliente) ? null : datosCliente.Trim(), domicilio = Patron(domicilio),
                        tipo_id, estado_id, promotor_id, reparto_id, soloIncompletos, telefono = Patron(telefono), cantidadDias = dias.Length, dias
                    }).ToList();
            }
        }

        public VIEW_Clientes_DTO BuscarCliente(int id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var cliente = conexion.QuerySingleOrDefault<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @id AND eliminado = 0", new { id });
                if (cliente == null)
                    throw new Exception("No existe el cliente " + id);
                return cliente;
            }
        }

        public List<VIEW_Clientes_DTO> ObtenerSucursales(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Clientes_DTO>(
                    "SELECT * FROM VIEW_Clientes WHERE clientePadre = @cliente_id AND eliminado = 0 ORDER BY nombreCliente", new { cliente_id }).ToList();
            }
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id)
        {
            return new Repository_AbonosClientes().ObtenerAbonosDeCliente(cliente_id);
        }

        public ObtenerSaldosDelCliente_DTO ObtenerSaldosDeCliente(int cliente_id)
        {
            // Each balance is the sum of the movements of its account (what the client owes): consumption and invoices
            var cliente = BuscarCliente(cliente_id);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // SUM over no rows yields NULL, which becomes 0. For example, a debit of 500 and a
                // credit of 200 give a balance of 300 owed.
                var saldo = conexion.ExecuteScalar<decimal?>(
                    "SELECT SUM(IFNULL(debitoCuenta, 0) - IFNULL(creditoCuenta, 0)) FROM MovimientosCuentasConsumos WHERE cliente_id = @cliente_id", new { cliente_id }) ?? 0;
                var saldoFacturacion = conexion.ExecuteScalar<decimal?>(
                    "SELECT SUM(IFNULL(debitoCuenta, 0) - IFNULL(creditoCuenta, 0)) FROM MovimientosCuentasFacturacion WHERE cliente_id = @cliente_id", new { cliente_id }) ?? 0;
                return new ObtenerSaldosDelCliente_DTO { cliente_id = cliente.cliente_id, nombreCliente = cliente.nombreCliente, saldoCuentaConsumo = saldo,
                                                         saldoCuentaFacturacion = saldoFacturacion };
            }
        }

        /// <summary>
        /// BuscarCliente throws first for a missing client. Loan items (comodatos) are listed as
        /// "cantidad nombre" strings, active ones only, and available units as "disponibles nombre"
        /// as of today.
        /// </summary>
        public DetalleDeClienteDto ObtenerDetalleDeCliente(int clienteId, IRepository_AbonosClientes repAbonos)
        {
            var cliente = BuscarCliente(clienteId);
            var saldos = ObtenerSaldosDeCliente(clienteId);
            List<string> comodatos;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                comodatos = conexion.Query<string>(
                    "SELECT cantidad || ' ' || nombreArticulo FROM VIEW_ComodatosXCliente WHERE cliente_id = @clienteId AND activo = 1 ORDER BY id",
                    new { clienteId }).ToList();
            }
            return new DetalleDeClienteDto
            {
                id = cliente.cliente_id, nombreCliente = cliente.nombreCliente, reparto = cliente.nombreReparto,
                domiclioCompleto = cliente.domicilioCompleto, tieneAbonos = repAbonos.ObtenerAbonosDeCliente(clienteId).Any(),
                disponibles = repAbonos.ObtenerDisponiblesAcumuladosPorArticulos(clienteId, DateTime.Today).Select(x => x.disponibles + " " + x.nombreArticulo).ToList(),
                comodatos = comodatos,
                saldoFacturacion = saldos.saldoCuentaFacturacion, saldoConsumos = saldos.saldoCuentaConsumo
            };
        }

        public List<VIEW_Clientes_DTO> ObtenerClientesPorIds(List<long> idsClientes, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A null id list is treated as empty, which Dapper expands to an IN list that
                // matches no rows.
                return conexion.Query<VIEW_Clientes_DTO>(
                    "SELECT * FROM VIEW_Clientes WHERE cliente_id IN @idsClientes AND eliminado = 0 ORDER BY nombreCliente",
                    new { idsClientes = idsClientes ?? new List<long>() }).ToList();
            }
        }

        /// <summary>
        /// For each client asked, whether its billing data generates account statements (generarResumenDeCuenta).
        /// </summary>
        public Dictionary<int, bool> ObtenerClientesConGeneracionDeResumenDeCuentaActivada(List<int> clientesIds)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var activados = conexion.Query<int>("SELECT c.id FROM Clientes c JOIN DatosFacturacion df ON df.id = c.datosFacturacion_id WHERE df.generarResumenDeCuenta = 1 AND c.id IN @clientesIds",
                    new { clientesIds = clientesIds ?? new List<int>() }).ToList();
                // Every distinct id asked for gets an entry, which is false when the client has no
                // billing data or does not generate account statements; a null list gives an empty
                // dictionary.
                return (clientesIds ?? new List<int>()).Distinct().ToDictionary(id => id, id => activados.Contains(id));
            }
        }

        public DatosClienteForPopover ObtenerDatosDeClienteParaPopover(int clienteId, CurrentSession_DTO currentSession)
        {
            // Called only so that it throws for a missing or hidden client.
            BuscarCliente(clienteId);
            return new DatosClienteForPopover
            {
                contactos = ObtenerDatosDeContactos(clienteId).Select(x => new ContactoDeCliente
                {
                    nombrePersona = x.nombrePersona, tipo = x.tipoContacto, telefonoFijo = x.telefono,
                    telefonoCelular = x.celular, email = x.email, sector = x.sectorContacto
                }).ToList()
            };
        }

        public List<VIEW_PrecioDeClienteDTO> ObtenerPreciosDeCliente(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_PrecioDeClienteDTO>("SELECT * FROM VIEW_PrecioDeCliente WHERE cliente_id = @cliente_id ORDER BY activo DESC, id DESC",
                    new { cliente_id }).ToList();
            }
        }

        /// <summary>
        /// The user stored with the price is 0 when there is no session or no user.
        /// </summary>
        public void AgregarPrecioEspecial(PrecioDeClienteDto precio, CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            // Requires an article and a positive price. Inactivating the old price and inserting
            // the new one go in one Execute call, so they share the caller's transaction when one
            // is given.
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
            // Only an active price can be inactivated; an id that is already inactive, or missing,
            // throws.
            if (EjecutarPrecios("UPDATE PreciosDeClientes SET activo = 0, fechaInactivo = @fecha WHERE id = @precio_id AND activo = 1",
                new { precio_id, fecha = DateTime.Now }, transaction) == 0)
                throw new Exception("No existe el precio activo " + precio_id);
        }

        public void AsignarListaDePrecio(int cliente_id, int listaDePrecios_id, IDbTransaction transaction)
        {
            // The EXISTS makes the update match no row unless the list exists and is active, so a
            // single error covers both a missing client and an unusable list.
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
            // With a transaction, its connection is used and stays open for the caller to commit;
            // otherwise a fresh connection runs the statement on its own.
            if (transaction != null)
                return transaction.Connection.Execute(sql, parametros, transaction);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Execute(sql, parametros);
            }
        }

        /// <summary>
        /// A new client's billing data, when an IVA condition is given: invoice A for a registered taxpayer (1),
        /// otherwise B, with the defaults the billing screen offers.
        /// </summary>
        private static int? CrearDatosFacturacion(IDbConnection conexion, IDbTransaction transaccion, string razonSocial, string dni, int condicionIva_ids, bool facturacionAutomatica)
        {
            // A condition of zero or less means no billing data, and the client gets a null id.
            if (condicionIva_ids <= 0)
                return null;
            // The defaults written are limiteFacturas 3, creditoPermitido 100, and validaCredito
            // and modificacionMasivaDePrecios set to 1; condition 1 gives tipoFactura_ids 1 and
            // any other positive value gives 2.
            return (int)conexion.ExecuteScalar<long>(
                "INSERT INTO DatosFacturacion (condicionIva_ids, tipoFactura_ids, razonSocial, dniPersona, facturacionAutomatica, limiteFacturas, creditoPermitido, validaCredito, modificacionMasivaDePrecios) " +
                "VALUES (@condicionIva_ids, @tipoFactura_ids, @razonSocial, @dni, @facturacionAutomatica, 3, 100, 1, 1); SELECT last_insert_rowid();",
                new { condicionIva_ids, tipoFactura_ids = condicionIva_ids == 1 ? 1 : 2, razonSocial, dni, facturacionAutomatica }, transaccion);
        }

        /// <summary>
        /// Keeps the visit days given: the others are removed, a new one goes last in its day's visit order of the route.
        /// </summary>
        private static void GuardarDiasDeVisitas(IDbConnection conexion, IDbTransaction transaccion, List<DiasDeVisitasXCliente_DTO> dias, int cliente_id)
        {
            // A null list leaves the days untouched, while an empty list deletes them all, since
            // NOT IN an empty set is true for every row.
            if (dias == null)
                return;
            var ids = dias.Select(x => x.dia_ids).ToList();
            conexion.Execute("DELETE FROM DiasDeVisitasXCliente WHERE cliente_id = @cliente_id AND dia_ids NOT IN @ids", new { cliente_id, ids }, transaccion);
            // A day that conflicts with an existing row is skipped by INSERT OR IGNORE, which
            // keeps its current order. A new day's orden is one past the highest orden for that
            // day among clients of the same reparto (highest 7 gives 8), or 1 when there is none.
            // IS groups clients with no reparto together.
            foreach (var dia_ids in ids)
                conexion.Execute(
                    "INSERT OR IGNORE INTO DiasDeVisitasXCliente (cliente_id, dia_ids, orden) SELECT @cliente_id, @dia_ids, IFNULL(MAX(v.orden), 0) + 1 " +
                    "FROM DiasDeVisitasXCliente v JOIN Clientes c ON c.id = v.cliente_id WHERE v.dia_ids = @dia_ids " +
                    "AND c.reparto_id IS (SELECT reparto_id FROM Clientes WHERE id = @cliente_id)",
                    new { cliente_id, dia_ids }, transaccion);
        }

        /// <summary>
        /// Trims in place, so the trimmed name is the one that gets written.
        /// </summary>
        private static void ValidarCliente(ClienteDTO cliente)
        {
            if (cliente == null || string.IsNullOrWhiteSpace(cliente.nombreCliente))
                throw new Exception("El nombre del cliente es obligatorio");
            cliente.nombreCliente = cliente.nombreCliente.Trim();
        }

        private static void ValidarContacto(DatosDeContactosDeCliente_DTO contacto)
        {
            if (contacto == null || string.IsNullOrWhiteSpace(contacto.nombrePersona))
                throw new Exception("El nombre del contacto es obligatorio");
        }

        /// <summary>
        /// "  ana " becomes "%ana%", while a blank or null text becomes null, which turns the SQL
        /// filter off.
        /// </summary>
        private static string Patron(string texto)
        {
            return string.IsNullOrWhiteSpace(texto) ? null : "%" + texto.Trim() + "%";
        }
    }
}
