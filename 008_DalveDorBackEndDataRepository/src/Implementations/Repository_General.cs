/*
 * Reads and maintains lookup data in an SQLite database: satellite-table values, Barrios, Calles,
 * Ciudades, Billetes and TiposDeIva, plus a global search over articles and clients. Each public
 * method opens its own connection and disposes it before returning. Creates and updates follow one
 * order: a static Validar* check of the DTO's fields, then a Validar*Repetido count query against
 * the database, then the INSERT or UPDATE. Only the satellite-value writes wrap those steps in a
 * transaction. Single-row lookups, and updates or deletes that touch no row, throw an Exception
 * with a Spanish message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_General : IRepository_General
    {
        /// <summary>
        /// Shared column list for single-value reads; the list query in GetValuesFromTableSatelite
        /// uses SELECT * instead.
        /// </summary>
        private const string SELECT_VALOR = "SELECT id, tablaSatelites_id, valor_ids, valorTexto, codigoExterno, codigo, descripcion FROM ValoresTablasSatelites";

        public List<TablasSatelite_DTO> Get_List_TablasSatelites()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<TablasSatelite_DTO>("SELECT id, nombreTabla FROM TablasSatelites ORDER BY nombreTabla").ToList();
            }
        }

        public List<ValoresTablasSateliteDTO> GetValuesFromTableSatelite(List<int> tablas_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Dapper expands the list parameter into IN (...) with one parameter per id.
                // Results are grouped by table, then sorted by text.
                return conexion.Query<ValoresTablasSateliteDTO>(
                    "SELECT * FROM ValoresTablasSatelites WHERE tablaSatelites_id IN @tablas_ids ORDER BY tablaSatelites_id, valorTexto",
                    new { tablas_ids }).ToList();
            }
        }

        public List<ValoresTablasSateliteDTO> Get_ValoresTablaSatelite(string valorTexto, int? tablas_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each filter is skipped when its parameter is null: a null table id searches
                // every table, and blank text becomes null so it matches all rows. Otherwise the
                // trimmed text is matched anywhere in valorTexto, e.g. " cas " becomes "cas" and
                // finds "Casado".
                return conexion.Query<ValoresTablasSateliteDTO>(
                    SELECT_VALOR + " WHERE (@tablas_ids IS NULL OR tablaSatelites_id = @tablas_ids) " +
                    "AND (@valorTexto IS NULL OR valorTexto LIKE '%' || @valorTexto || '%') ORDER BY tablaSatelites_id, valorTexto",
                    new { tablas_ids, valorTexto = string.IsNullOrWhiteSpace(valorTexto) ? null : valorTexto.Trim() }).ToList();
            }
        }

        public ValoresTablasSateliteDTO Get_ValorTablaSatelite(int item_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // QuerySingleOrDefault gives null when no row has the id, which turns into the
                // exception below.
                var valor = conexion.QuerySingleOrDefault<ValoresTablasSateliteDTO>(SELECT_VALOR + " WHERE id = @item_id", new { item_id });
                if (valor == null)
                    throw new Exception("No existe el valor " + item_id);
                return valor;
            }
        }

        public ValoresTablasSateliteDTO Create_ValorTablaSatelite(ValoresTablasSateliteDTO item)
        {
            // Field checks run before any connection is opened, so an invalid DTO never reaches
            // the database.
            ValidarValor(item);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // A zero or negative valor_ids asks for the next number within that table: with 1,
                // 2 and 7 present the new value gets 8, and a table with no values gives
                // IFNULL(NULL, 0) + 1 = 1.
                if (item.valor_ids <= 0)
                    item.valor_ids = (int)conexion.ExecuteScalar<long>(
                        "SELECT IFNULL(MAX(valor_ids), 0) + 1 FROM ValoresTablasSatelites WHERE tablaSatelites_id = @tablaSatelites_id", item, transaccion);
                // Runs after numbering so a generated valor_ids is checked too. An exception here
                // leaves the transaction uncommitted, and disposing it rolls back.
                ValidarValorRepetido(conexion, transaccion, item);

                item.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto, codigoExterno, codigo, descripcion) " +
                    "VALUES (@tablaSatelites_id, @valor_ids, @valorTexto, @codigoExterno, @codigo, @descripcion); SELECT last_insert_rowid();",
                    item, transaccion);
                // Without this commit the insert is rolled back when the transaction is disposed.
                transaccion.Commit();
            }
            return item;
        }

        public void Update_ValorTablaSatelite(ValoresTablasSateliteDTO item)
        {
            ValidarValor(item);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The id <> @id condition excludes the row being edited, so saving a value with
                // its own unchanged valor_ids passes.
                ValidarValorRepetido(conexion, transaccion, item);
                if (conexion.Execute(
                    "UPDATE ValoresTablasSatelites SET tablaSatelites_id = @tablaSatelites_id, valor_ids = @valor_ids, valorTexto = @valorTexto, " +
                    "codigoExterno = @codigoExterno, codigo = @codigo, descripcion = @descripcion WHERE id = @id", item, transaccion) == 0)
                    throw new Exception("No existe el valor " + item.id);
                transaccion.Commit();
            }
        }

        public void Remove_ValorTablaSatelite(int item_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Execute returns the number of affected rows; zero means no row had that id.
                if (conexion.Execute("DELETE FROM ValoresTablasSatelites WHERE id = @item_id", new { item_id }) == 0)
                    throw new Exception("No existe el valor " + item_id);
            }
        }

        public VIEW_BarriosDTO ObtenerViewBarrio(int barrio_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // An id of 0 means nothing was chosen, so the message asks for a selection instead
                // of naming a missing barrio.
                var barrio = conexion.QuerySingleOrDefault<VIEW_BarriosDTO>("SELECT * FROM VIEW_Barrios WHERE id = @barrio_id", new { barrio_id });
                if (barrio == null)
                    throw new Exception(barrio_id == 0 ? "Debe seleccionar un barrio" : "No existe el barrio " + barrio_id);
                return barrio;
            }
        }

        public List<VIEW_BarriosDTO> ObtenerBarrios()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_BarriosDTO>("SELECT * FROM VIEW_Barrios ORDER BY barrioCiudadProvincia").ToList();
            }
        }

        public List<VIEW_BarriosBuscar_DTO> BuscarBarrios(string barrio, int? ciudad_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Same null-means-no-filter pattern as the value search: a null city and a blank
                // name each drop their condition.
                return conexion.Query<VIEW_BarriosBuscar_DTO>(
                    "SELECT * FROM VIEW_BarriosBuscar WHERE (@ciudad_id IS NULL OR ciudad_id = @ciudad_id) " +
                    "AND (@barrio IS NULL OR nombreBarrio LIKE '%' || @barrio || '%') ORDER BY nombreBarrio, nombreCiudad",
                    new { ciudad_id, barrio = string.IsNullOrWhiteSpace(barrio) ? null : barrio.Trim() }).ToList();
            }
        }

        public Barrio_DTO Create_Barrio(Barrio_DTO item)
        {
            ValidarBarrio(item);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A duplicate means the same name in the same city; the same name in another city
                // is allowed.
                ValidarBarrioRepetido(conexion, item);
                item.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Barrios (codigoExterno, ciudad_id, nombreBarrio) VALUES (@codigoExterno, @ciudad_id, @nombreBarrio); SELECT last_insert_rowid();",
                    item);
            }
            return item;
        }

        public void Update_Barrio(Barrio_DTO item)
        {
            ValidarBarrio(item);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarBarrioRepetido(conexion, item);
                if (conexion.Execute("UPDATE Barrios SET codigoExterno = @codigoExterno, ciudad_id = @ciudad_id, nombreBarrio = @nombreBarrio WHERE id = @id", item) == 0)
                    throw new Exception("No existe el barrio " + item.id);
            }
        }

        public void Remove_Barrio(int item_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("DELETE FROM Barrios WHERE id = @item_id", new { item_id }) == 0)
                    throw new Exception("No existe el barrio " + item_id);
            }
        }

        public Barrio_DTO Get_Barrio(int barrio_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var barrio = conexion.QuerySingleOrDefault<Barrio_DTO>(
                    "SELECT id, codigoExterno, ciudad_id, nombreBarrio FROM Barrios WHERE id = @barrio_id", new { barrio_id });
                if (barrio == null)
                    throw new Exception("No existe el barrio " + barrio_id);
                return barrio;
            }
        }

        public List<Billete_DTO> ObtenerBilletes()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only active rows, largest valorNominal first.
                return conexion.Query<Billete_DTO>("SELECT * FROM Billetes WHERE activo = 1 ORDER BY valorNominal DESC").ToList();
            }
        }

        public List<CalleDTO> ObtenerCalles(int? ciudad_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A null city returns the streets of every city.
                return conexion.Query<CalleDTO>(
                    "SELECT id, codigoExterno, nombreCalle, ciudad_id FROM Calles WHERE (@ciudad_id IS NULL OR ciudad_id = @ciudad_id) ORDER BY nombreCalle",
                    new { ciudad_id }).ToList();
            }
        }

        public List<VIEW_Calles_DTO> BuscarCalles(string nombreCalle, int? ciudad_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Calles_DTO>(
                    "SELECT * FROM VIEW_Calles WHERE (@ciudad_id IS NULL OR ciudad_id = @ciudad_id) " +
                    "AND (@nombreCalle IS NULL OR nombreCalle LIKE '%' || @nombreCalle || '%') ORDER BY nombreCalle, nombreCiudad",
                    new { ciudad_id, nombreCalle = string.IsNullOrWhiteSpace(nombreCalle) ? null : nombreCalle.Trim() }).ToList();
            }
        }

        public List<CiudadDTO> ObtenerCiudades()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // IFNULL turns a missing codigoExterno or provincia_ids into 0 in the result.
                return conexion.Query<CiudadDTO>(
                    "SELECT id, IFNULL(codigoExterno, 0) AS codigoExterno, IFNULL(provincia_ids, 0) AS provincia_ids, nombreCiudad FROM Ciudades ORDER BY nombreCiudad").ToList();
            }
        }

        public CalleDTO Create_Calle(CalleDTO calle)
        {
            ValidarCalle(calle);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Same duplicate rule as for barrios: name plus city, excluding the street's own
                // id on update.
                ValidarCalleRepetida(conexion, calle);
                calle.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Calles (codigoExterno, nombreCalle, ciudad_id) VALUES (@codigoExterno, @nombreCalle, @ciudad_id); SELECT last_insert_rowid();",
                    calle);
            }
            return calle;
        }

        public void Update_Calle(CalleDTO calle)
        {
            ValidarCalle(calle);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarCalleRepetida(conexion, calle);
                if (conexion.Execute("UPDATE Calles SET codigoExterno = @codigoExterno, nombreCalle = @nombreCalle, ciudad_id = @ciudad_id WHERE id = @id", calle) == 0)
                    throw new Exception("No existe la calle " + calle.id);
            }
        }

        public void Remove_Calle(int calle_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("DELETE FROM Calles WHERE id = @calle_id", new { calle_id }) == 0)
                    throw new Exception("No existe la calle " + calle_id);
            }
        }

        public CalleDTO Get_Calle(int calle_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var calle = conexion.QuerySingleOrDefault<CalleDTO>(
                    "SELECT id, codigoExterno, nombreCalle, ciudad_id FROM Calles WHERE id = @calle_id", new { calle_id });
                if (calle == null)
                    throw new Exception("No existe la calle " + calle_id);
                return calle;
            }
        }

        public List<TiposDeIvaDTO> ObtenerTiposDeIva()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Lowest porcentaje first.
                return conexion.Query<TiposDeIvaDTO>("SELECT id, tipoDeIva, porcentaje, factor FROM TiposDeIva ORDER BY porcentaje").ToList();
            }
        }

        /// <summary>
        /// The global search: the first entity of the kind named (as the search box names it) whose name holds the text;
        /// IdEntidad "0" when none does. Misc/BuscarGeneral builds the URL.
        /// </summary>
        public ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado)
        {
            // A null search value becomes the empty string. With empty text, LIKE '%%' matches
            // every non-null name, so the first name in alphabetical order comes back.
            var texto = (valorBuscado ?? "").Trim();
            ResultadoBusquedaDTO resultado = null;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The kind is trimmed and upper-cased before matching, so "artículos" and "
                // Clientes " both pick a branch; any other kind leaves resultado null.
                switch ((entidad ?? "").Trim().ToUpper())
                {
                    case "ARTÍCULOS":
                        // Only non-deleted articles are searched, matching on part of the name or
                        // on an exact codigoInterno. The comparison nombreArticulo = @texto sorts
                        // as 1 for an exact name, so DESC puts that row ahead of partial matches
                        // before the alphabetical order applies.
                        resultado = conexion.QueryFirstOrDefault<ResultadoBusquedaDTO>(
                            "SELECT CAST(id AS TEXT) AS IdEntidad, nombreArticulo AS TextoEntidad FROM Articulos " +
                            "WHERE eliminado = 0 AND (nombreArticulo LIKE '%' || @texto || '%' OR codigoInterno = @texto) " +
                            "ORDER BY nombreArticulo = @texto DESC, nombreArticulo", new { texto });
                        break;

                    case "CLIENTES":
                        // Clients match on part of the name or on the full id compared as text,
                        // e.g. "15" finds client 15 even when no name contains "15".
                        resultado = conexion.QueryFirstOrDefault<ResultadoBusquedaDTO>(
                            "SELECT CAST(id AS TEXT) AS IdEntidad, nombreCliente AS TextoEntidad FROM Clientes " +
                            "WHERE eliminado = 0 AND (nombreCliente LIKE '%' || @texto || '%' OR CAST(id AS TEXT) = @texto) " +
                            "ORDER BY nombreCliente = @texto DESC, nombreCliente", new { texto });
                        break;
                }
            }
            // No match or an unknown kind yields IdEntidad "0". Either way the untrimmed original
            // text is echoed back in TextoBuscado.
            resultado = resultado ?? new ResultadoBusquedaDTO { IdEntidad = "0" };
            resultado.TextoBuscado = valorBuscado;
            return resultado;
        }

        private static void ValidarValor(ValoresTablasSateliteDTO item)
        {
            // tablaSatelites_id must be present and positive; a null item fails here with the same
            // message.
            if (item == null || !item.tablaSatelites_id.HasValue || item.tablaSatelites_id.Value <= 0)
                throw new Exception("Debe seleccionar la tabla del valor");
            if (string.IsNullOrWhiteSpace(item.valorTexto))
                throw new Exception("Debe ingresar el texto del valor");
        }

        private static void ValidarValorRepetido(IDbConnection conexion, IDbTransaction transaccion, ValoresTablasSateliteDTO item)
        {
            // Values are unique by table plus valor_ids, not by text, so two values may share
            // valorTexto.
            if (conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM ValoresTablasSatelites WHERE tablaSatelites_id = @tablaSatelites_id AND valor_ids = @valor_ids AND id <> @id",
                item, transaccion) > 0)
                throw new Exception("Ya existe el valor " + item.valor_ids + " en la tabla " + item.tablaSatelites_id);
        }

        private static void ValidarBarrio(Barrio_DTO item)
        {
            // The name is checked before the city, so a DTO missing both reports only the name.
            if (item == null || string.IsNullOrWhiteSpace(item.nombreBarrio))
                throw new Exception("Debe ingresar el nombre del barrio");
            if (!item.ciudad_id.HasValue || item.ciudad_id.Value <= 0)
                throw new Exception("Debe seleccionar la ciudad del barrio");
        }

        private static void ValidarBarrioRepetido(IDbConnection conexion, Barrio_DTO item)
        {
            // Compares names by SQL equality on the stored text, using the name as given without
            // trimming.
            if (conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM Barrios WHERE nombreBarrio = @nombreBarrio AND ciudad_id = @ciudad_id AND id <> @id", item) > 0)
                throw new Exception("Ya existe el barrio " + item.nombreBarrio + " en la ciudad seleccionada");
        }

        private static void ValidarCalle(CalleDTO calle)
        {
            if (calle == null || string.IsNullOrWhiteSpace(calle.nombreCalle))
                throw new Exception("Debe ingresar el nombre de la calle");
            if (!calle.ciudad_id.HasValue || calle.ciudad_id.Value <= 0)
                throw new Exception("Debe seleccionar la ciudad de la calle");
        }

        private static void ValidarCalleRepetida(IDbConnection conexion, CalleDTO calle)
        {
            if (conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM Calles WHERE nombreCalle = @nombreCalle AND ciudad_id = @ciudad_id AND id <> @id", calle) > 0)
                throw new Exception("Ya existe la calle " + calle.nombreCalle + " en la ciudad seleccionada");
        }
    }
}
