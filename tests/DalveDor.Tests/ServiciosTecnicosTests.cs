/*
 * Tests the technical-service controller from start to finish: orders are created, searched,
 * planned, edited, cancelled and closed, and then come sanitizations, dispenser maintenance, the
 * workshop, moving maintenance costs to a client's account, and closing from the handheld. The
 * constructor adds the lookup values through the screen and inserts the other rows directly with
 * the static Insertar, keeping their ids in fields. Helpers build order requests with the required
 * fields, pull the error text out of failed answers, and limit searches to orders created today.
 * Assertions read either the controller's JSON or the database through Valor.
 */
using System;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using Newtonsoft.Json.Linq;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    public class ServiciosTecnicosTests
    {
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        /// <summary>
        /// Ids returned by the inserts; tests use them as foreign keys and in expected messages.
        /// </summary>
        private readonly int tecnico, reparto, trejo, gomez, d100, d101, reparacion, canilla;

        public ServiciosTecnicosTests()
        {
            // Runs before each test on a new instance, so every test starts from these rows.
            admin = sitio.IniciarSesion("admin", "admin");
            // Time slots 1 Mañana and 2 Tarde, solution 1, closing reason 1, from the lookup-table screen
            foreach (var valor in new[] { "750=Mañana", "750=Tarde", "540=Cambio de canilla", "580=Trabajo completo" })
                sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=" + valor.Split('=')[0], "ValoresModelo.valorTexto=" + valor.Split('=')[1]);
            // Rows as the screens of the other areas (users, routes, clients, dispensers, articles, devices) would add them
            tecnico = Insertar("INSERT INTO Usuarios (nombreApellido, userName) VALUES ('Tomás Técnico', 'tt')");
            // Gives the new user role 110 so it can be assigned as the order's technician.
            Insertar("INSERT INTO RolesXUsuarios (usuario_id, rol_id) VALUES (@tecnico, 110)", new { tecnico });
            reparto = Insertar("INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id) VALUES ('Norte', 'R01', 1)");
            trejo = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso) VALUES ('Panadería Trejo', '2026-01-01')");
            gomez = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso) VALUES ('Oficina Gómez', '2026-01-01')");
            // D-100 gets a 6-month interval and a next sanitization on 2026-03-10; the
            // sanitization test relies on both.
            d100 = Insertar("INSERT INTO Dispensers (numeroInterno, estadoDispenserActual_ids, ubicacionActual_ids, mesesEntreSanitizaciones, fechaProximaSanitizacion) VALUES ('D-100', 1, 1, 6, '2026-03-10')");
            // D-101 starts with no interval or date of its own.
            d101 = Insertar("INSERT INTO Dispensers (numeroInterno, estadoDispenserActual_ids, ubicacionActual_ids) VALUES ('D-101', 1, 1)");
            reparacion = Insertar("INSERT INTO Articulos (nombreArticulo, tipoArticulo_ids) VALUES ('Reparación general', 4)");
            canilla = Insertar("INSERT INTO Articulos (nombreArticulo, tipoArticulo_ids) VALUES ('Canilla', 3)");
            // Registers the handheld IMEI-1; the sync test expects any other code to be refused.
            Insertar("INSERT INTO Moviles (descripcion, codigoIdentificacionDeMovil) VALUES ('Handheld', 'IMEI-1')");
        }

        private JObject Pedir(string metodo, string accion, params string[] campos)
        {
            // Every call goes to the technical-service controller as the administrator and returns
            // the parsed JSON answer.
            return sitio.Pedir(metodo, "ServiciosTecnicos", accion, admin, campos).Json;
        }

        private long NuevaOrden(int cliente, int sintoma, int franja, string fecha, params string[] campos)
        {
            // Always sends the client, symptom, time slot, planned date and technician, then
            // appends any extra form fields such as linked dispensers.
            var r = Pedir("POST", "CrearServicioTecnico", new[] { "servicioTecnico.cliente_id=" + cliente, "servicioTecnico.sintoma_ids=" + sintoma,
                "servicioTecnico.franjaHoraria_ids=" + franja, "servicioTecnico.fechaVisitaPlanificada=" + fecha, "servicioTecnico.usuarioTecnicoId=" + tecnico }.Concat(campos).ToArray());
            // The server's error text is passed as the assertion message, so a failed creation
            // shows why.
            Assert.True((bool)r["success"], (string)r["error"]);
            return (long)r["servicioTecnico"]["id"];
        }

        /// <summary>
        /// Asserts the call failed and returns its message so tests can compare the exact wording.
        /// </summary>
        private static string Error(JObject r)
        {
            Assert.False((bool)r["success"]);
            return (string)r["error"];
        }

        private JObject Buscar(params string[] filtros)
        {
            var hoy = DalveDor.BackEnd.Common.Utilities.Misc.DateNow().ToString("dd/MM/yyyy");
            // Orders are created today, so the creation range is today to today. By default closed
            // and planned orders are included, and the filters passed in are appended after these.
            return Pedir("POST", "BuscarServiciosTecnicos", new[] { "fechaCreadoDesde=" + hoy, "fechaCreadoHasta=" + hoy, "soloAbiertos=false", "soloNoPlanificados=false" }.Concat(filtros).ToArray());
        }

        [Fact]
        public void CrearOrdenes_CuentaPorFranjaYSinCliente()
        {
            // Orders for 10/03/2026 take slot 1 once and slot 2 twice, so the count by slot must
            // give Mañana:1 and Tarde:2.
            NuevaOrden(trejo, 1, 1, "2026-03-10");
            NuevaOrden(gomez, 99, 2, "2026-03-10", "dispensersAsociados[0].dispenser_id=" + d101, "dispensersAsociados[0].tipoDeAccion_ids=3");
            NuevaOrden(gomez, 99, 2, "2026-03-10");
            var franjas = Pedir("GET", "ObtenerCantidadServiciosTecnicosPorFecha", "fecha=10/03/2026")["serviciosTecnicos"];
            Assert.Equal(new[] { "Mañana:1", "Tarde:2" }, franjas.Select(x => (string)x["franjaHoraria"] + ":" + (int)x["cantidad"]).ToArray());
            // An order with no client is refused with this message.
            Assert.Equal("Debe seleccionar el cliente del servicio técnico", Error(Pedir("POST", "CrearServicioTecnico", "servicioTecnico.sintoma_ids=1")));
        }

        [Fact]
        public void BuscarPorSintomaYPorFechaPlanificada()
        {
            var instalar = NuevaOrden(trejo, 1, 1, "2026-03-10");
            var revisar = NuevaOrden(gomez, 99, 2, "2026-03-12");
            // Only the second order has symptom 99.
            Assert.Equal(revisar, (long)Buscar("sintomasIds[0]=99")["serviciosTecnicos"].Single()["id"]);
            // The planned range takes the whole of its last day
            Assert.Equal(instalar, (long)Buscar("fechaPlanificadoDesde=10/03/2026", "fechaPlanificadoHasta=10/03/2026")["serviciosTecnicos"].Single()["id"]);
            // The detail includes the client's name taken from Clientes.
            Assert.Equal("Panadería Trejo", (string)Pedir("POST", "ObtenerDetalleServicioTecnico", "servicioTecnicoId=" + instalar)["servicioTecnico"]["nombreCliente"]);
        }

        [Fact]
        public void PlanificarEnUnRepartoYQuitar()
        {
            var orden = NuevaOrden(trejo, 1, 1, "2026-03-10");
            // Planning attaches the order to the route for the given date.
            Assert.True((bool)Pedir("POST", "Planificar", "serviciosTecnicosIds[0]=" + orden, "repartoId=" + reparto, "fecha=11/03/2026")["success"]);
            Assert.Equal("Norte", (string)Buscar("repartoId=" + reparto)["serviciosTecnicos"].Single()["nombreReparto"]);
            // An unknown route id is refused, and the id appears in the message.
            Assert.Equal("No existe el reparto 99", Error(Pedir("POST", "Planificar", "serviciosTecnicosIds[0]=" + orden, "repartoId=99")));
            Assert.True((bool)Pedir("POST", "QuitarPlanificacion", "serviciosTecnicosIds[0]=" + orden)["success"]);
            // After the plan is removed, the order is the only one found with the not-planned
            // filter.
            Assert.Single(Buscar("soloNoPlanificados=true")["serviciosTecnicos"]);
        }

        [Fact]
        public void EditarYVer()
        {
            var orden = NuevaOrden(gomez, 99, 2, "2026-03-12", "dispensersAsociados[0].dispenser_id=" + d101, "dispensersAsociados[0].tipoDeAccion_ids=3");
            // Editing changes only the fields sent; the linked dispenser from creation stays.
            Assert.True((bool)Pedir("POST", "EditarServicioTecnico", "servicioTecnico.id=" + orden, "servicioTecnico.sintoma_ids=99", "servicioTecnico.comentarios=Pierde agua",
                "servicioTecnico.responsableEnCliente=Sr. Gómez")["success"]);
            var r = Pedir("GET", "ObtenerServicioTecnico", "servicioTecnicoId=" + orden);
            Assert.Equal("Sr. Gómez", (string)r["servicioTecnico"]["responsableEnCliente"]);
            // The dispenser was linked with action type 3, which reads as "Para reparar".
            Assert.Equal("Para reparar", (string)r["dispensersAsociados"].Single()["motivoDeAsociacion"]);
        }

        [Fact]
        public void ReplanificarYCancelar()
        {
            var orden = NuevaOrden(gomez, 99, 2, "2026-03-12");
            var r = Pedir("POST", "ReplanificarServicioTecnico", "servicioTecnicoId=" + orden, "repartoId=" + reparto, "fecha=13/03/2026", "franjaHoraria_ids=1");
            // Replanning moves the order to state 2.
            Assert.Equal(2, (int)r["servicioTecnico"]["estadoServicioTecnico_ids"]);
            Assert.True((bool)Pedir("POST", "CancelarServicioTecnico", "servicioTecnico.id=" + orden, "servicioTecnico.comentariosDeCierre=Ya no lo necesita")["success"]);
            // A cancelled order cannot be cancelled or edited again; both refusals give the same
            // message.
            Assert.Equal("El servicio técnico " + orden + " está cancelado", Error(Pedir("POST", "CancelarServicioTecnico", "servicioTecnico.id=" + orden)));
            Assert.Equal("El servicio técnico " + orden + " está cancelado", Error(Pedir("POST", "EditarServicioTecnico", "servicioTecnico.id=" + orden)));
        }

        [Fact]
        public void CerrarConSolucionYDispenserInstalado_YCrearYCerrar()
        {
            var instalar = NuevaOrden(trejo, 1, 1, "2026-03-10");
            // Closing with dispenser 100 installed records the solution and places the dispenser
            // with the client.
            var r = Pedir("POST", "CerrarServicioTecnico", "servicioTecnicoId=" + instalar, "solucionesIds[0]=1", "tecnicoId=" + tecnico, "dispenserInstaladoId=" + d100,
                "comentarios=Instalado en la cocina", "motivoDeCierreIds=1");
            // A closed order is in state 4.
            Assert.Equal(4, (int)r["servicioTecnico"]["estadoServicioTecnico_ids"]);
            // The installed dispenser now has location 5 and the order's client as its current
            // client.
            Assert.Equal(trejo, Valor<int>("SELECT clienteActual_id FROM Dispensers WHERE id = @d100 AND ubicacionActual_ids = 5", new { d100 }));
            Assert.Equal(1, Valor<int>("SELECT solucion_ids FROM SolucionesXServicioTecnico WHERE servicioTecnico_id = @instalar", new { instalar }));
            // Closing an order that is already closed is refused.
            Assert.Equal("El servicio técnico " + instalar + " ya está cerrado", Error(Pedir("POST", "CerrarServicioTecnico", "servicioTecnicoId=" + instalar, "tecnicoId=1", "motivoDeCierreIds=1")));
            // D-100 is now installed at the first client, so creating and closing an order that
            // installs it at the second client is refused.
            Assert.Equal("El dispenser D-100 está instalado en otro cliente",
                Error(Pedir("POST", "CrearYCerrarServicioTecnico", "clienteId=" + gomez, "dispenserId=0", "dispenserInstaladoId=" + d100, "usuarioTecnicoId=" + tecnico)));
            // Creating and closing in one step for the first client, with D-100 removed, is
            // accepted.
            Assert.True((bool)Pedir("POST", "CrearYCerrarServicioTecnico", "clienteId=" + trejo, "dispenserId=" + d100, "dispenserQuitadoId=" + d100, "usuarioTecnicoId=" + tecnico)["success"]);
            // The removed dispenser moves to location 4 with no current client.
            Assert.Null(Valor<int?>("SELECT clienteActual_id FROM Dispensers WHERE id = @d100 AND ubicacionActual_ids = 4", new { d100 }));
        }

        [Fact]
        public void OrdenarLasVisitasDeUnTecnico()
        {
            NuevaOrden(gomez, 99, 2, "2026-03-12");
            NuevaOrden(trejo, 99, 1, "2026-03-12");
            // The Orden values set the visiting sequence for the day, whatever order the clients
            // are sent in.
            Assert.True((bool)Pedir("POST", "OrdenarVisitas", "tecnicoId=" + tecnico, "fechaVisita=12/03/2026", "clientes[0].ClienteId=" + gomez, "clientes[0].Orden=2",
                "clientes[1].ClienteId=" + trejo, "clientes[1].Orden=1")["success"]);
            var visitas = Pedir("POST", "ObtenerServiciosTecnicosParaOrdenar", "tecnicoId=" + tecnico, "fecha=12/03/2026")["clientes"];
            // The list follows Orden: the client with 1 comes first.
            Assert.Equal(new[] { "Panadería Trejo", "Oficina Gómez" }, visitas.Select(x => (string)x["nombreCliente"]).ToArray());
            // A client with no order from that technician on that date is refused, and its id
            // appears in the message.
            Assert.Equal("El cliente " + gomez + " no tiene servicios técnicos del técnico para esa fecha",
                Error(Pedir("POST", "OrdenarVisitas", "tecnicoId=" + tecnico, "fechaVisita=13/03/2026", "clientes[0].ClienteId=" + gomez, "clientes[0].Orden=1")));
        }

        [Fact]
        public void SanitizacionesDeDispensersYDeClientes()
        {
            // Both dispensers are placed with clients; D-101 gets a due date of 2026-03-15, so
            // both fall in March.
            Insertar("UPDATE Dispensers SET clienteActual_id = @trejo WHERE id = @d100; UPDATE Dispensers SET clienteActual_id = @gomez, fechaProximaSanitizacion = '2026-03-15' WHERE id = @d101",
                new { trejo, gomez, d100, d101 });
            var buscar = new[] { "fechaDesde=01/03/2026", "fechaHasta=31/03/2026", "soloSinPlanificar=true" };
            // Both dispensers are due in the range and neither has a sanitization order yet.
            Assert.Equal(2, Pedir("POST", "ObtenerDispensersParaSanitizar", buscar)["dispensers"].Count());
            // Generates a sanitization order for D-100 only; it is no longer unplanned after this.
            Assert.True((bool)Pedir("POST", "GenerarServiciosTecnicosParaSanitizaciones", "dispensersIds[0]=" + d100, "fecha=2026-03-10", "tecnicoId=" + tecnico)["success"]);
            var clientes = Pedir("POST", "ObtenerClientesParaSanitizar", buscar)["clientes"];
            // Only the second client still has an unplanned dispenser; "Clinte" is the key the
            // answer uses.
            Assert.Equal("Oficina Gómez", (string)clientes.Single()["Clinte"]["nombreCliente"]);
            // Without a date the generation by clients is refused.
            Assert.Equal("Debe seleccionar una fecha válida", Error(Pedir("POST", "GenerarServiciosTecnicosParaSanitizacionesPorClientes", "clientes[0].clienteId=" + gomez)));
            Assert.True((bool)Pedir("POST", "GenerarServiciosTecnicosParaSanitizacionesPorClientes", "clientes[0].clienteId=" + gomez,
                "clientes[0].idsDispensersSeleccionados[0]=" + d101, "fecha=2026-03-15")["success"]);
            // With both dispensers now in orders, no unplanned dispenser is left in the range.
            Assert.Empty(Pedir("POST", "ObtenerDispensersParaSanitizar", buscar)["dispensers"]);

            // Closing a sanitization order sanitizes its dispensers: the next one is six months later
            var orden = Valor<long>("SELECT id FROM ServiciosTecnicos WHERE cliente_id = @trejo AND esSanitizacionPlanificada = 1", new { trejo });
            Pedir("POST", "CerrarServicioTecnico", "servicioTecnicoId=" + orden, "tecnicoId=" + tecnico, "motivoDeCierreIds=1");
            var proxima = Valor<DateTime>("SELECT fechaProximaSanitizacion FROM Dispensers WHERE id = @d100", new { d100 });
            // D-100 was set up with 6 months between sanitizations, so its next date is today plus
            // 6 months.
            Assert.Equal(DalveDor.BackEnd.Common.Utilities.Misc.DateNow().Date.AddMonths(6), proxima.Date);
        }

        [Fact]
        public void MantenimientoEHistorialDelDispenser()
        {
            // A maintenance record without a dispenser is refused.
            Assert.Equal("Debe seleccionar el dispenser", Error(Pedir("POST", "CrearMantenimiento", "mantenimiento.accionPrincipal_ids=3")));
            // pasarAObservacion puts the dispenser under observation; the two valves at 150 each
            // become the parts cost.
            Assert.True((bool)Pedir("POST", "CrearMantenimiento", "mantenimiento.dispenser_id=" + d101, "mantenimiento.accionPrincipal_ids=3", "mantenimiento.tecnico_id=" + tecnico,
                "pasarAObservacion=true", "mantenimiento.actividadesYRepuestos[0].articulo_id=" + canilla, "mantenimiento.actividadesYRepuestos[0].cantidad=2",
                "mantenimiento.actividadesYRepuestos[0].costo=150")["success"]);
            var historial = Pedir("GET", "ObtenerMantenimientosPorDispenser", "dispenserId=" + d101)["mantenimientos"];
            // Parts cost is quantity × cost: 2 × 150 = 300.
            Assert.Equal(new object[] { "En observación", 300m }, new object[] { (string)historial.Single()["estadoDispenserActual"], (decimal)historial.Single()["costoRepuestos"] });
            var detalle = Pedir("GET", "ObtenerMantenimientoDeDispenser", "mantenimientoId=" + (long)historial.Single()["id"])["mantenimiento"];
            // The detail keeps the article of each activity or part as it was sent.
            Assert.Equal(canilla, (int)detalle["actividadesYRepuestos"].Single()["articulo_id"]);
        }

        [Fact]
        public void TallerNoFuncionalReparacionMedicionesYTransferencia()
        {
            // The workshop states follow a fixed order: not functional, then repair, then
            // measurements.
            Assert.True((bool)Pedir("POST", "MoverANoFuncional", "dispenserId=" + d101)["success"]);
            // Moving it to not functional a second time is refused.
            Assert.Equal("El dispenser D-101 ya es no funcional", Error(Pedir("POST", "MoverANoFuncional", "dispenserId=" + d101)));
            // Measurements are accepted only while the dispenser is being repaired.
            Assert.Equal("El dispenser D-101 no está en reparación", Error(Pedir("POST", "GuardarMedicionesDeDispenser", "dispenserId=" + d101,
                "mediciones[0].descripcionMedicion=Presión", "mediciones[0].valorMedicion=2")));
            Assert.True((bool)Pedir("POST", "IniciarReparacion", "dispenserId=" + d101)["success"]);
            // The workshop data now counts one dispenser being repaired.
            Assert.Equal(1, (int)Pedir("GET", "ObtenerDatosDeTaller")["data"]["cantidadEnReparacion"]);
            // Saving the measurements ends the repair.
            Assert.True((bool)Pedir("POST", "GuardarMedicionesDeDispenser", "dispenserId=" + d101, "mediciones[0].descripcionMedicion=Temperatura",
                "mediciones[0].valorMedicion=6", "mediciones[1].descripcionMedicion=Presión", "mediciones[1].valorMedicion=2")["success"]);
            var reparacion = Pedir("GET", "ObtenerMantenimientosPorDispenser", "dispenserId=" + d101)["mantenimientos"].Single();
            // The measurements are stored on a maintenance record that leaves the dispenser
            // Funcional, with 2 readings.
            Assert.Equal(new object[] { "Funcional", 2 }, new object[] { (string)reparacion["estadoDispenserActual"], reparacion["mediciones"].Count() });

            // A dispenser removed from a client arrives in transport and is transferred to the workshop
            Assert.Equal("El dispenser D-101 no está en transporte", Error(Pedir("POST", "TransferirDispenser", "dispenserId=" + d101)));
            // Location 4 marks D-100 as in transport, the same location a removed dispenser gets
            // in the closing test.
            Insertar("UPDATE Dispensers SET ubicacionActual_ids = 4 WHERE id = @d100", new { d100 });
            Assert.True((bool)Pedir("POST", "TransferirDispenser", "dispenserId=" + d100)["success"]);
            // After the transfer, D-100 is listed under observation in the workshop.
            Assert.Equal("D-100", (string)Pedir("GET", "ObtenerDatosDeTaller")["data"]["dispensersEnObservacion"].Single()["numeroInterno"]);
        }

        [Fact]
        public void TransferirElCostoDeUnMantenimientoALaCuentaDelCliente()
        {
            // The dispenser is installed (location 5) and the first client is set as both its
            // current and billing client, which the cost transfer reads.
            Insertar("UPDATE Dispensers SET clienteActual_id = @trejo, clienteFactura_id = @trejo, ubicacionActual_ids = 5 WHERE id = @d100", new { trejo, d100 });
            // A chargeable maintenance with client prices 700 and 450; these prices, not costs,
            // are what gets transferred.
            Pedir("POST", "CrearMantenimiento", "mantenimiento.dispenser_id=" + d100, "mantenimiento.accionPrincipal_ids=3", "mantenimiento.esCobrable=true",
                "mantenimiento.actividadesYRepuestos[0].articulo_id=" + reparacion, "mantenimiento.actividadesYRepuestos[0].cantidad=1", "mantenimiento.actividadesYRepuestos[0].precioAlCliente=700",
                "mantenimiento.actividadesYRepuestos[1].articulo_id=" + canilla, "mantenimiento.actividadesYRepuestos[1].cantidad=1", "mantenimiento.actividadesYRepuestos[1].precioAlCliente=450");
            var hoy = DalveDor.BackEnd.Common.Utilities.Misc.DateNow().ToString("dd/MM/yyyy");
            // Filters to today's pending, chargeable maintenance with client damage; only this
            // record matches.
            var id = (long)Pedir("POST", "BuscarMantenimientos", "fechaDesde=" + hoy, "fechaHasta=" + hoy, "soloPendientes=true", "soloConDañosDelCliente=true")["data"].Single()["id"];
            Assert.True((bool)Pedir("POST", "ValidarMantenimientosParaTransferenciaDeCostos", "idsMantenimientos[0]=" + id)["success"]);
            // The data names the billing client and splits the selectable lines into activities
            // and parts.
            var datos = Pedir("GET", "GetDataForTransferenciaDeCostos", "idsMantenimientos[0]=" + id)["data"];
            Assert.Equal("Panadería Trejo", (string)datos["clienteFacturacion"]["nombreCliente"]);
            var detalles = datos["actividades"].Concat(datos["repuestos"]).Select(d => (long)d["id"]).ToList();

            // Confirming with no line selected is refused.
            Assert.Equal("Debe seleccionar al menos una actividad o repuesto", Error(Pedir("POST", "ConfirmarTransferenciaDeCostos", "idsMantenimientos[0]=" + id, "tipo=1", "clienteId=" + trejo)));
            Assert.True((bool)Pedir("POST", "ConfirmarTransferenciaDeCostos", "idsMantenimientos[0]=" + id, "tipo=1", "clienteId=" + trejo,
                "idsDetallesMantenimientosSeleccionados[0]=" + detalles[0], "idsDetallesMantenimientosSeleccionados[1]=" + detalles[1])["success"]);
            // The client's last consumption movement shows 700 + 450 = 1150, since the client had
            // no earlier movements in this test.
            Assert.Equal(1150m, Valor<decimal>("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = @trejo ORDER BY id DESC LIMIT 1", new { trejo }));
            // Each transferred line is written as a sale item with type 8.
            Assert.Equal(2, Valor<int>("SELECT COUNT(*) FROM ArticulosXVentasEntregas WHERE tipoItem_id = 8"));
            // A maintenance whose cost was already transferred cannot be validated again.
            Assert.Equal("El costo del mantenimiento " + id + " ya fue transferido", Error(Pedir("POST", "ValidarMantenimientosParaTransferenciaDeCostos", "idsMantenimientos[0]=" + id)));
        }

        [Fact]
        public void ElHandheldCierraUnServicioConFirma()
        {
            var orden = NuevaOrden(trejo, 1, 1, "2026-03-10");
            // An arbitrary byte array sent as base64; the test only checks that the same bytes
            // come back from the stored file.
            var firma = Convert.ToBase64String(new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            // The handheld call has no session user; the mobile is identified by its code, and the
            // order, client, closing reason, signature and one dispenser maintenance are sent
            // together.
            Func<string, JObject> registrar = movil => sitio.Pedir("POST", "Sync", "RegistrarServicioTecnico", null, "identificadorMovil=" + movil,
                "servicioTecnico.ordenDeTrabajoServer_id=" + orden, "servicioTecnico.cliente_id=" + trejo, "servicioTecnico.comentarios=Cliente conforme",
                "servicioTecnico.motivoDeCierreId=1", "servicioTecnico.usuario_id=" + tecnico, "servicioTecnico.firma=" + firma, "servicioTecnico.firmante=Juan Trejo",
                "servicioTecnico.dispensers[0].dispenser_id=" + d100, "servicioTecnico.dispensers[0].mantenimiento.accionPrincipal_id=1",
                "servicioTecnico.dispensers[0].mantenimiento.usuario_id=" + tecnico).Json;

            // An unregistered code is refused and named in the status message.
            Assert.Equal("No existe el móvil con el código IMEI-2", (string)registrar("IMEI-2")["statusMessage"]);
            // The registered handheld gets status 0 on the first sync.
            Assert.Equal(0, (int)registrar("IMEI-1")["status"]);
            var st = Pedir("GET", "ObtenerServicioTecnico", "servicioTecnicoId=" + orden)["servicioTecnico"];
            // The sync closes the order and stores the handheld's comments as the closing
            // comments.
            Assert.Equal(new object[] { "Cerrado", "Cliente conforme" }, new object[] { (string)st["estadoServicioTecnico"], (string)st["comentariosDeCierre"] });
            // The stored signature path is relative to the database file's directory.
            var archivo = Path.Combine(Path.GetDirectoryName(BaseDeDatos.RutaDelArchivo), (string)st["archivoFirmaComprobanteDeServicio"]);
            // The file holds the decoded base64 bytes exactly.
            Assert.Equal(Convert.FromBase64String(firma), File.ReadAllBytes(archivo));
            // The dispenser in the sync is placed with the order's client.
            Assert.Equal(trejo, Valor<int>("SELECT clienteActual_id FROM Dispensers WHERE id = @d100", new { d100 }));
            // Sending the same order a second time gives status 1, not a second close.
            Assert.Equal(1, (int)registrar("IMEI-1")["status"]);
        }
    }
}
