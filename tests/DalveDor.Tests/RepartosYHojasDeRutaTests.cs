/*
 * Tests route planning and route-sheet endpoints against a fixture that the constructor rebuilds
 * for every test: two routes, four clients, and visit days set through bulk changes. Small helpers
 * wrap the form-field building, the unwrapping of JSON results and view models, sheet generation
 * for the fixed Monday, and raw SQL for data that no screen creates in these tests. The tests
 * depend on clients getting ids 1..4 and routes ids 1..2 in creation order, and on day id 1 being
 * Monday and 2 being Tuesday. Sheet tests first generate a sheet, then read it back by date and
 * route, and then work on its id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace DalveDor.Tests
{
    public class RepartosYHojasDeRutaTests
    {
        /// <summary>
        /// The tests expect generation on this date to pick up day-1 clients, so it has to stay a
        /// Monday.
        /// </summary>
        private const string LUNES = "14/12/2026";
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;

        /// <summary>
        /// Route 1 Norte: Ana and Beto on Monday, Carla on Tuesday; route 2 Sur: Dario on Monday. Clients 1-4.
        /// </summary>
        public RepartosYHojasDeRutaTests()
        {
            // Set once per test instance and used by every helper.
            admin = sitio.IniciarSesion("admin", "admin");
            // Both routes use user 1 as their driver, and each route's name doubles as its code.
            foreach (var reparto in new[] { "Norte", "Sur" })
                Assert.Equal(0, (int)sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "nombreReparto=" + reparto, "codigoReparto=" + reparto, "repartidor_id=1").Json["Status"]);
            // The clients are created in this order, which gives Ana 1, Beto 2, Carla 3 and Dario
            // 4.
            foreach (var cliente in new[] { "Ana", "Beto", "Carla", "Dario" })
                Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "CrearNuevoCliente", admin, "nombre=" + cliente, "tipoDeClienteId=1").Json["result"]);
            // Ana and Beto go to route 1 on Monday, Carla to route 1 on Tuesday, and Dario to
            // route 2 on Monday.
            CambiarRepartoYDias(new[] { 1, 2 }, 1, 1);
            CambiarRepartoYDias(new[] { 3 }, 1, 2);
            CambiarRepartoYDias(new[] { 4 }, 2, 1);
        }

        /// <summary>
        /// Builds indexed fields so the action can bind arrays. For example, clientes {1,3},
        /// reparto 2 and dias {1,5} give clientes_id[0]=1, clientes_id[1]=3, dias_id[0]=1,
        /// dias_id[1]=5, reparto_id=2 and mantenerOrden=false. Because dias is params, the days
        /// must come last.
        /// </summary>
        private JObject CambiarRepartoYDias(int[] clientes, int reparto, params int[] dias)
        {
            var campos = clientes.Select((c, i) => "clientes_id[" + i + "]=" + c).Concat(dias.Select((d, i) => "dias_id[" + i + "]=" + d))
                .Concat(new[] { "reparto_id=" + reparto, "mantenerOrden=false" });
            return sitio.Pedir("POST", "Repartos", "CambioMasivoRepartosDias", admin, campos.ToArray()).Json;
        }

        private JArray Hojas(string fecha, params string[] campos)
        {
            // The fields given are appended after the date, for example "reparto=1" to narrow the
            // search. The action's Data is turned straight into a JArray, so it must serialize as
            // a list.
            var r = sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDeRutaYClientes", admin, new[] { "fecha=" + fecha }.Concat(campos).ToArray());
            return JArray.FromObject(((JsonResult)r.Resultado).Data);
        }

        private static T Modelo<T>(Sitio.Respuesta respuesta)
        {
            // The cast throws if the action returned something other than a ViewResult, for
            // example a JSON error, and that fails the test.
            return (T)((ViewResult)respuesta.Resultado).Model;
        }

        private List<string> ClientesDeHoja(long hojaDeRutaId)
        {
            // Names are returned in the order the sheet lists its clients.
            var r = sitio.Pedir("GET", "HojasDeRuta", "ObtenerClientesDeHojaDeRuta", admin, "hojaDeRutaId=" + hojaDeRutaId).Json;
            return r["clientes"].Select(c => (string)c["nombreCliente"]).ToList();
        }

        private long GenerarHojaDelLunes(int reparto)
        {
            // codigo 0 means the sheet was created. The id is then read from the date and route
            // search, which must return exactly one sheet.
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", admin, "fechaGeneracion=" + LUNES, "repartoId=" + reparto).Json["codigo"]);
            return (long)Hojas(LUNES, "reparto=" + reparto).Single()["id"];
        }

        private static void Ejecutar(string sql)
        {
            // Each call opens its own connection, and several statements separated by semicolons
            // go in one command.
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var comando = conexion.CreateCommand())
            {
                comando.CommandText = sql;
                comando.ExecuteNonQuery();
            }
        }

        [Fact]
        public void OrdenClientes_UnRepartidorVeSoloSusRepartos_SalvoConRepartosVerTodos()
        {
            Assert.Equal(0, (int)sitio.Pedir("POST", "Usuarios", "Save", admin, "usuario.nombreApellido=Pedro", "usuario.userName=pedro", "usuario.password=pedro",
                "usuario.activo=true", "roles[0].rol_id=70").Json["status"]);
            // Grants the REPARTOS menu option to role 70 and makes Pedro the driver of route Sur.
            Ejecutar("INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 70 FROM OpcionesMenu WHERE codigoOpcion = 'REPARTOS'; " +
                "UPDATE Repartos SET repartidor_id = (SELECT id FROM Usuarios WHERE userName = 'pedro') WHERE nombreReparto = 'Sur'");

            // Admin sees both routes, while Pedro, logged in with his own session, sees only the
            // route he drives.
            Assert.Equal(2, Modelo<Repartos_OrdenClientes>(sitio.Pedir("GET", "Repartos", "OrdenClientes", admin)).Repartos.Count);
            var pedro = sitio.IniciarSesion("pedro", "pedro");
            Assert.Equal("Sur", Modelo<Repartos_OrdenClientes>(sitio.Pedir("GET", "Repartos", "OrdenClientes", pedro)).Repartos.Single().nombreReparto);
        }

        [Fact]
        public void GetRepartosAll_CuentaLosClientesDeCadaDiaDeVisita()
        {
            // Carla is moved to route 1 on days 2 and 4. Norte then counts 2 on Monday (Ana and
            // Beto), 1 on Tuesday and 1 in the Thursday column; Sur counts only Dario on Monday.
            CambiarRepartoYDias(new[] { 3 }, 1, 2, 4);
            var repartos = sitio.Pedir("GET", "Repartos", "GetRepartosAll", admin).Json["Data"];
            Assert.Equal(new[] { "Norte 2 1 0 1 0 0 0", "Sur 1 0 0 0 0 0 0" }, repartos.Select(r => r["nombreReparto"] + " " + r["cantidadLunes"] + " " + r["cantidadMartes"] + " " +
                r["cantidadMiercoles"] + " " + r["cantidadJueves"] + " " + r["cantidadViernes"] + " " + r["cantidadSabado"] + " " + r["cantidadDomingo"]));
        }

        [Fact]
        public void ConfigurarRuta_GuardaElOrdenDeVisitaDelDia()
        {
            // Route 1 on day 1 starts with Ana and Beto in their visit order.
            var ruta = Modelo<Repartos_ConfigurarRuta>(sitio.Pedir("GET", "Repartos", "ConfigurarRuta", admin, "reparto_id=1", "dia_id=1"));
            Assert.Equal(new[] { "Ana", "Beto" }, ruta.ClientesHojaDeRuta.Select(x => x.nombreCliente));

            // Beto is posted in the route list at order 1 and Ana in the unassigned list, each
            // with haCambiado=1. Status comes back as the string "0".
            var guardado = sitio.Pedir("POST", "Repartos", "ConfigurarRuta", admin,
                "ClientesHojaDeRuta[0].cliente_id=2", "ClientesHojaDeRuta[0].dia_ids=1", "ClientesHojaDeRuta[0].orden=1", "ClientesHojaDeRuta[0].haCambiado=1",
                "ClientesSinAsignar[0].cliente_id=1", "ClientesSinAsignar[0].dia_ids=1", "ClientesSinAsignar[0].orden=0", "ClientesSinAsignar[0].haCambiado=1").Json;
            Assert.Equal("0", (string)guardado["Status"]);
            ruta = Modelo<Repartos_ConfigurarRuta>(sitio.Pedir("GET", "Repartos", "ConfigurarRuta", admin, "reparto_id=1", "dia_id=1"));
            // After saving, Beto is the only client on the day's route and Ana is unassigned for
            // that day.
            Assert.Equal("Beto", ruta.ClientesHojaDeRuta.Single().nombreCliente);
            Assert.Equal("Ana", ruta.ClientesSinAsignar.Single().nombreCliente);

            // Carla visits only on day 2, so placing her on the day-1 route is refused with her id
            // and the day.
            var otroDia = sitio.Pedir("POST", "Repartos", "ConfigurarRuta", admin, "ClientesHojaDeRuta[0].cliente_id=3", "ClientesHojaDeRuta[0].dia_ids=1",
                "ClientesHojaDeRuta[0].orden=1", "ClientesHojaDeRuta[0].haCambiado=1").Json;
            Assert.Equal("El cliente 3 no tiene visita el día 1", (string)otroDia["Message"]);
        }

        [Fact]
        public void MapaReparto_MuestraLosClientesDelRepartoYLosDeLaComparacion()
        {
            // The map for route 1 on day 1 is compared against route 2 on day 1.
            var mapa = Modelo<Repartos_MapaClientes>(sitio.Pedir("GET", "Repartos", "MapaReparto", admin, "reparto_id=1", "dia_id=1",
                "destino_reparto_id=2", "destino_dia_id=1"));
            Assert.Equal(new[] { "Ana", "Beto" }, mapa.ClientesHojaDeRuta.Select(x => x.nombreCliente));
            Assert.Equal("Dario", mapa.ClientesHojaDeRuta_Comparacion.Single().nombreCliente);
            // The ViewBag label joins the route name and the day name.
            Assert.Equal("Sur - Lunes", (string)((ViewResult)sitio.Pedir("GET", "Repartos", "MapaReparto", admin, "reparto_id=2", "dia_id=1").Resultado).ViewBag.RepartoDia);
        }

        [Fact]
        public void CambiosEntreRepartos_ComparaDosRepartosYDias()
        {
            // The origin is route 1 on Tuesday (Carla) and the destination is route 2 on Monday
            // (Dario). Dia_Origen holds the day's name.
            var traspaso = Modelo<Repartos_Traspasos>(sitio.Pedir("GET", "Repartos", "CambiosEntreRepartos", admin,
                "origen_reparto_id=1", "origen_dia_id=2", "destino_reparto_id=2", "destino_dia_id=1"));
            Assert.Equal("Carla", traspaso.Reparto_Origen.Single().nombreCliente);
            Assert.Equal("Dario", traspaso.Reparto_Destino.Single().nombreCliente);
            Assert.Equal("Martes", traspaso.Dia_Origen);
        }

        [Fact]
        public void CambioMasivo_PasaClientesAOtroRepartoYDiaAlFinalDelOrden()
        {
            // Ana and Carla move to route 2 on days 1 and 5.
            Assert.Equal("0", (string)CambiarRepartoYDias(new[] { 1, 3 }, 2, 1, 5)["Status"]);
            var buscados = Modelo<List<VIEW_Clientes_DTO>>(sitio.Pedir("POST", "Repartos", "BuscarClientes", admin, "reparto_id=2", "dia_id=5"));
            Assert.Equal(new[] { "Ana", "Carla" }, buscados.Select(x => x.nombreCliente));
            // On Monday, route 1 keeps only Beto, and route 2 lists the moved clients after Dario,
            // who was already there.
            var lunes = Modelo<Repartos_Traspasos>(sitio.Pedir("GET", "Repartos", "CambiosEntreRepartos", admin,
                "origen_reparto_id=1", "origen_dia_id=1", "destino_reparto_id=2", "destino_dia_id=1"));
            Assert.Equal("Beto", lunes.Reparto_Origen.Single().nombreCliente);
            Assert.Equal(new[] { "Dario", "Ana", "Carla" }, lunes.Reparto_Destino.Select(x => x.nombreCliente));

            // An unknown route id stops the bulk change with a message that names the id.
            Assert.Equal("No existe el reparto 9", (string)CambiarRepartoYDias(new[] { 2 }, 9, 1)["Message"]);
        }

        [Fact]
        public void Planificacion_AgregaUnClienteAUnRepartoParaUnaFecha()
        {
            // Plans Carla (client 3) onto route 2 for the fixed Monday.
            var plan = sitio.Pedir("POST", "Repartos", "AgregarClientesPlanificados", admin, "idsClientes[0]=3", "fecha=" + LUNES, "repartoId=2",
                "motivoId=1", "comentarios=Pedido").Json;
            Assert.Equal(0, (int)plan["Status"]);
            var planificados = sitio.Pedir("POST", "Repartos", "BuscarPlanificaciones", admin, "fecha=" + LUNES, "repartoId=2").Json["Data"];
            Assert.Equal("Carla", (string)planificados.Single()["nombreCliente"]);
            // The planning row records the display name of the admin who planned it.
            Assert.Equal("Administrador", (string)planificados.Single()["usuarioPlanifica"]);

            // With no idsClientes field, the request is refused before anything is saved.
            var sinClientes = sitio.Pedir("POST", "Repartos", "AgregarClientesPlanificados", admin, "fecha=" + LUNES, "repartoId=2", "motivoId=1").Json;
            Assert.Equal("Debe elegir al menos un cliente", (string)sinClientes["Message"]);
        }

        [Fact]
        public void Generacion_UnaHojaPorRepartoConLosClientesDelDiaYLosPlanificados_SinDuplicar()
        {
            // Carla is planned onto Sur for Monday before generation. This call's result is not
            // checked.
            sitio.Pedir("POST", "Repartos", "AgregarClientesPlanificados", admin, "idsClientes[0]=3", "fecha=" + LUNES, "repartoId=2", "motivoId=1");
            // Running the all-routes generation twice must still leave one sheet per route, with
            // no client repeated.
            for (var vez = 0; vez < 2; vez++)
                Assert.Equal(0, (int)sitio.Pedir("GET", "HojasDeRuta", "GenerarHojasDeRutas", admin, "fechaGeneracion=" + LUNES).Json["codigo"]);

            var hojas = Hojas(LUNES);
            Assert.Equal(new[] { "Norte", "Sur" }, hojas.Select(h => (string)h["nombreReparto"]));
            Assert.Equal("Generada", (string)hojas[0]["estadoHojaDeRuta"]);
            Assert.Equal(new[] { "Ana", "Beto" }, ClientesDeHoja((long)hojas[0]["id"]));
            // Sur's sheet lists its Monday client Dario first and the planned Carla after him.
            Assert.Equal(new[] { "Dario", "Carla" }, ClientesDeHoja((long)hojas[1]["id"]));

            // A route with no client that day gets a sheet only when asked for that route
            Assert.Equal(0, (int)sitio.Pedir("GET", "HojasDeRuta", "GenerarHojasDeRutas", admin, "fechaGeneracion=16/12/2026").Json["codigo"]);
            Assert.Empty(Hojas("16/12/2026"));
            // Asking for route 2 alone creates its sheet even with no clients.
            sitio.Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", admin, "fechaGeneracion=16/12/2026", "repartoId=2");
            Assert.Single(Hojas("16/12/2026"));

            // HojasDeRuta replies put errors in lowercase "mensaje", while Repartos uses
            // "Message".
            var otro = sitio.Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", admin, "fechaGeneracion=" + LUNES, "repartoId=9").Json;
            Assert.Equal("No existe el reparto 9", (string)otro["mensaje"]);
        }

        [Fact]
        public void Hojas_SeBuscanYSeVenSusClientes()
        {
            var hoja = GenerarHojaDelLunes(1);
            // The detail carries the route name and both Monday clients.
            var detalle = sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDetalleDeRuta", admin, "hojaDeRutaId=" + hoja).Json["hojaDeRuta"];
            Assert.Equal("Norte", (string)detalle["nombreReparto"]);
            Assert.Equal(2, detalle["Clientes"].Count());
            var porId = JArray.FromObject(((JsonResult)sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDeRutaYClientesPorId", admin, "hojaDeRuta_id=" + hoja).Resultado).Data);
            Assert.Equal(hoja, (long)porId.Single()["id"]);
            // posicion starts at 0, so 1 returns Beto, the sheet's second client.
            var segundo = sitio.Pedir("GET", "HojasDeRuta", "ObtenerClienteDeHojaDeRuta", admin, "hojaDeRuta_id=" + hoja, "posicion=1").Json;
            Assert.Equal("Beto", (string)segundo["cliente"]["nombreCliente"]);

            // With two clients, position 2 is past the end and is reported as missing.
            var fuera = sitio.Pedir("GET", "HojasDeRuta", "ObtenerClienteDeHojaDeRuta", admin, "hojaDeRuta_id=" + hoja, "posicion=2").Json;
            Assert.Equal("La hoja de ruta o posición ingresadas no existen", (string)fuera["mensaje"]);
            // This lookup uses ObtenerHojaDeRutaDetalle, a different action from
            // ObtenerHojaDetalleDeRuta, and reports the unknown sheet by id.
            Assert.Equal("No existe la hoja de ruta 99", (string)sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDeRutaDetalle", admin, "hojaDeRuta_id=99").Json["mensaje"]);
        }

        [Fact]
        public void DetallesDeClientes_EsLaHojaImprimibleConSusClientesYArticulos()
        {
            // Ana: a service order planned onto the route for Monday, an unpaid invoice, and a comodato of 2 bottles of which the stored loans put 3 at her
            Ejecutar("INSERT INTO ServiciosTecnicos (cliente_id, fechaCreacion, estadoServicioTecnico_ids) VALUES (1, '2026-12-01', 1)");
            // The service order is planned before the sheet is generated, so generation includes
            // it.
            Assert.True((bool)sitio.Pedir("POST", "ServiciosTecnicos", "Planificar", admin, "serviciosTecnicosIds[0]=1", "repartoId=1", "fecha=" + LUNES).Json["success"]);
            var hoja = GenerarHojaDelLunes(1);
            // This is the only article, so it gets id 1, which the inserts below refer to.
            Ejecutar("INSERT INTO Articulos (codigoInterno, nombreArticulo, tipoEnvase_ids) VALUES ('B20', 'Bidón 20 l', 1)");
            Ejecutar("INSERT INTO Facturas (nroFactura, cliente_id, fechaFactura, tipoFactura_ids, montoFacturaTotal) VALUES ('0001-00000007', 1, '2026-12-01', 2, 1500); " +
                "INSERT INTO ComodatosXCliente (articulo_id, cantidad, cliente_id, fechaAlta) VALUES (1, 2, 1, '2026-12-01'); " +
                "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, fechaHora, usuario_id) VALUES (1, 1, 3, 1, '2026-12-01', 1)");
            // Beto's subscription is in force from its start date and holds 4 bottles of article
            // 1.
            var abono = (long)sitio.Pedir("POST", "AbonosCliente", "Create", admin, "Cliente_id=2", "AbonoModelo.leyendaFactura=Abono familiar",
                "AbonoModelo.precio=1000", "AbonoModelo.fechaVigencia=2026-01-01", "AbonoModelo.cantidadAbonos=1").Json["Id"];
            sitio.Pedir("POST", "AbonosCliente", "AgregarArticulo", admin, "Abono_id=" + abono, "ArticuloModelo.articulo_id=1", "ArticuloModelo.cantidad=4");
            // A subscription not yet in force on the sheet's date is left out
            sitio.Pedir("POST", "AbonosCliente", "Create", admin, "Cliente_id=1", "AbonoModelo.leyendaFactura=Futuro", "AbonoModelo.precio=10",
                "AbonoModelo.fechaVigencia=2027-01-01", "AbonoModelo.cantidadAbonos=1");

            var exportable = Modelo<HojaDeRutaExportableDto>(sitio.Pedir("GET", "HojasDeRuta", "DetallesDeClientes", admin, "hojaDeRutaId=" + hoja));
            Assert.Equal(new[] { "Ana", "Beto" }, exportable.HojaDeRuta.Clientes.Select(x => x.nombreCliente));
            // Ana's saldoFacturacion reads 0, and her pending invoice appears separately in
            // FacturasPendientes.
            Assert.Equal(0m, exportable.HojaDeRuta.Clientes[0].saldoFacturacion);
            // Only Beto's in-force subscription gives article rows; Ana's future one is left out.
            var item = exportable.ArticulosAbonos.Single();
            Assert.Equal(2, item.cliente_id);
            Assert.Equal(4, item.cantidad);
            Assert.Equal("Bidón 20 l", exportable.ArticulosLista.Single().nombreArticulo);
            Assert.Equal("0001-00000007 1", exportable.FacturasPendientes.Single().nroFactura + " " + exportable.FacturasPendientes.Single().cliente_id);
            // Ana's container row pairs the 2 under comodato with the 3 that the loans put at her.
            Assert.Equal("1 2 3", exportable.Envases.Single().cliente_id + " " + exportable.Envases.Single().cantidadComodato + " " + exportable.Envases.Single().cantidadEnCliente);
            Assert.Equal(1, exportable.ServiciosTecnicos.Single().cliente_id);
        }

        [Fact]
        public void Hoja_AgregaYQuitaClientes()
        {
            var hoja = GenerarHojaDelLunes(1);
            // Dario, who is not on route 1, is added and Ana is removed. The added client is
            // listed after Beto.
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "AgregarClienteAHojaDeRuta", admin, "cliente_id=4", "hojaDeRuta_id=" + hoja).Json["codigo"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "EliminarClienteDeHojaDeRuta", admin, "cliente_id=1", "hojaDeRuta_id=" + hoja).Json["codigo"]);
            Assert.Equal(new[] { "Beto", "Dario" }, ClientesDeHoja(hoja));

            Assert.Equal("El cliente ya está en la hoja de ruta",
                (string)sitio.Pedir("POST", "HojasDeRuta", "AgregarClienteAHojaDeRuta", admin, "cliente_id=4", "hojaDeRuta_id=" + hoja).Json["mensaje"]);
            Assert.Equal("El cliente no está en la hoja de ruta",
                (string)sitio.Pedir("POST", "HojasDeRuta", "EliminarClienteDeHojaDeRuta", admin, "cliente_id=1", "hojaDeRuta_id=" + hoja).Json["mensaje"]);
            // Closes every sheet directly, after which adding a client is refused with the sheet's
            // id.
            Ejecutar("UPDATE HojasDeRuta SET cerrada = 1");
            Assert.Equal("La hoja de ruta " + hoja + " está cerrada",
                (string)sitio.Pedir("POST", "HojasDeRuta", "AgregarClienteAHojaDeRuta", admin, "cliente_id=3", "hojaDeRuta_id=" + hoja).Json["mensaje"]);
        }

        [Fact]
        public void Hoja_ReordenaSusClientes()
        {
            var hoja = GenerarHojaDelLunes(1);
            // Ana gets order 2 and Beto order 1, so the listing reverses to Beto, Ana.
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "OrdenarClientesDeHojaDeRuta", admin, "clientes[0].cliente_id=1", "clientes[0].orden=2",
                "clientes[0].hojaDeRutaId=" + hoja, "clientes[1].cliente_id=2", "clientes[1].orden=1", "clientes[1].hojaDeRutaId=" + hoja).Json["codigo"]);
            Assert.Equal(new[] { "Beto", "Ana" }, ClientesDeHoja(hoja));

            // Only clients already on the sheet can be reordered. Dario is refused with his id and
            // the sheet's id.
            var ajeno = sitio.Pedir("POST", "HojasDeRuta", "OrdenarClientesDeHojaDeRuta", admin, "clientes[0].cliente_id=4", "clientes[0].orden=1",
                "clientes[0].hojaDeRutaId=" + hoja).Json;
            Assert.Equal("El cliente 4 no está en la hoja de ruta " + hoja, (string)ajeno["mensaje"]);
        }

        [Fact]
        public void Hoja_AsignaMovilVehiculoYRepartidor()
        {
            var hoja = GenerarHojaDelLunes(1);
            // The device and vehicle are the first created, which the ids 1 posted below rely on.
            sitio.Pedir("POST", "Moviles", "SaveMovil", admin, "descripcion=Handheld 1", "codigoIdentificacionDeMovil=IMEI1", "activo=true");
            sitio.Pedir("POST", "Vehiculos", "SaveVehiculo", admin, "nombreVehiculo=Camión 1", "kilosDeCarga=100");
            var datos = sitio.Pedir("GET", "HojasDeRuta", "GetDataForAsignarHojaDeRuta", admin).Json;
            Assert.Equal("Handheld 1", (string)datos["lstMoviles"].Single()["descripcion"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "AsignarMovilYVehiculo", admin, "hojasDeRutasId=" + hoja, "movilAsignadoId=1",
                "vehiculoId=1", "repartidorId=1").Json["codigo"]);
            var asignada = sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDetalleDeRuta", admin, "hojaDeRutaId=" + hoja).Json["hojaDeRuta"];
            Assert.Equal("Handheld 1", (string)asignada["descripcionMovil"]);
            Assert.Equal("Camión 1", (string)asignada["nombreVehiculo"]);
            // movilAsignadoId=0 removes the device from the sheet, after which the detail shows no
            // device.
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "AsignarMovil", admin, "hojasDeRutasId=" + hoja, "movilAsignadoId=0").Json["codigo"]);
            Assert.Null((string)sitio.Pedir("GET", "HojasDeRuta", "ObtenerHojaDetalleDeRuta", admin, "hojaDeRutaId=" + hoja).Json["hojaDeRuta"]["descripcionMovil"]);

            Assert.Equal("No existe la hoja de ruta 99", (string)sitio.Pedir("POST", "HojasDeRuta", "AsignarMovil", admin, "hojasDeRutasId=99", "movilAsignadoId=1").Json["mensaje"]);
        }

        [Fact]
        public void Alarmas_SonLosEnvasesPrestadosMenosLosDevueltos()
        {
            var hoja = GenerarHojaDelLunes(1);
            // Loans and returns as the containers' loans and returns record them (tipoAccion_ids 1 loan, 0 return)
            Ejecutar("INSERT INTO Articulos (nombreArticulo) VALUES ('Bidón 20 l'); INSERT INTO PrestamosDevoluciones " +
                "(tipoAccion_ids, articulo_id, cantidad, cliente_id, fechaHora, usuario_id) VALUES (1, 1, 3, 2, '2026-12-01', 1), (0, 1, 1, 2, '2026-12-02', 1), " +
                "(1, 1, 2, 4, '2026-12-01', 1)");

            // Alarms cover only the sheet's clients, so only Beto appears, owing 2.
            var alarmas = sitio.Pedir("GET", "HojasDeRuta", "ObtenerAlarmas", admin, "hojaDeRutaId=" + hoja).Json["alarmas"];
            Assert.Equal("Beto", (string)alarmas.Single()["cliente"]);
            Assert.Equal(2, (int)alarmas.Single()["cantidadAdeudada"]);
            var deCliente = sitio.Pedir("GET", "HojasDeRuta", "ObtenerAlarmasDeCliente", admin, "hojaDeRutaId=" + hoja, "clienteId=2").Json;
            Assert.Equal("Bidón 20 l", (string)deCliente["prestamosPendientesDeCliente"].Single()["nombreArticulo"]);
            // Ana has no loans, so her list is empty.
            Assert.Empty(sitio.Pedir("GET", "HojasDeRuta", "ObtenerAlarmasDeCliente", admin, "hojaDeRutaId=" + hoja, "clienteId=1").Json["prestamosPendientesDeCliente"]);
        }

        [Fact]
        public void Mapas_RecorridoRealConLasPosicionesDelMovilYUbicacionesDeHoy()
        {
            var hoja = GenerarHojaDelLunes(1);
            sitio.Pedir("POST", "Moviles", "SaveMovil", admin, "descripcion=Handheld 1", "codigoIdentificacionDeMovil=IMEI1", "activo=true");
            // Positions are posted with "ubicacion."-prefixed fields, tied to the Monday sheet.
            foreach (var hora in new[] { "09:00", "09:05" })
                sitio.Pedir("POST", "Moviles", "InformarUbicacion", null, "codigoIdentificacionMovil=IMEI1", "ubicacion.latitud=-31.4",
                    "ubicacion.longitud=-64.1", "ubicacion.fechaHora=" + LUNES + " " + hora, "ubicacion.hojaDeRuta_id=" + hoja);
            Assert.Equal(2, sitio.Pedir("GET", "Moviles", "ObtenerUbicacionesDeHojaDeRuta", admin, "hojaDeRutaId=" + hoja).Json["ubicaciones"].Count());

            var hoy = Misc.DateNow().ToString("dd/MM/yyyy");
            // Route 2's sheet for today is generated by route, even though it has no clients.
            sitio.Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", admin, "fechaGeneracion=" + hoy, "repartoId=2");
            var hojaDeHoy = (long)Hojas(hoy).Single()["id"];
            // The device is assigned to today's sheet. The current-route positions then show Sur
            // with the device's last latitude, taken from the reports above.
            sitio.Pedir("POST", "HojasDeRuta", "AsignarMovil", admin, "hojasDeRutasId=" + hojaDeHoy, "movilAsignadoId=1");
            var ubicacion = sitio.Pedir("GET", "HojasDeRuta", "ObtenerUbicacionesDeRepartoActual", admin).Json["lstUbicaciones"].Single();
            Assert.Equal("Sur", (string)ubicacion["nombreReparto"]);
            Assert.Equal("-31.4", (string)ubicacion["ultimaUbicacionLatitud"]);
        }

        [Fact]
        public void LaGeneracionProgramadaCreaLasHojasDeHoy()
        {
            var hoy = Misc.DateNow().Date;
            var diaDeHoy = Misc.ObtenerNumeroDiaDeLaSemana(hoy);
            // Clients 1..3 are put on the next weekday. For example, day 3 gives 4 and day 7 wraps
            // to 1, so Norte has no client today.
            CambiarRepartoYDias(new[] { 1, 2, 3 }, 1, diaDeHoy % 7 + 1);
            // Only Dario visits today, on Sur.
            CambiarRepartoYDias(new[] { 4 }, 2, diaDeHoy);
            // The call Startup.JobGenerarHojasDeRutaDelDia makes
            Bootstrapper._UnityConteiner.Resolve<IRepository_HojasDeRuta>().GenerarHojasDeRuta(Misc.DateNow().Date);

            // The scheduled generation creates only Sur's sheet, with Dario alone.
            var hojas = Hojas(hoy.ToString("dd/MM/yyyy"));
            Assert.Equal("Sur", (string)hojas.Single()["nombreReparto"]);
            Assert.Equal(new[] { "Dario" }, ClientesDeHoja((long)hojas.Single()["id"]));
        }
    }
}
