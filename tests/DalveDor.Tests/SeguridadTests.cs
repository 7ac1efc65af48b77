/*
 * These xUnit tests exercise login, menus, users and role permissions end to end by sending
 * requests through the Sitio helper and checking the JSON, redirect, cookie or ViewBag each
 * request produces. The first argument of Pedir is the HTTP verb, followed by controller, action,
 * the session value from IniciarSesion (or null), and "name=value" form fields. Each test logs in
 * as admin, changes users or grants, then logs in as another user to see the effect, so requests
 * inside a test must run in the order written. The last test calls the security and user providers
 * directly, without Sitio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DalveDor.BackEnd.Security.Providers;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models;
using Xunit;

namespace DalveDor.Tests
{
    public class SeguridadTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each Fact, so every test gets its own Sitio
        /// object.
        /// </summary>
        private readonly Sitio sitio = new Sitio();

        [Fact]
        public void InicioDeSesion_DaElTokenOElMensajeDeError()
        {
            var ok = sitio.Pedir("POST", "Session", "IniciarSesion", null, "nombreUsuario=admin", "password=admin");
            Assert.Equal("0", (string)ok.Json["message"]);
            Assert.Equal("Bienvenido Administrador", (string)ok.Json["respuesta"]);
            // The token in the JSON body must equal the value stored in the session cookie, so
            // both carry the same session.
            Assert.Equal((string)ok.Json["Token"], ok.Contexto.Response.Cookies["DALVEDORCOOKIE"].Values["CURRENTTOKENVALUE"]);

            var mal = sitio.Pedir("POST", "Session", "IniciarSesion", null, "nombreUsuario=admin", "password=otra");
            Assert.Equal("1", (string)mal.Json["message"]);
            Assert.Equal("Usuario y/o contraseña incorrectos", (string)mal.Json["respuesta"]);
        }

        [Fact]
        public void Inicio_MuestraMenuMigaYUsuario_YSinSesionVaAlInicioDeSesion()
        {
            // Both a missing session and an unrecognised session value send the request to the
            // login page, with the page that was asked for kept in the url parameter.
            Assert.Equal("~/Session/?url=/Home/Index", sitio.Pedir("GET", "Home", "Index", null).Redireccion);
            Assert.Equal("~/Session/?url=/Home/Index", sitio.Pedir("GET", "Home", "Index", "desconocido").Redireccion);

            var home = sitio.Pedir("GET", "Home", "Index", sitio.IniciarSesion("admin", "admin"));
            Assert.IsType<ViewResult>(home.Resultado);
            var menu = (MainMenu_Model)home.Controller.ViewBag.OpcionesMenu;
            Assert.Equal("HOME", menu.CodigoOpcionSeleccionado);
            Assert.Contains(menu.OpcionesMenu, x => x.Opcion.codigoOpcion == "SECURITY" && x.SubOpciones.Any(s => s.codigoOpcion == "OPCIONES_X_ROLES"));
            // The navigation trail for the home page holds only the HOME entry.
            Assert.Equal(new[] { "HOME" }, ((List<OpcionesMenu_DTO>)home.Controller.ViewBag.NavigationOptions).Select(x => x.codigoOpcion));
            Assert.Equal("Administrador", ((CurrentSession_DTO)home.Controller.ViewBag.CurrentSession).User.nombreApellido);
        }

        [Fact]
        public void Usuarios_AltaConUnRol_VeSoloLasOpcionesDeEseRol()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            var alta = sitio.Pedir("POST", "Usuarios", "Save", admin,
                "usuario.nombreApellido=Juan Pérez", "usuario.userName=jperez", "usuario.password=clave", "roles[0].rol_id=70");
            Assert.Equal(0, (int)alta.Json["status"]);

            // The user name is already taken, so the save is refused even though the full name
            // differs.
            var repetido = sitio.Pedir("POST", "Usuarios", "Save", admin, "usuario.nombreApellido=Otro", "usuario.userName=jperez", "usuario.password=x");
            Assert.Equal(1, (int)repetido.Json["status"]);
            Assert.Equal("Ya existe un usuario con el nombre jperez", (string)repetido.Json["mensaje"]);

            // A lowercase fragment of the full name is enough to find "Juan Pérez".
            var encontrados = sitio.Pedir("POST", "Usuarios", "ObtenerUsuarios", admin, "nombreApellido=pérez");
            Assert.Equal("jperez", (string)encontrados.Json["usuarios"].Single()["userName"]);

            // A new role's user lands on Home with just Inicio; a page he lacks sends him there once
            var repartidor = sitio.IniciarSesion("jperez", "clave");
            // Role 70 has been granted nothing in this test, yet its user still reaches Home with
            // HOME as the only menu entry.
            var inicio = sitio.Pedir("GET", "Home", "Index", repartidor);
            Assert.IsType<ViewResult>(inicio.Resultado);
            Assert.Equal(new[] { "HOME" }, ((MainMenu_Model)inicio.Controller.ViewBag.OpcionesMenu).OpcionesMenu.Select(x => x.Opcion.codigoOpcion));
            var sinPermiso = sitio.Pedir("GET", "Usuarios", "Index", repartidor);
            Assert.Equal("~/Home?meesage=No posee permisos para la acción solicitada", sinPermiso.Redireccion);
            // A refused request sets Error as well as redirecting.
            Assert.NotNull(sinPermiso.Error);

            // Searching articles alone lets him neither move stock nor delete incidents, read the VAT ledger or look up a dispenser
            var opciones = sitio.Pedir("POST", "Security", "ObtenerRolesYOpciones", admin).Json["opciones"];
            // Option ids come from the grid by codigoOpcion, and both the parent and child options
            // are granted to role 70.
            foreach (var codigo in new[] { "ARTICULOS", "ARTICULOS_BUSCAR" })
                sitio.Pedir("POST", "Security", "AsignarPermiso", admin, "opcionId=" + opciones.Single(x => (string)x["codigoOpcion"] == codigo)["id"], "rolId=70");
            Assert.IsType<ViewResult>(sitio.Pedir("GET", "Articulos", "Index", repartidor).Resultado);
            // Each of the four actions is refused even though their pages' menus are now granted.
            // So the grant covers the search page, not every action of those controllers.
            Assert.All(new[] { sitio.Pedir("POST", "Articulos", "GuardarMovimientoDeStock", repartidor, "articulo_id=1", "cantidad=5", "motivoMovimiento_ids=1"),
                sitio.Pedir("POST", "Incidentes", "Delete", repartidor, "id=1"), sitio.Pedir("GET", "Reportes", "ObtenerLibroIva", repartidor, "periodo=202612", "centroDeFacturacionId=1"),
                sitio.Pedir("GET", "Dispensers", "ObtenerDispenserPorNumeroInterno", repartidor, "numero=11") },
                r => Assert.Equal("~/Home?meesage=No posee permisos para la acción solicitada", r.Redireccion));

            // Editing users lets him save an existing user but not add one
            foreach (var codigo in new[] { "SECURITY", "USUARIO_EDIT" })
                sitio.Pedir("POST", "Security", "AsignarPermiso", admin, "opcionId=" + opciones.Single(x => (string)x["codigoOpcion"] == codigo)["id"], "rolId=70");
            // Because an existing usuario.id is sent, this counts as an edit, and it succeeds with
            // no password field.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Usuarios", "Save", repartidor,
                "usuario.id=" + (int)alta.Json["usuario"]["id"], "usuario.nombreApellido=Juan Pérez", "usuario.userName=jperez", "roles[0].rol_id=70").Json["status"]);
            // With no usuario.id the save counts as a new user, which the edit grant does not
            // cover.
            Assert.Equal("Operación no permitida por seguridad. Consulte con el administrador",
                (string)sitio.Pedir("POST", "Usuarios", "Save", repartidor, "usuario.nombreApellido=Otro", "usuario.userName=otro", "usuario.password=x").Json["mensaje"]);

            var eliminado = sitio.Pedir("POST", "Usuarios", "Delete", admin, "id=" + (int)alta.Json["usuario"]["id"]);
            Assert.Equal(0, (int)eliminado.Json["status"]);
            // Once the user is deleted, his earlier session no longer counts and he is sent back
            // to login.
            Assert.Equal("~/Session/?url=/Home/Index", sitio.Pedir("GET", "Home", "Index", repartidor).Redireccion);
        }

        [Fact]
        public void PermisosPorRol_AsignarYQuitarCambianElMenuDelRol()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            sitio.Pedir("POST", "Usuarios", "Save", admin, "usuario.nombreApellido=Ana", "usuario.userName=ana", "usuario.password=clave", "roles[0].rol_id=70");
            var grilla = sitio.Pedir("POST", "Security", "ObtenerRolesYOpciones", admin).Json;
            var home = (int)grilla["opciones"].Single(x => (string)x["codigoOpcion"] == "HOME")["id"];
            Assert.Contains(grilla["roles"], x => (int)x["id"] == 70);

            // Role 70 already has HOME, so a second grant of the same option returns result 1.
            var repetido = sitio.Pedir("POST", "Security", "AsignarPermiso", admin, "opcionId=" + home, "rolId=70").Json;
            Assert.Equal(1, (int)repetido["result"]);
            Assert.Equal("El rol ya tiene asignada la opción seleccionada", (string)repetido["mensaje"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "Security", "QuitarPermiso", admin, "opcionId=" + home, "rolId=70").Json["result"]);
            // With HOME removed from role 70, a fresh login for that role is refused even the home
            // page.
            Assert.Equal("~/Home?meesage=No posee permisos para la acción solicitada", sitio.Pedir("GET", "Home", "Index", sitio.IniciarSesion("ana", "clave")).Redireccion);

            // Granting HOME again restores access for a new login.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Security", "AsignarPermiso", admin, "opcionId=" + home, "rolId=70").Json["result"]);
            Assert.IsType<ViewResult>(sitio.Pedir("GET", "Home", "Index", sitio.IniciarSesion("ana", "clave")).Resultado);
        }

        [Fact]
        public void ProveedoresDeSeguridad_DevuelvenLaSesionYElUsuarioEncontrado()
        {
            var sesion = new SecurityProvider().IniciarSesion("admin", "admin");
            Assert.Equal("Administrador", sesion.User.nombreApellido);
            Assert.Equal(10, sesion.User.rolesDeUsuario.Single().rol_id);
            // A second, separate provider instance resolves the same token, so the lookup does not
            // depend on the instance that created the session.
            Assert.Equal(sesion.tokenValido, new SecurityProvider().Obtener_SesionActual(sesion.tokenValido).tokenValido);
            // The provider throws a plain Exception whose text differs from the message the login
            // endpoint returns.
            Assert.Equal("Error de usuario y/o contraseña", Assert.Throws<Exception>(() => new SecurityProvider().IniciarSesion("admin", "mala")).Message);

            // With null as the first argument, the search by user name alone finds admin with id
            // 1.
            Assert.Equal(1, new UsuariosProvider().BuscarUsuario(null, "admin").id);
        }
    }
}
