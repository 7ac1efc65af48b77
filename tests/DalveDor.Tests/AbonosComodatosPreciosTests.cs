/*
 * Drives the web UI's controllers end to end for client subscriptions (abonos), loans (comodatos),
 * purchase orders, dispensers, prices, bulk price changes, monthly charges and allowance
 * consumption. Each fact logs in as admin, sends form fields through sitio.Pedir with that
 * session, then checks the JSON or view model returned and, where no screen shows the effect,
 * reads the tables directly with Valor. xUnit builds a new instance for each fact, so the
 * constructor's client and two articles are inserted again for every test. Several checks read one
 * value from a whole table, so they expect only that fact's rows to be there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Unity;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    public class AbonosComodatosPreciosTests
    {
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        private readonly int cliente, agua, soda;

        public AbonosComodatosPreciosTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            // The client gets client type 1, which the bulk price test selects with
            // tipoDeCliente=1. The articles' precioMaximo is the price reported with origin
            // ArticuloLista when no list or special price applies, as the Vaso row at 5 shows in
            // the price test.
            cliente = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids) VALUES ('Juan Pérez', '2026-01-01', 1)");
            agua = Insertar("INSERT INTO Articulos (nombreArticulo, precioMaximo) VALUES ('Bidón 20 l', 100)");
            soda = Insertar("INSERT INTO Articulos (nombreArticulo, precioMaximo) VALUES ('Sifón', 50)");
        }

        /// <summary>A row as the screens of the other areas (clients, articles, dispensers, price lists) would add it.</summary>

        private T Modelo<T>(string controlador, string accion, params string[] campos)
        {
            // Only for actions that render a view: the result is cast to ViewResult, so a JSON or
            // redirect result throws InvalidCastException here instead of returning a model.
            return (T)((ViewResult)sitio.Pedir("GET", controlador, accion, admin, campos).Resultado).Model;
        }

        private long CrearAbono(string leyenda, decimal precio)
        {
            // Creates a subscription for the constructor's client with a fixed start date and one
            // unit, fails the test unless Codigo is the string "0", and returns the new Id as a
            // long. Other actions on the same controller answer Codigo as an int, so the casts
            // differ by action.
            var r = sitio.Pedir("POST", "AbonosCliente", "Create", admin, "Cliente_id=" + cliente, "AbonoModelo.leyendaFactura=" + leyenda,
                "AbonoModelo.precio=" + precio, "AbonoModelo.fechaVigencia=2026-01-01", "AbonoModelo.cantidadAbonos=1").Json;
            Assert.Equal("0", (string)r["Codigo"]);
            return (long)r["Id"];
        }

        private long AgregarArticulo(long abono, int articulo, int cantidad)
        {
            // Every article line gets precioExcendente 80, which the bulk change test expects to
            // become 88 after a 10% rise.
            var r = sitio.Pedir("POST", "AbonosCliente", "AgregarArticulo", admin, "Abono_id=" + abono, "ArticuloModelo.articulo_id=" + articulo,
                "ArticuloModelo.cantidad=" + cantidad, "ArticuloModelo.precioExcendente=80").Json;
            Assert.Equal("0", (string)r["Codigo"]);
            return (long)r["Id"];
        }

        [Fact]
        public void Abonos_DosConDosArticulos_EdicionQuitaYDispenser()
        {
            // Both subscriptions get 4 of the water article and 2 of the siphon, so the line
            // counts at the end (2 and 1) show that only abono2's siphon line was removed.
            var abono1 = CrearAbono("Abono familiar", 1000);
            var abono2 = CrearAbono("Abono oficina", 2000);
            foreach (var abono in new[] { abono1, abono2 })
            {
                AgregarArticulo(abono, agua, 4);
                AgregarArticulo(abono, soda, 2);
            }
            // Posting Create with AbonoModelo.id and no Cliente_id updates abono1 in place: the
            // client's list read later still has two subscriptions, priced 1200 and 2000.
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "Create", admin, "AbonoModelo.id=" + abono1, "AbonoModelo.leyendaFactura=Abono familiar",
                "AbonoModelo.precio=1200", "AbonoModelo.fechaVigencia=2026-01-01", "AbonoModelo.cantidadAbonos=1").Json["Codigo"]);
            Assert.Equal("Abono oficina", Modelo<AbonosCliente_Create>("AbonosCliente", "Edit", "id=" + abono2).AbonoModelo.leyendaFactura);
            // The anonymous object's property names fill the @abono2 and @soda parameters, in
            // Dapper's manner.
            var item = Valor<long>("SELECT id FROM ArticulosXAbono WHERE abono_id = @abono2 AND articulo_id = @soda", new { abono2, soda });
            Assert.Equal(soda, Modelo<AbonosCliente_AgregarArticulo>("AbonosCliente", "ModificarArticuloAbono", "id=" + item).ArticuloModelo.articulo_id);
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "EliminarArticuloDeAbono", admin, "articuloAbono_id=" + item).Json["Codigo"]);

            var dispenser = Insertar("INSERT INTO Dispensers (numeroInterno) VALUES ('D-1')");
            // This action answers Codigo as an int, unlike Create and EliminarArticuloDeAbono,
            // which answer a string.
            Assert.Equal(0, (int)sitio.Pedir("POST", "AbonosCliente", "AsignarDispenserAAbono", admin, "abono_id=" + abono1, "dispenser_id=" + dispenser, "cliente_id=" + cliente).Json["Codigo"]);
            var abonos = Modelo<Cliente_EditAbono>("Clientes", "EditAbonos", "id=" + cliente).AbonosClientes;
            // The list comes back in creation order: abono1, edited to 1200, is first, so
            // abonos[0] is the one holding the dispenser.
            Assert.Equal(new[] { 1200m, 2000m }, abonos.Select(a => a.precio));
            Assert.Equal(new[] { 2, 1 }, abonos.Select(a => a.Articulos.Count));
            Assert.Equal("D-1", abonos[0].DispensersAsociados.Single().numeroInterno);

            Assert.Equal(0, (int)sitio.Pedir("POST", "AbonosCliente", "QuitarAsignacionDeDispenser", admin, "dispenser_id=" + dispenser).Json["Codigo"]);
            Assert.Empty(Modelo<Cliente_EditAbono>("Clientes", "EditAbonos", "id=" + cliente).AbonosClientes[0].DispensersAsociados);
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "EliminarAbono", admin, "abono_id=" + abono2).Json["Codigo"]);
            Assert.Single(Modelo<Cliente_EditAbono>("Clientes", "EditAbonos", "id=" + cliente).AbonosClientes);

            // This request has no leyendaFactura and no cantidadAbonos; the answer is Codigo "1"
            // with a message naming the missing legend.
            var sinLeyenda = sitio.Pedir("POST", "AbonosCliente", "Create", admin, "Cliente_id=" + cliente, "AbonoModelo.precio=10", "AbonoModelo.fechaVigencia=2026-01-01").Json;
            Assert.Equal("1", (string)sinLeyenda["Codigo"]);
            Assert.Equal("La leyenda de factura del abono es obligatoria", (string)sinLeyenda["Mensaje"]);
        }

        [Fact]
        public void Comodatos_AltaEdicionYDesactivacion_PasaALosInactivos()
        {
            // One loan per article, 2 units at 150.5 each. Comodato_id comes back as a string, and
            // the list keeps creation order, so ids[0] is the water loan and ids[1] the siphon.
            var ids = new[] { agua, soda }.Select(articulo => (string)sitio.Pedir("POST", "Comodatos", "CreateFromCliente", admin, "Cliente_id=" + cliente,
                "ComodatoModel.articulo_id=" + articulo, "ComodatoModel.cantidad=2", "ComodatoModel.precio=150.5").Json["Comodato_id"]).ToList();
            var edicion = sitio.Pedir("POST", "Comodatos", "EditFromCliente", admin, "ComodatoModel.id=" + ids[0], "ComodatoModel.cantidad=3",
                "ComodatoModel.precio=160", "ComodatoModel.observaciones=dos más").Json;
            Assert.Equal("El comodato ha sido modificado exitósamente", (string)edicion["Mensaje"]);
            Assert.Equal("Bidón 20 l", Modelo<Comodato_Cliente_Edit>("Comodatos", "EditFromCliente", "comodato_id=" + ids[0]).articuloSeleccionado);
            var desactivar = sitio.Pedir("POST", "Comodatos", "DesactivarComodato", admin, "comodato_id=" + ids[1]).Json;
            Assert.Equal("El comodato ha sido desactivado exitósamente", (string)desactivar["Mensaje"]);

            // After the edit and the deactivation, the active list holds only the water loan with
            // its edited 3 and 160, and the inactive list the siphon with a deactivation date.
            var pantalla = Modelo<Cliente_Comodato>("Clientes", "EditComodatos", "id=" + cliente);
            Assert.Equal(3m, pantalla.ComodatosDelCliente_Activos.Single().cantidad);
            Assert.Equal(160m, pantalla.ComodatosDelCliente_Activos.Single().precio);
            Assert.Equal("Sifón", pantalla.ComodatosDelCliente_NoActivos.Single().nombreArticulo);
            Assert.NotNull(pantalla.ComodatosDelCliente_NoActivos.Single().fechaInactivo);
            // The client card lists the active loan only, as quantity then article name.
            Assert.Equal("3 Bidón 20 l", (string)sitio.Pedir("GET", "Clientes", "ObtenerDetallesDeCliente", admin, "clienteId=" + cliente).Json["data"]["comodatos"].Single());

            var sinCantidad = sitio.Pedir("POST", "Comodatos", "CreateFromCliente", admin, "Cliente_id=" + cliente, "ComodatoModel.articulo_id=" + agua).Json;
            // Missing cantidad and precio is refused with Resultado "1"; this action names its
            // status Resultado, not Codigo.
            Assert.Equal("1", (string)sinCantidad["Resultado"]);
        }

        [Fact]
        public void OrdenesDeCompra_AltaEdicionYSeparacionActivasInactivas()
        {
            var comodato = (string)sitio.Pedir("POST", "Comodatos", "CreateFromCliente", admin, "Cliente_id=" + cliente, "ComodatoModel.articulo_id=" + agua,
                "ComodatoModel.cantidad=1").Json["Comodato_id"];
            // orden1 is of item type 3 with the siphon, a loan link and estado 2; orden2 is of
            // item type 2, tied to the loan with estado 1, and is edited further down to estado 3
            // and price 95.
            var orden1 = (string)sitio.Pedir("POST", "OrdenesDeCompra", "CreateFromCliente", admin, "Cliente_id=" + cliente, "OrdenModel.tipoItemOrdenDeCompra_ids=3",
                "OrdenModel.articulo_id=" + soda, "OrdenModel.articuloComodato_id=" + comodato, "OrdenModel.vigenciaXCantidad=true", "OrdenModel.cantidadVigencia=10",
                "OrdenModel.precioPactado=45", "OrdenModel.estadoOrdenCompra_ids=2").Json["Orden_id"];
            var orden2 = (string)sitio.Pedir("POST", "OrdenesDeCompra", "CreateFromCliente", admin, "Cliente_id=" + cliente, "OrdenModel.tipoItemOrdenDeCompra_ids=2",
                "OrdenModel.articuloComodato_id=" + comodato, "OrdenModel.precioPactado=90", "OrdenModel.estadoOrdenCompra_ids=1").Json["Orden_id"];
            var edicion = Modelo<OrdenesDeCompra_Cliente_Create>("OrdenesDeCompra", "EditFromCliente", "orden_id=" + orden2).OrdenModel;
            // The loan id is compared as a number because the create action returned it as a
            // string.
            Assert.Equal(long.Parse(comodato), edicion.articuloComodato_id);
            Assert.Equal("0", (string)sitio.Pedir("POST", "OrdenesDeCompra", "EditFromCliente", admin, "OrdenModel.id=" + orden2, "OrdenModel.tipoItemOrdenDeCompra_ids=2",
                "OrdenModel.articuloComodato_id=" + comodato, "OrdenModel.precioPactado=95", "OrdenModel.estadoOrdenCompra_ids=3").Json["Status"]);

            // Traced: estado 2 keeps orden1 among the active orders, and estado 3 moves orden2 to
            // the inactive ones with its new price 95. orden1's loan link, though posted, reads
            // back null.
            var pantalla = Modelo<Cliente_OrdenesDeCompra>("Clientes", "EditOrdenes", "id=" + cliente);
            var activa = pantalla.OrdenesDeCompra_Activas.Single();
            Assert.Equal(orden1, activa.id.ToString());
            Assert.Null(activa.articuloComodato_id);
            Assert.Equal("Sifón", activa.nombreArticuloLista);
            Assert.Equal(95m, pantalla.OrdenesDeCompra_Inactivas.Single().precioPactado);

            var sinArticulo = sitio.Pedir("POST", "OrdenesDeCompra", "CreateFromCliente", admin, "Cliente_id=" + cliente, "OrdenModel.tipoItemOrdenDeCompra_ids=1",
                "OrdenModel.estadoOrdenCompra_ids=1").Json;
            // An order with neither article nor loan gets Status "1".
            Assert.Equal("1", (string)sinArticulo["Status"]);
            // The order screen's own deactivation of a loan reaches the loans service
            var desactivar = sitio.Pedir("POST", "OrdenesDeCompra", "DesactivarComodato", admin, "comodato_id=" + comodato).Json;
            Assert.Equal("El comodato ha sido desactivado exitósamente", (string)desactivar["Mensaje"]);
        }

        [Fact]
        public void DispensersDelCliente_AsignacionConRegistro()
        {
            var dispenser = Insertar("INSERT INTO Dispensers (numeroInterno) VALUES ('D-7')");
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "AsignarDispenserACliente", admin, "dispenser_id=" + dispenser, "cliente_id=" + cliente).Json["result"]);
            var asignado = Modelo<Cliente_EditDispensers>("Clientes", "EditDispensers", "id=" + cliente).DispensersCliente.Single();
            Assert.Equal("D-7", asignado.numeroInterno);
            Assert.Equal("Juan Pérez", asignado.nombreCliente);
            // The assignment writes exactly one log row for the client whose message holds DIS-
            // followed by the dispenser id.
            Assert.Equal(1, Valor<int>("SELECT COUNT(*) FROM Logs WHERE entidadId = @cliente AND mensaje LIKE '%DIS-" + dispenser + "%'", new { cliente }));
            // The test takes dispenser id 999 to be absent; assigning it answers result 1.
            Assert.Equal(1, (int)sitio.Pedir("POST", "Clientes", "AsignarDispenserACliente", admin, "dispenser_id=999", "cliente_id=" + cliente).Json["result"]);
        }

        [Fact]
        public void Precios_EspecialYLista_ConSuOrigen()
        {
            var lista = Insertar("INSERT INTO ListasDePrecios (nombre, fechaAlta, usuarioAlta_id) VALUES ('Mayorista', '2026-01-01', 1)");
            // The list prices water at 90 and siphon at 45; the special price of 85.5 set for
            // water below is expected to win over the list's 90.
            Insertar("INSERT INTO ArticulosDeListaDePrecio (articulo_id, listaDePrecio_id, precio) VALUES (@agua, @lista, 90), (@soda, @lista, 45)", new { agua, soda, lista });
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "AsignarListaDePrecio", admin, "clienteId=" + cliente, "listaId=" + lista).Json["result"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "GuardarPrecioEspecial", admin, "precio.cliente_id=" + cliente, "precio.articulo_id=" + agua, "precio.precio=85.5").Json["result"]);
            var datos = sitio.Pedir("GET", "Clientes", "GetDataForPreciosDeCliente", admin, "idCliente=" + cliente).Json;
            Assert.Equal("Mayorista", (string)datos["listaDePrecioAsociada"]["nombre"]);
            Assert.Equal(85.5m, (decimal)datos["precios"].Single()["precio"]);

            // The repository is resolved straight from the static Unity container, skipping the
            // controllers, to read each price together with its origin.
            var precios = Bootstrapper._UnityConteiner.Resolve<IRepository_ListaDePrecios>();
            var otro = Insertar("INSERT INTO Articulos (nombreArticulo, precioMaximo) VALUES ('Vaso', 5)");
            // Traced per article: water has a special price (85.5) and a list price (90) and gets
            // the special one; siphon has only the list price 45; Vaso is in no list and falls
            // back to its precioMaximo 5. InvariantCulture keeps 85.5 from printing as 85,5.
            Assert.Equal(new[] { "85.5 PrecioEspecial", "45 ListaDePrecio", "5 ArticuloLista" },
                precios.ObtenerPreciosParaArticulosPorCliente(cliente, new List<int> { agua, soda, otro }).Select(p => p.precio.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.origen));

            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "InactivarPrecio", admin, "idPrecio=" + (long)datos["precios"].Single()["id"]).Json["result"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "QuitarListaDePrecio", admin, "clienteId=" + cliente).Json["result"]);
            // With the special price inactivated and the list removed, each article falls back to
            // ArticuloLista.
            Assert.All(precios.ObtenerPreciosParaArticulosPorCliente(cliente, new List<int> { agua, soda }), p => Assert.Equal(OrigenPrecio.ArticuloLista, p.origen));
            // A special price of 0 is refused with result 1.
            Assert.Equal(1, (int)sitio.Pedir("POST", "Clientes", "GuardarPrecioEspecial", admin, "precio.cliente_id=" + cliente, "precio.articulo_id=" + agua, "precio.precio=0").Json["result"]);
        }

        [Fact]
        public void CambioMasivoDePrecios_DiezPorCientoEnAbonosArticulosYComodatos()
        {
            var abono = CrearAbono("Abono", 1000);
            AgregarArticulo(abono, agua, 4);
            sitio.Pedir("POST", "Comodatos", "CreateFromCliente", admin, "Cliente_id=" + cliente, "ComodatoModel.articulo_id=" + agua, "ComodatoModel.cantidad=1", "ComodatoModel.precio=200");
            // Each action raises prices by 10% (tipoModificacion 1, porcentajeAumento 10) for
            // client type 1, the constructor's client: the subscription's 1000 becomes 1100, the
            // line's surplus price 80 becomes 88 and the loan's 200 becomes 220.
            foreach (var accion in new[] { "CambiarDePrecioDeAbonos", "CambiarDePrecioDeArticulosDeAbonos", "CambiarDeComodatos" })
                Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", accion, admin, "tipoModificacion=1", "porcentajeAumento=10", "montoAumento=0",
                    "topeMaximoFinal=0", "tipoDeCliente=1", "precioFinal=0").Json["Codigo"]);
            Assert.Equal(1100m, Valor<decimal>("SELECT precio FROM AbonosClientes"));
            Assert.Equal(88m, Valor<decimal>("SELECT precioExcendente FROM ArticulosXAbono"));
            Assert.Equal(220m, Valor<decimal>("SELECT precio FROM ComodatosXCliente"));
            // Another client type, and a client left out, are not touched
            sitio.Pedir("POST", "AbonosCliente", "CambiarDePrecioDeAbonos", admin, "tipoModificacion=1", "porcentajeAumento=10", "montoAumento=0", "topeMaximoFinal=0", "tipoDeCliente=2", "precioFinal=0");
            sitio.Pedir("POST", "AbonosCliente", "CambiarDePrecioDeAbonos", admin, "tipoModificacion=1", "porcentajeAumento=10", "montoAumento=0", "topeMaximoFinal=0", "tipoDeCliente=0",
                "precioFinal=0", "clientesExcluidos=" + cliente);
            Assert.Equal(1100m, Valor<decimal>("SELECT precio FROM AbonosClientes"));
            // tipoModificacion 9 is refused with Codigo "1".
            Assert.Equal("1", (string)sitio.Pedir("POST", "AbonosCliente", "CambiarDeComodatos", admin, "tipoModificacion=9", "porcentajeAumento=10", "montoAumento=0",
                "topeMaximoFinal=0", "tipoDeCliente=0", "precioFinal=0").Json["Codigo"]);
        }

        [Fact]
        public void ImputarAbonos_UnaVezPorMes()
        {
            var abono = CrearAbono("Abono", 1000);
            AgregarArticulo(abono, agua, 4);
            // Charging the same subscription twice in March 2026 debits it once: the sum checked
            // below is 1000, not 2000.
            for (var i = 0; i < 2; i++)
                Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "ImputarAbonosCliente", admin, "fechaImputacion=15/03/2026", "cliente_id=" + cliente,
                    "abonosIds=" + abono).Json["Codigo"]);
            Assert.Equal(1000m, Valor<decimal>("SELECT SUM(debitoCuenta) FROM MovimientosCuentasConsumos WHERE cliente_id = @cliente", new { cliente }));
            // The charge also creates that month's allowance, 1 to 31 March, with the article
            // line's 4 units.
            Assert.Equal(4, Valor<int>("SELECT cantidad FROM ArticulosXAbonos_Disponibles WHERE vigenciaDesde LIKE '2026-03-01%' AND vigenciaHasta LIKE '2026-03-31%'"));
            sitio.Pedir("POST", "AbonosCliente", "ImputarAbonosCliente", admin, "fechaImputacion=02/04/2026", "cliente_id=" + cliente, "abonosIds=" + abono);
            // The April charge adds another 1000, so the latest movement's running balance is
            // 2000.
            Assert.Equal(2000m, Valor<decimal>("SELECT saldoActual FROM MovimientosCuentasConsumos ORDER BY id DESC LIMIT 1"));
            // A request with a year-month date and no abonosIds answers Codigo "1".
            Assert.Equal("1", (string)sitio.Pedir("POST", "AbonosCliente", "ImputarAbonosCliente", admin, "fechaImputacion=2026-04", "cliente_id=" + cliente).Json["Codigo"]);
        }

        [Fact]
        public void Disponibles_GeneracionEdicionYConsumo()
        {
            var abono = CrearAbono("Abono", 1000);
            AgregarArticulo(abono, agua, 4);
            // Dates are built from today, so the allowance runs from today to ten days on; the
            // actions receive them as dd/MM/yyyy.
            var hoy = System.DateTime.Today;
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "GenerarDisponibles", admin, "articuloId=" + agua, "clienteId=" + cliente,
                "fechaDesde=" + hoy.ToString("dd/MM/yyyy"), "fechaHasta=" + hoy.AddDays(10).ToString("dd/MM/yyyy"), "cantidad=4").Json["Codigo"]);
            var disponible = sitio.Pedir("GET", "AbonosCliente", "ObtenerArticulosDeAbonosVigentes", admin, "clienteId=" + cliente).Json["respuesta"].Single();
            Assert.Equal(abono, (long)disponible["abono_id"]);
            // The allowance of 4 is raised to 5, which the client card then shows.
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "ModificarDisponible", admin, "disponibleId=" + disponible["id"], "cantidad=5").Json["Codigo"]);
            var tarjeta = sitio.Pedir("GET", "Clientes", "ObtenerDetallesDeCliente", admin, "clienteId=" + cliente).Json["data"];
            Assert.True((bool)tarjeta["tieneAbonos"]);
            Assert.Equal("5 Bidón 20 l", (string)tarjeta["disponibles"].Single());

            // A sale of 7 of the article that day, charged to the client: 5 come from the allowance at no charge
            var venta = Insertar("INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, montoVentaEntrega) VALUES (@cliente, @hoy, @hoy, 700)", new { cliente, hoy });
            Insertar("INSERT INTO MovimientosCuentasConsumos (cliente_id, tipoMovimientosCuentasConsumos_ids, fechaMovimiento, debitoCuenta, saldoAnterior, saldoActual, " +
                "ventaEntrega_id) VALUES (@cliente, 1, @hoy, 700, 0, 700, @venta)", new { cliente, hoy, venta });
            // One line of 7 units at 100, matching the 700 total and the 700 debit inserted above.
            Insertar("INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad) VALUES (@venta, 1, @agua, 100, 7)", new { venta, agua });
            Assert.Equal("0", (string)sitio.Pedir("POST", "AbonosCliente", "ConsumirDisponibles", admin, "clienteId=" + cliente,
                "fechaImputacionVenta=" + hoy.ToString("dd/MM/yyyy")).Json["Codigo"]);
            disponible = sitio.Pedir("GET", "AbonosCliente", "ObtenerArticulosDeAbonosVigentes", admin, "clienteId=" + cliente).Json["respuesta"].Single();
            // Consuming takes all 5 allowance units: 5 consumed, 0 left, and the sale drops to the
            // 2 charged units at 100, that is 200, which is also the client's balance. The
            // original line is cut to 2 and a new line of 5 is added, so the quantities read by id
            // give "2 5".
            Assert.Equal(5, (int)disponible["cantidadConsumida"]);
            Assert.Equal(0, (int)disponible["disponibles"]);
            Assert.Equal(200m, Valor<decimal>("SELECT montoVentaEntrega FROM VentasEntregas"));
            Assert.Equal(200m, (decimal)sitio.Pedir("GET", "Clientes", "ObtenerDetallesDeCliente", admin, "clienteId=" + cliente).Json["data"]["saldoConsumos"]);
            Assert.Equal("2 5", string.Join(" ", Valor<string>("SELECT group_concat(cantidad, ' ') FROM (SELECT cantidad FROM ArticulosXVentasEntregas ORDER BY id)")));

            // Lowering the allowance below the 5 already consumed is refused, with the consumed
            // amount in the message.
            var menosQueLoConsumido = sitio.Pedir("POST", "AbonosCliente", "ModificarDisponible", admin, "disponibleId=" + disponible["id"], "cantidad=3").Json;
            Assert.Equal("La cantidad no puede ser menor a la ya consumida (5)", (string)menosQueLoConsumido["Mensaje"]);
        }
    }
}
