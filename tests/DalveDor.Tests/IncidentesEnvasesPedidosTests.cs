/*
 * Drives the site's controllers end to end through Sitio, logged in as the administrator, to check
 * incidents, orders, route sheets, returnable-container loans and stock requests. xUnit builds a
 * new instance for each test, so the constructor's fixture runs before every test. The tests rely
 * on the ids that follow from the order of its requests: clients 1 to 3, routes 1 and 2, article
 * 1. The helpers wrap the repeated request shapes: Pedir returns the JSON body, Venta posts a
 * confirmed sale, Incidente saves a new incident, and Incidentes and Pendientes read lists back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalveDor.Tests
{
    public class IncidentesEnvasesPedidosTests
    {
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;

        /// <summary>
        /// Route 1 Norte with Ana (1) and Beto (2) on Monday, route 2 Sur; Carla (3) on no route; article 1 a returnable 20 l
        /// container. The culture is the site's (Web.config: es-AR).
        /// </summary>
        public IncidentesEnvasesPedidosTests()
        {
            // The culture is set before any request, so the day-first dates the tests send are
            // read the way the site reads them.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-AR");
            admin = sitio.IniciarSesion("admin", "admin");
            // Created in this order, Norte gets id 1 and Sur gets id 2, and both use repartidor 1.
            foreach (var reparto in new[] { "Norte", "Sur" })
                Pedir("POST", "Repartos", "SaveReparto", "nombreReparto=" + reparto, "codigoReparto=" + reparto, "repartidor_id=1");
            foreach (var cliente in new[] { "Ana", "Beto", "Carla" })
                Pedir("POST", "Clientes", "CrearNuevoCliente", "nombre=" + cliente, "tipoDeClienteId=1");
            // Ana and Beto go onto route 1 on day 1. Carla stays off every route, which the
            // replanning test relies on.
            Pedir("POST", "Repartos", "CambioMasivoRepartosDias", "clientes_id[0]=1", "clientes_id[1]=2", "dias_id[0]=1", "reparto_id=1", "mantenerOrden=false");
            // This is the only article, and every sale, loan and stock request below refers to it
            // as article 1.
            Pedir("POST", "Articulos", "GuardarArticulo", "ArticuloModelo.codigoInterno=B20", "ArticuloModelo.nombreArticulo=Bidón 20 l", "ArticuloModelo.rubro_ids=1",
                "ArticuloModelo.tipoEnvase_ids=1", "ArticuloModelo.tipoArticulo_ids=1", "ArticuloModelo.tipoDeIva_facturaA=5");
        }

        private JObject Pedir(string metodo, string controlador, string accion, params string[] campos)
        {
            return sitio.Pedir(metodo, controlador, accion, admin, campos).Json;
        }

        /// <summary>A sale of one container on fecha that lends (evento 1) or takes back (0) cantidad containers.</summary>
        private void Venta(int cliente, string fecha, int evento, int cantidad)
        {
            // Every sale sells one unit of article 1 on route 1, and its loan or return line
            // carries cantidad. A Codigo other than "0" fails the test at once.
            Assert.Equal("0", (string)Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", "conf.Cliente_id=" + cliente, "conf.Reparto_id=1",
                "conf.FechaVentaEntrega=" + fecha, "conf.ArticulosVendidos[0].Articulo_id=1", "conf.ArticulosVendidos[0].Cantidad=1",
                "conf.prestamosDevoluciones[0].articulo_id=1", "conf.prestamosDevoluciones[0].cantidad=" + cantidad,
                "conf.prestamosDevoluciones[0].eventoId=" + evento)["Codigo"]);
        }

        private JObject Incidente(params string[] campos)
        {
            // Puts incidente.id=0 and severity 2 in front of the caller's fields so that Save
            // creates a new incident. Updates call Save directly with the real id instead.
            return Pedir("POST", "Incidentes", "Save", new[] { "incidente.id=0", "incidente.severidad_ids=2" }.Concat(campos).ToArray());
        }

        private JArray Incidentes(params string[] filtros)
        {
            // The 2026 to 2030 window covers every date the tests use, so only the extra filters
            // decide what comes back.
            return (JArray)Pedir("POST", "Incidentes", "ObtenerIncidentes", new[] { "fechaDesde=01/01/2026", "fechaHasta=31/12/2030" }.Concat(filtros).ToArray())["incidentes"];
        }

        private JArray Pendientes(int cliente)
        {
            // Reads the client's original loan movements, which the tests use as the list of loans
            // still owed.
            return (JArray)Pedir("GET", "Envases", "ObtenerDatosDeEnvasesParaMovimientos", "clienteId=" + cliente)["movimientosOriginales"];
        }

        [Fact]
        public void BuscarIncidentes_PorFiltrosYLosAbiertosDelUsuario()
        {
            Incidente("incidente.cliente_id=1", "incidente.titulo=Pide bidones", "incidente.tipoIncidente_ids=1", "incidente.usuarioResponsable_id=1");
            Incidente("incidente.cliente_id=3", "incidente.titulo=Coordenadas", "incidente.tipoIncidente_ids=10", "incidente.grupoResponsable_ids=2");

            // The search screen's data lists only Pide bidones, the incident given a responsible
            // user, and not the one given to group 2.
            var datos = sitio.Pedir("GET", "Incidentes", "GetDataForBuscarIncidentes", admin).Json;
            Assert.Equal(new[] { "Pide bidones" }, datos["incidentes"].Select(i => (string)i["titulo"]));
            Assert.Equal(new[] { "Coordenadas" }, Incidentes("tipoIncidente=10").Select(i => (string)i["titulo"]));
            // The name of group 2, Llamar al cliente, comes back as grupoResponsable.
            Assert.Equal(new[] { "Coordenadas Llamar al cliente" }, Incidentes("grupoId=2").Select(i => i["titulo"] + " " + i["grupoResponsable"]));
            // Filtering by client 1 and state 1 finds the incident just created, so a new incident
            // starts in state 1.
            Assert.Equal(new[] { "Pide bidones" }, Incidentes("cliente=1", "estadoIncidente=1").Select(i => (string)i["titulo"]));
            // Only one of the two incidents has a responsible user, and the user's open list has
            // exactly one entry.
            Assert.Single(Pedir("GET", "Incidentes", "ObtenerIncidentesAbiertosDelUsuario")["incidentes"]);
            // An incident made today is found up to today
            var hoy = DalveDor.BackEnd.Common.Utilities.Misc.DateNow().ToString("dd/MM/yyyy");
            // With from and to both set to today, both incidents come back, which shows the range
            // compares dates and not times.
            Assert.Equal(2, ((JArray)Pedir("POST", "Incidentes", "ObtenerIncidentes", "fechaDesde=" + hoy, "fechaHasta=" + hoy)["incidentes"]).Count);
        }

        [Fact]
        public void CrearYModificarIncidente_UnPedidoHaceSuPedido_YElTituloEsObligatorio()
        {
            // Sending pedido fields along with the incident also creates order 1 for client 1.
            var creado = Incidente("incidente.cliente_id=1", "incidente.titulo=Pide bidones", "incidente.tipoIncidente_ids=1", "pedido.comentarios=2 bidones");
            Assert.Equal(0, (int)creado["Resultado"]);
            var id = (long)creado["incidente"]["id"];
            // The update changes the title, raises severity to 3 and sets an estimated close date.
            // The check below reads severity 3 back as Alta, with the order id kept.
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "Save", "incidente.id=" + id, "incidente.cliente_id=1", "incidente.titulo=Pide 3 bidones",
                "incidente.tipoIncidente_ids=1", "incidente.severidad_ids=3", "incidente.fechaCierreEstimado=20/12/2026")["Resultado"]);

            var incidente = Pedir("POST", "Incidentes", "ObtenerIncidenteViewById", "id=" + id)["incidente"];
            Assert.Equal("Pide 3 bidones Alta 1", incidente["titulo"] + " " + incidente["severidad"] + " " + incidente["pedido_id"]);
            Assert.Equal("Ana", (string)Pedir("GET", "Pedidos", "ObtenerPedidoView", "pedidoId=1")["Pedido"]["nombreCliente"]);
            // An empty title is refused even though no client is given either. The second call,
            // which has a title but no client, gets the client error instead.
            Assert.Equal("El título del incidente es obligatorio", (string)Incidente("incidente.titulo=", "incidente.tipoIncidente_ids=1")["MensjeError"]);
            Assert.Equal("El pedido debe ser de un cliente", (string)Incidente("incidente.titulo=Sin cliente", "incidente.tipoIncidente_ids=1")["MensjeError"]);

            // An order planned on creation goes onto its route and date as a replanning does
            var planificado = new[] { "incidente.cliente_id=2", "incidente.titulo=Planificado", "incidente.tipoIncidente_ids=1", "pedido.asignarHojaDeRuta=true", "pedido.reparto_id=2" };
            // Planning is refused without fechaPlanificadaAtencion, even when a route is given.
            Assert.Equal("Si se planifica el pedido debe seleccionar una fecha y un reparto", (string)Incidente(planificado)["MensjeError"]);
            // This date is sent year first, unlike the other dates. The resulting order 2 is
            // planned on route 2, Sur.
            Incidente(planificado.Concat(new[] { "pedido.fechaPlanificadaAtencion=2026-12-15" }).ToArray());
            Assert.Equal("Sur", (string)Pedir("GET", "Pedidos", "ObtenerPedidoView", "pedidoId=2")["Pedido"]["repartoPlanifiicado"]);
        }

        [Fact]
        public void AbrirIncidente_ConSuServicioTecnicoYSuSolicitudDeCoordenadas()
        {
            // Type 2 with servicioTecnico fields creates a technical service for client 2 linked
            // to incident 1. Type 10 creates a coordinates request for client 3 linked to incident
            // 2.
            Incidente("incidente.cliente_id=2", "incidente.titulo=Pierde agua", "incidente.tipoIncidente_ids=2", "incidente.subTipoIncidente_ids=9",
                "servicioTecnico.sintoma_ids=99", "servicioTecnico.comentarios=Gotea");
            Incidente("incidente.cliente_id=3", "incidente.titulo=Coordenadas", "incidente.tipoIncidente_ids=10", "incidente.subTipoIncidente_ids=100");

            // The linked ids are read from the incident view rather than assumed.
            var servicioId = Pedir("POST", "Incidentes", "ObtenerIncidenteViewById", "id=1")["incidente"]["servicioTecnico_id"];
            var servicio = Pedir("POST", "Incidentes", "ObtenerServicioTecnico", "id=" + servicioId)["servicioTecnico"];
            Assert.Equal("Gotea 2", servicio["comentarios"] + " " + servicio["cliente_id"]);
            var solicitud = Pedir("POST", "Incidentes", "ObtenerIncidenteViewById", "id=2")["incidente"]["solTomaCoordenadas_id"];
            Assert.Equal(3, (int)Pedir("GET", "Incidentes", "ObtenerSolicitudDeCoordenadas", "solicitudId=" + solicitud)["solicitud"]["cliente_id"]);
            // ObtenerIncidenteById returns the incident itself, apart from the view used above.
            Assert.Equal("Pierde agua", (string)Pedir("POST", "Incidentes", "ObtenerIncidenteById", "id=1")["incidente"]["titulo"]);
        }

        [Fact]
        public void CambiarEstadoAprobarYEliminar_SoloSeApruebaLoPendienteDeAprobacion()
        {
            // A new incident of type 8 is not pending approval, so approving it is refused until
            // state 6 sets esParaAprobacion.
            Incidente("incidente.cliente_id=1", "incidente.titulo=Baja", "incidente.tipoIncidente_ids=8");
            Assert.Equal("El incidente 1 no está pendiente de aprobación", (string)Pedir("POST", "Incidentes", "AprobarIncidente", "incidenteId=1", "esAprobacion=true")["MensjeError"]);
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "CambiarEstadoIncidente", "incidenteId=1", "nuevoEstadoId=6")["Resultado"]);
            Assert.True((bool)Incidentes().Single()["esParaAprobacion"]);
            // Approval moves the incident to Abierto.
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "AprobarIncidente", "incidenteId=1", "esAprobacion=true")["Resultado"]);
            Assert.Equal("Abierto", (string)Incidentes().Single()["estadoIncidente"]);

            // State 5 fills fechaCierreReal. ToObject turns a JSON null into null, so NotNull
            // checks that a date was stored.
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "CambiarEstadoIncidente", "incidenteId=1", "nuevoEstadoId=5")["Resultado"]);
            Assert.NotNull(Incidentes().Single()["fechaCierreReal"].ToObject<object>());
            // After deletion the incident is gone from the list, and deleting it again reports it
            // missing by id.
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "Delete", "id=1")["Resultado"]);
            Assert.Empty(Incidentes());
            Assert.Equal("No existe el incidente 1", (string)Pedir("POST", "Incidentes", "Delete", "id=1")["MensjeError"]);
        }

        [Fact]
        public void ReasignarResponsable_AUnUsuarioYUnGrupo()
        {
            Incidente("incidente.cliente_id=1", "incidente.titulo=Llamar", "incidente.tipoIncidente_ids=50", "incidente.usuarioResponsable_id=1");
            // Role 120 makes the new user appear among the responsables offered.
            var usuario = (int)Pedir("POST", "Usuarios", "Save", "usuario.nombreApellido=Irene Paz", "usuario.userName=ipaz", "usuario.password=x",
                "usuario.activo=true", "roles[0].rol_id=120")["usuario"]["id"];
            Assert.Contains("Irene Paz", Pedir("GET", "Incidentes", "ObtenerResponsables")["usuarios"].Select(u => (string)u["nombreApellido"]));

            // One call can set both a user and group 2, and the list then shows both names.
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "AsignarNuevoResponsable", "incidenteId=1", "usuarioId=" + usuario, "grupoIds=2")["Resultado"]);
            var incidente = Incidentes().Single();
            Assert.Equal("Irene Paz Llamar al cliente", incidente["usuarioResponsable"] + " " + incidente["grupoResponsable"]);
            // Empty values for both the user and the group are refused.
            Assert.Equal("Debe seleccionar un responsable o un grupo de responsables",
                (string)Pedir("POST", "Incidentes", "AsignarNuevoResponsable", "incidenteId=1", "usuarioId=", "grupoIds=")["MensjeError"]);
        }

        [Fact]
        public void ReplanificarPedido_EntraEnLaHojaDeRutaOSePlanifica_YSePuedeBuscarElPedido()
        {
            // Carla is on no route, so her order has nowhere to go until it is replanned.
            Incidente("incidente.cliente_id=3", "incidente.titulo=No lo visitaron", "incidente.tipoIncidente_ids=1", "incidente.subTipoIncidente_ids=2");
            // 14/12/2026 is a Monday, the day route 1's clients were given, and this sheet gets id
            // 1.
            Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", "fechaGeneracion=14/12/2026", "repartoId=1");

            // Replanning onto the route and date of an existing sheet returns 1. Carla then
            // appears on sheet 1 marked esPedido, and the order search shows Norte and sheet 1.
            Assert.Equal(1, (int)Pedir("POST", "Incidentes", "ReplanificarIncidentePedido", "incidenteId=1", "nuevaFecha=14/12/2026", "nuevoRepartoId=1")["resultadoPlanificacion"]);
            var carla = Pedir("GET", "HojasDeRuta", "ObtenerClientesDeHojaDeRuta", "hojaDeRutaId=1")["clientes"].Single(c => (int)c["cliente_id"] == 3);
            Assert.True((bool)carla["esPedido"]);
            var pedido = Pedir("POST", "Pedidos", "BucarPedidos", "desde=01/01/2026", "hasta=31/12/2030")["Pedidos"].Single();
            Assert.Equal("Carla Norte 1", pedido["nombreCliente"] + " " + pedido["repartoPlanifiicado"] + " " + pedido["hojaDeRuta_id"]);

            // Moved to a route with no sheet yet: planned for it, and off the sheet it was put on
            Assert.Equal(0, (int)Pedir("POST", "Incidentes", "ReplanificarIncidentePedido", "incidenteId=1", "nuevaFecha=15/12/2026", "nuevoRepartoId=2")["resultadoPlanificacion"]);
            // Replanning to route 2 on 15/12 returns 0. Carla leaves sheet 1 and appears in route
            // 2's plans for that date.
            Assert.DoesNotContain(3, Pedir("GET", "HojasDeRuta", "ObtenerClientesDeHojaDeRuta", "hojaDeRutaId=1")["clientes"].Select(c => (int)c["cliente_id"]));
            Assert.Equal(3, (int)Pedir("POST", "Repartos", "BuscarPlanificaciones", "repartoId=2", "fecha=15/12/2026")["Data"].Single()["cliente_id"]);
            Assert.Equal("Sur", (string)Pedir("GET", "Pedidos", "ObtenerPedidoView", "pedidoId=1")["Pedido"]["repartoPlanifiicado"]);
            // An unknown route is reported by its id.
            Assert.Equal("No existe el reparto 9",
                (string)Pedir("POST", "Incidentes", "ReplanificarIncidentePedido", "incidenteId=1", "nuevaFecha=15/12/2026", "nuevoRepartoId=9")["MensjeError"]);
        }

        [Fact]
        public void PedidosYSolicitudesDeStock_DatosDeLasPantallas()
        {
            Assert.Equal(2, Pedir("GET", "Pedidos", "GetModelFor_Index")["HojasDeRutas"].Count());
            Assert.Equal(2, Pedir("GET", "Envases", "GetDataForSolicitudesDeStock")["TiposDeSolicitudesDeStock"].Count());
            // A missing order is reported under Mensaje, not under the MensjeError key the
            // incident actions use.
            Assert.Equal("No existe el pedido 7", (string)Pedir("GET", "Pedidos", "ObtenerPedidoView", "pedidoId=7")["Mensaje"]);
        }

        [Fact]
        public void CrearSolicitudParaCompensarPrestamo_NoMasDeLoAdeudado()
        {
            // Beto borrows 2 containers on 8 December, so a request for 3 is more than he owes and
            // is refused, while 2 is accepted.
            Venta(2, "08/12/2026", 1, 2);
            Assert.Equal("El cliente adeuda 2 envases de ese artículo",
                (string)Pedir("POST", "Envases", "CrearSolicitudDeStockParaCompenzarPrestamo", "articuloId=1", "clienteId=2", "cantidad=3", "motivoId=0")["mensajeError"]);
            Assert.Equal(0, (int)Pedir("POST", "Envases", "CrearSolicitudDeStockParaCompenzarPrestamo", "articuloId=1", "clienteId=2", "cantidad=2", "motivoId=0")["codigoError"]);
            // The new request is pending under route 1, with Beto's name, type Alta and quantity
            // 2.
            var solicitud = Pedir("GET", "Envases", "ObtenerSolicitudesDeStock", "estadoId=1", "repartoId=1")["solicitudesStock"].Single();
            Assert.Equal("Beto Alta Pendiente 2", solicitud["nombreCliente"] + " " + solicitud["tipoSolicitud"] + " " + solicitud["estadoSolicitud"] + " " + solicitud["cantidad"]);
        }

        [Fact]
        public void AprobarYCancelarSolicitudes_LaAprobadaSaldaElPrestamo()
        {
            // Ana owes 1 and Beto owes 2. The first request, id 1, is Beto's and the second, id 2,
            // is Ana's.
            Venta(1, "01/12/2026", 1, 1);
            Venta(2, "08/12/2026", 1, 2);
            Pedir("POST", "Envases", "CrearSolicitudDeStockParaCompenzarPrestamo", "articuloId=1", "clienteId=2", "cantidad=2", "motivoId=0");
            Pedir("POST", "Envases", "CrearSolicitudDeStockParaCompenzarPrestamo", "articuloId=1", "clienteId=1", "cantidad=1", "motivoId=0");

            // Request 1 is approved alone and request 2 is cancelled through the batch endpoint.
            // After that, both endpoints refuse to approve request 2 because it is no longer
            // pending.
            Assert.Equal(0, (int)Pedir("POST", "Envases", "ConfirmarSolicitudDeStock", "solicitudId=1", "aprobada=true")["codigoError"]);
            Assert.Equal(0, (int)Pedir("POST", "Envases", "ConfirmarSolicitudesDeStock", "idsSolicitudes[0]=2", "aprobada=false")["codigoError"]);
            Assert.Equal("La solicitud de stock 2 no está pendiente",
                (string)Pedir("POST", "Envases", "ConfirmarSolicitudDeStock", "solicitudId=2", "aprobada=true")["mensajeError"]);
            Assert.Equal("La solicitud de stock 2 no está pendiente",
                (string)Pedir("POST", "Envases", "ConfirmarSolicitudesDeStock", "idsSolicitudes[0]=2", "aprobada=true")["mensajeError"]);
            Assert.Equal(new[] { "Aprobado", "Cancelado" },
                Pedir("GET", "Envases", "ObtenerSolicitudesDeStock")["solicitudesStock"].Select(s => (string)s["estadoSolicitud"]));
            // The approved request settles Beto's loan, while Ana's cancelled request leaves her
            // loan owed.
            Assert.Empty(Pendientes(2));
            Assert.Single(Pendientes(1));
        }

        [Fact]
        public void AprobarSolicitud_DevueltoEntretanto_NoDevuelveDeMas()
        {
            // Ana borrows 2, asks to compensate 2 and then returns 1 before approval. Approving
            // would return more than she owes, so it is refused with both counts.
            Venta(1, "01/12/2026", 1, 2);
            Pedir("POST", "Envases", "CrearSolicitudDeStockParaCompenzarPrestamo", "articuloId=1", "clienteId=1", "cantidad=2", "motivoId=0");
            Venta(1, "09/12/2026", 0, 1);
            Assert.Equal("El cliente adeuda 1 envases de ese artículo y la solicitud es de 2",
                (string)Pedir("POST", "Envases", "ConfirmarSolicitudDeStock", "solicitudId=1", "aprobada=true")["mensajeError"]);
        }

        [Fact]
        public void PrestamosDeCliente_PendientesSaldosYMovimientos()
        {
            // A single loan of 3 shows 3 owed in both the original and the accumulated movements,
            // and as stockTemporal in the pending list.
            Venta(1, "01/12/2026", 1, 3);
            var datos = Pedir("GET", "Envases", "ObtenerDatosDeEnvasesParaMovimientos", "clienteId=1");
            Assert.Equal(3, (int)datos["movimientosOriginales"].Single()["cantidadAdeudada"]);
            Assert.Equal(3, (int)datos["movimientosAcumulados"].Single()["cantidadAdeudada"]);
            Assert.Equal(3, (int)Pedir("GET", "Envases", "ObtenerPrestamosPendientes", "clienteId=1")["prestados"].Single()["stockTemporal"]);
            // The movement search for 1 December returns the loan as Préstamo, and an empty desde
            // gives codigoError 1.
            var movimientos = Pedir("POST", "Envases", "ObtenerPrestamosDevolucionesDeCliente", "cliente_id=1", "desde=01/12/2026", "hasta=01/12/2026");
            Assert.Equal("Préstamo", (string)movimientos["movimientosPrestamosDevolucionesSaldos"].Single()["evento"]);
            Assert.Equal(1, (int)Pedir("POST", "Envases", "ObtenerPrestamosDevolucionesDeCliente", "cliente_id=1", "desde=", "hasta=01/12/2026")["codigoError"]);
        }

        [Fact]
        public void ActualizarPrestamos_DevolucionesAlPrestamoMasAntiguo_YLasAlarmasDeLaHoja()
        {
            // Ana borrows 3, then 2, then returns 4. ActualizarPrestamos applies the return to the
            // oldest loan first. The loan of 3 gets all 3 back and owes 0. The loan of 2 gets the
            // remaining 1 and owes 1. The return row shows no amount owed and points at loan 1.
            Venta(1, "01/12/2026", 1, 3);
            Venta(1, "05/12/2026", 1, 2);
            Venta(1, "08/12/2026", 0, 4);
            Assert.Equal(0, (int)Pedir("GET", "Envases", "ActualizarPrestamos")["codigoError"]);

            var prestamos = Pedir("POST", "Envases", "ObtenerPrestamosDevolucionesDeCliente", "cliente_id=1", "desde=01/12/2026", "hasta=31/12/2026")["movimientosPrestamosDevolucionesSaldos"];
            Assert.Equal(new[] { "Préstamo 3 0", "Préstamo 1 1", "Devolución 4 " },
                prestamos.Select(p => p["evento"] + " " + p["cantidadDevueltos"] + " " + p["cantidadAdeudada"]));
            Assert.Equal(1, (int)prestamos[2]["prestamo_id"]);

            // The Monday sheet for route 1 raises one alarm, for the 1 container Ana still owes.
            Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", "fechaGeneracion=14/12/2026", "repartoId=1");
            var alarmas = Pedir("GET", "Envases", "ObtenerPrestamosParaDeHojaDeRuta", "hojaDeRutaId=1")["prestamos"];
            Assert.Equal("Ana 1", alarmas.Single()["cliente"] + " " + alarmas.Single()["cantidadAdeudada"]);
        }
    }
}
