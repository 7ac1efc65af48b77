/*
 * Manages staff users, their role and group links, and login sessions on SQLite, which supplies
 * last_insert_rowid. Create and update run in one transaction: the user row is written first, then
 * GuardarRolesYGrupos writes the links, and Commit comes last, so disposing the transaction
 * without a commit writes nothing. IniciarSesion stores a new one-day token and hands it to
 * ObtenerSesion. Obtener_SesionActual uses ObtenerSesion as well, to rebuild the user, active
 * roles and allowed menu on each request. Deleting a user only deactivates it and its sessions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Usuarios : IRepository_Usuarios
    {
        /// <summary>
        /// Shared column list that leaves out password and cliente_id, so the reads built on it
        /// never return a password.
        /// </summary>
        private const string SELECT_USUARIO = "SELECT id, nombreApellido, userName, email, telefono, dni, activo FROM Usuarios";

        public Usuario_DTO Create_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The check runs inside the transaction and counts any row, active or not, so a
                // deactivated user's name cannot be reused.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Usuarios WHERE userName = @userName", new { usuario.userName }, transaccion) > 0)
                    throw new Exception("Ya existe un usuario con el nombre " + usuario.userName);

                // The insert and last_insert_rowid run as one command on the same connection. The
                // id comes back as long and is narrowed to int. New users always start active.
                usuario.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Usuarios (nombreApellido, userName, password, email, telefono, dni, activo) " +
                    "VALUES (@nombreApellido, @userName, @password, @email, @telefono, @dni, 1); SELECT last_insert_rowid();",
                    usuario, transaccion);
                usuario.activo = true;
                GuardarRolesYGrupos(conexion, transaccion, usuario, roles);
                transaccion.Commit();
            }
            // Cleared after the commit so the returned DTO never carries the password the caller
            // sent.
            usuario.password = null;
            return usuario;
        }

        /// <summary>
        /// Soft delete: the user and all of its sessions are deactivated, so its tokens stop
        /// working at once. Role and group links are kept. An unknown id changes nothing and raises
        /// no error.
        /// </summary>
        public void Delete_Usuario(int usuario_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                conexion.Execute("UPDATE Usuarios SET activo = 0 WHERE id = @usuario_id", new { usuario_id });
                conexion.Execute("UPDATE Sesiones SET activo = 0 WHERE usuario_id = @usuario_id", new { usuario_id });
            }
        }

        public Usuario_DTO Get_UsuarioById(int usuario_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Inactive users are returned too; only an id with no row is an error.
                var usuario = conexion.QuerySingleOrDefault<Usuario_DTO>(SELECT_USUARIO + " WHERE id = @usuario_id", new { usuario_id });
                if (usuario == null)
                    throw new Exception("No existe el usuario " + usuario_id);

                usuario.RolesDelUsuario = conexion.Query<RolesXUsuario_DTO>(
                    "SELECT id, usuario_id, rol_id FROM RolesXUsuarios WHERE usuario_id = @usuario_id", new { usuario_id }).ToList();
                usuario.IdsGrupos = conexion.Query<int>(
                    "SELECT grupo_ids FROM GruposXUsuarios WHERE usuario_id = @usuario_id", new { usuario_id }).ToList();
                return usuario;
            }
        }

        public Usuario_DTO Get_UsuarioClienteId(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The client's web login, without its password; a client without one gets an empty user.
                return conexion.QueryFirstOrDefault<Usuario_DTO>("SELECT id, nombreApellido, userName, email, activo FROM Usuarios WHERE cliente_id = @cliente_id AND activo = 1",
                    new { cliente_id }) ?? new Usuario_DTO();
            }
        }

        public List<Usuario_DTO> Get_UsuariosAll(string nombreApellido)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A blank filter becomes NULL, and the IS NULL test then lists all active users.
                // Otherwise the trimmed text is matched anywhere in the name, e.g. ' ana ' matches
                // 'Mariana'.
                return conexion.Query<Usuario_DTO>(
                    SELECT_USUARIO + " WHERE activo = 1 AND (@nombreApellido IS NULL OR nombreApellido LIKE '%' || @nombreApellido || '%') ORDER BY nombreApellido",
                    new { nombreApellido = string.IsNullOrWhiteSpace(nombreApellido) ? null : nombreApellido.Trim() }).ToList();
            }
        }

        public List<Usuario_DTO> Get_UsuariosAll(int rol_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Lists the active users linked to the role. A user linked twice still appears
                // once because the filter uses IN.
                return conexion.Query<Usuario_DTO>(
                    SELECT_USUARIO + " WHERE activo = 1 AND id IN (SELECT usuario_id FROM RolesXUsuarios WHERE rol_id = @rol_id) ORDER BY nombreApellido",
                    new { rol_id }).ToList();
            }
        }

        public CurrentSession_DTO IniciarSesion(string nombreUsuario, string password)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only an active user with exactly this name and password qualifies. Every failure
                // gets the same message.
                var usuario_id = conexion.ExecuteScalar<long?>(
                    "SELECT id FROM Usuarios WHERE userName = @nombreUsuario AND password = @password AND activo = 1",
                    new { nombreUsuario, password });
                if (!usuario_id.HasValue)
                    throw new Exception("Usuario y/o contraseña incorrectos");

                // Each login adds a new session row, and the user's earlier sessions stay active.
                // The token is a GUID written as 32 hex digits with no hyphens, and it expires one
                // day after Misc.DateNow().
                var inicioToken = Misc.DateNow();
                var tokenValido = Guid.NewGuid().ToString("N");
                conexion.Execute(
                    "INSERT INTO Sesiones (usuario_id, tokenValido, inicioToken, vencimientoToken, activo) VALUES (@usuario_id, @tokenValido, @inicioToken, @vencimientoToken, 1)",
                    new { usuario_id, tokenValido, inicioToken, vencimientoToken = inicioToken.AddDays(1) });
            
                // Reads the new session back through the same path as later requests, so the
                // caller gets the user, roles and menu at once.
                return ObtenerSesion(conexion, tokenValido);
            }
        }

        public List<OpcionesMenu_DTO> ObtenerOpcionesMenuTodos()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<OpcionesMenu_DTO>("SELECT * FROM OpcionesMenu ORDER BY nivel, orden").ToList();
            }
        }

        public List<OpcionesMenu_DTO> ObtenerOpcionesParaBreadcrums(List<string> codigosOpciones)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Matching ignores case on both sides of the comparison.
                var opciones = conexion.Query<OpcionesMenu_DTO>("SELECT * FROM OpcionesMenu WHERE UPPER(codigoOpcion) IN @codigos",
                    new { codigos = codigosOpciones.Select(x => x.ToUpper()).ToList() }).ToList();

                // The query returns rows in database order; this step puts them in the order of
                // codigosOpciones. Codes ["B","A"] give B's option, then A's. A code with no
                // option is skipped, and a repeated code repeats its option.
                return codigosOpciones.SelectMany(codigo => opciones.Where(o => o.codigoOpcion.ToUpper() == codigo.ToUpper())).ToList();
            }
        }

        public CurrentSession_DTO Obtener_SesionActual(string token)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return ObtenerSesion(conexion, token);
            }
        }

        public void Update_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Dapper takes from the DTO only the parameters the SQL names. Excluding the
                // user's own row allows it to keep its current name.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Usuarios WHERE userName = @userName AND id <> @id", usuario, transaccion) > 0)
                    throw new Exception("Ya existe un usuario con el nombre " + usuario.userName);

                // An empty or null password keeps the stored one: NULLIF turns '' into NULL, and
                // COALESCE then falls back to the column. activo is never changed here.
                conexion.Execute(
                    "UPDATE Usuarios SET nombreApellido = @nombreApellido, userName = @userName, email = @email, telefono = @telefono, dni = @dni, " +
                    "password = COALESCE(NULLIF(@password, ''), password) WHERE id = @id",
                    usuario, transaccion);
                // The links are deleted and inserted again, so roles and groups end up exactly as
                // sent. A null roles list or null IdsGrupos removes all of them.
                conexion.Execute("DELETE FROM RolesXUsuarios WHERE usuario_id = @id", usuario, transaccion);
                conexion.Execute("DELETE FROM GruposXUsuarios WHERE usuario_id = @id", usuario, transaccion);
                GuardarRolesYGrupos(conexion, transaccion, usuario, roles);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Needs usuario.id already set, so Create_Usuario calls it after the insert. Duplicates
        /// are dropped first: roles with rol_id 3, 3 and 5 give two rows.
        /// </summary>
        private static void GuardarRolesYGrupos(IDbConnection conexion, IDbTransaction transaccion, Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            foreach (var rol_id in (roles ?? new List<RolesXUsuario_DTO>()).Select(x => x.rol_id).Distinct())
            {
                conexion.Execute("INSERT INTO RolesXUsuarios (usuario_id, rol_id) VALUES (@id, @rol_id)", new { usuario.id, rol_id }, transaccion);
            }
            foreach (var grupo_ids in (usuario.IdsGrupos ?? new List<int>()).Distinct())
            {
                conexion.Execute("INSERT INTO GruposXUsuarios (usuario_id, grupo_ids) VALUES (@id, @grupo_ids)", new { usuario.id, grupo_ids }, transaccion);
            }
        }

        /// <summary>
        /// The active, unexpired session of the token with its user, roles and the menu of those roles
        /// (top-level options and their children). An unknown or expired token is "no session".
        /// </summary>
        private static CurrentSession_DTO ObtenerSesion(IDbConnection conexion, string token)
        {
            var sesion = conexion.QueryFirstOrDefault<CurrentSession_DTO>(
                "SELECT tokenValido, inicioToken, vencimientoToken FROM Sesiones WHERE tokenValido = @token AND activo = 1", new { token });
            // A missing, inactive or expired token all give the same error.
            if (sesion == null || sesion.vencimientoToken < Misc.DateNow())
                throw new Exception("No se detecta sesión activa");

            // QuerySingle throws unless the join finds exactly one user. The user's activo flag is
            // not checked here; Delete_Usuario deactivates the user's sessions instead.
            sesion.User = conexion.QuerySingle<User_DTO>(
                "SELECT u.id AS usuario_id, u.cliente_id, u.userName, u.nombreApellido FROM Sesiones s JOIN Usuarios u ON u.id = s.usuario_id WHERE s.tokenValido = @token",
                new { token });
            // Only active roles count, both in the session and in the menu built from them.
            sesion.User.rolesDeUsuario = conexion.Query<RolDeUsuario_DTO>(
                "SELECT r.id AS rol_id, r.nombreRol, r.descripcion AS descripcionRol FROM RolesXUsuarios rxu JOIN Roles r ON r.id = rxu.rol_id WHERE rxu.usuario_id = @usuario_id AND r.activo = 1",
                new { sesion.User.usuario_id }).ToList();

            // An option granted through several roles comes once per role. Grouping by opcion_id
            // keeps the first copy, and groups keep the orden sequence of their first rows.
            var opciones = conexion.Query<VIEW_OpcionesMenuXRolDto>(
                "SELECT * FROM VIEW_OpcionesMenuXRol WHERE rol_id IN @roles ORDER BY orden",
                new { roles = sesion.User.rolesDeUsuario.Select(x => x.rol_id).ToList() })
                .GroupBy(x => x.opcion_id).Select(g => g.First()).ToList();

            // The menu has two levels. Options without a parent are top level, and each gets the
            // options whose parent code equals its own code, ignoring case. A child whose parent
            // is itself a child, or whose parent is not allowed, is not shown.
            sesion.OpcionesMenu = opciones.Where(x => string.IsNullOrEmpty(x.parent_menu_codigo))
                .Select(principal => new OpcionDeMenuDto
                {
                    Opcion = principal,
                    SubOpciones = opciones.Where(x => !string.IsNullOrEmpty(x.parent_menu_codigo) && x.parent_menu_codigo.ToUpper() == principal.codigoOpcion.ToUpper()).ToList()
                }).ToList();
            return sesion;
        }
    }
}
