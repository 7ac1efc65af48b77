/*
 * Drives sales, deliveries, visits, returns and credit notes through controller requests made with
 * Sitio.Pedir as the admin session. The tests check the outcome in SQL rows, JSON replies, view
 * models, PDF text and zip entries. xUnit builds a new instance for each test, so the constructor
 * inserts the same fixture before every test. That fixture is one route, two clients, three
 * articles, Ana's monthly allowance and special price, and today's route sheet with both clients.
 * The helpers Vender, Saldo, TextoDePdf and Planilla build requests and read results, and the
 * unqualified Insertar and Valor come from the static import of Sitio.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    public class VentasEntregasTests
    {
        /// <summary>
        /// Written in dd/MM/yyyy and equal to the route sheet's fechaRuta of 2026-12-13, so sales
        /// and visits dated HOY fall on that sheet.
        /// </summary>
        private const string HOY = "13/12/2026";
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        /// <summary>
        /// Ids returned by Insertar; several assertions and requests embed them directly.
        /// </summary>
        private readonly int ana, beto, agua, soda, dispenser;
        private readonly long hoja;

        /// <summary>
        /// Ana has 4 bottles of water a month free (her subscription's allowance) and soda at a special price of 250; Ana and
        /// Beto are on route 1's sheet of today. Articles: water 1000, soda 300, dispenser 5000, 100 of each in stock.
        /// </summary>
        public VentasEntregasTests()
        {
            // The session value is passed to every Pedir call.
            admin = sitio.IniciarSesion("admin", "admin");
            var reparto = Insertar("INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id) VALUES ('Norte', 'N', 1)");
            ana = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids, reparto_id) VALUES ('Ana', '2026-01-01', 1, @reparto)", new { reparto });
            beto = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids, reparto_id) VALUES ('Beto', '2026-01-01', 1, @reparto)", new { reparto });
            agua = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual) VALUES ('Bidón 20 l', 'B20', 1000, 100)");
            soda = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual) VALUES ('Sifón', 'SIF', 300, 100)");
            dispenser = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual) VALUES ('Dispenser', 'DF', 5000, 100)");
            // The allowance is valid from 2026-12-01 to 2026-12-31, which covers HOY, so a sale on
            // that date draws from it.
            Insertar("INSERT INTO ArticulosXAbonos_Disponibles (cliente_id, articulo_id, vigenciaDesde, vigenciaHasta, cantidad, precioExcendente) " +
                "VALUES (@ana, @agua, '2026-12-01', '2026-12-31', 4, 800)",
                new { ana, agua });
            Insertar("INSERT INTO PreciosDeClientes (cliente_id, articulo_id, precio, fechaAlta, usuarioAlta_id) VALUES (@ana, @soda, 250, '2026-12-01', 1)", new { ana, soda });
            // The sheet's id is kept in hoja for the visit, temporary sale and reset requests.
            hoja = Insertar("INSERT INTO HojasDeRuta (reparto_id, dia_ids, fechaRuta, estadoHojaDeRuta_ids, repartidor_id) VALUES (@reparto, 7, '2026-12-13', 10, 1)", new { reparto });
            // Ana is first in the visit order and Beto is second.
            Insertar("INSERT INTO ClientesXHojasDeRuta (hojaDeRuta_id, cliente_id, orden) VALUES (@hoja, @ana, 1), (@hoja, @beto, 2)", new { hoja, ana, beto });
        }

        /// <summary>A row as the screens of the other areas (routes, clients, articles, subscriptions, route sheets) would add it.</summary>

        private decimal Saldo(int cliente)
        {
            // Debits minus credits, with NULL as 0. For example, a 7750 sale with 2000 collected
            // leaves 5750, and a credit note alone gives a negative balance.
            return Valor<decimal>("SELECT SUM(IFNULL(debitoCuenta, 0) - IFNULL(creditoCuenta, 0)) FROM MovimientosCuentasConsumos WHERE cliente_id = @cliente", new { cliente });
        }

        /// <summary>
        /// Posts a sale dated HOY on reparto 1 with remito R-1 and returns the JSON reply;
        /// articulosYCantidades is read as pairs of article id and quantity.
        /// </summary>
        private Newtonsoft.Json.Linq.JObject Vender(int cliente, decimal cobrado, params int[] articulosYCantidades)
        {
            var campos = new List<string> { "Cliente_id=" + cliente, "Reparto_id=1", "FechaVentaEntrega=" + HOY, "NroRemito=R-1", "MontoCobradoCuenta=" + cobrado };
            // Integer division ignores an unpaired trailing value. For example, (agua, 6, soda, 3)
            // becomes ArticulosVendidos[0] with agua and 6, and ArticulosVendidos[1] with soda and
            // 3, in the indexed names MVC binds to a list.
            for (var i = 0; i < articulosYCantidades.Length / 2; i++)
                campos.AddRange(new[] { "ArticulosVendidos[" + i + "].Articulo_id=" + articulosYCantidades[2 * i], "ArticulosVendidos[" + i + "].Cantidad=" + articulosYCantidades[2 * i + 1] });
            return sitio.Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", admin, campos.ToArray()).Json;
        }

        private static string TextoDePdf(byte[] pdf)
        {
            // The strings shown on the pages (Tj), in the standard fonts' Latin-1 encoding
            var lector = new PdfReader(pdf);
            // Only the first page's content stream is read, so text on later pages is not seen.
            var contenido = Encoding.GetEncoding("ISO-8859-1").GetString(lector.GetPageContent(1));
            // The non-greedy group takes each parenthesised string before Tj, and joining with
            // spaces lets Contains find a name.
            return string.Join(" ", Regex.Matches(contenido, @"\((.*?)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void Venta_UsaLosDisponiblesYCobraElRestoAlPrecioDelCliente_MueveSaldoYStock()
        {
            // 6 bottles: 4 free, 2 at 1000; 3 sodas at her 250; a dispenser at 5000; 2000 collected in cash
            Assert.Equal("0", (string)Vender(ana, 2000, agua, 6, soda, 3, dispenser, 1)["Codigo"]);
            // 4 × 0 + 2 × 1000 + 3 × 250 + 1 × 5000 = 7750.
            Assert.Equal(7750m, Valor<decimal>("SELECT montoVentaEntrega FROM VentasEntregas"));
            // The free bottles form their own row at price 0, with a different item type from the
            // charged rows.
            Assert.Equal(new[] { "7 0 4", "1 1000 2", "1 250 3", "1 5000 1" },
                Valor<string>("SELECT group_concat(tipoItem_id || ' ' || precioUnitario || ' ' || cantidad, '|') FROM ArticulosXVentasEntregas").Split('|'));
            // 7750 sold minus 2000 collected.
            Assert.Equal(5750m, Saldo(ana));
            // All 4 allowance units are marked as consumed.
            Assert.Equal(4, Valor<int>("SELECT cantidadConsumida FROM ArticulosXAbonos_Disponibles"));
            // Read in insertion order (water, soda, dispenser): 100 − 6, 100 − 3 and 100 − 1.
            Assert.Equal("94 97 99", Valor<string>("SELECT group_concat(stockActual, ' ') FROM Articulos"));
            // The client section view must show the same balance that the account movements add up
            // to.
            var seccion = (VentasEntregas_SeccionCliente)((ViewResult)sitio.Pedir("POST", "VentasEntregas", "ObtenerSeccionCliente", admin, "cliente_id=" + ana).Resultado).Model;
            Assert.Equal(5750m, seccion.SaldoConsumos);

            // A sale with no articles and nothing collected is refused with a message and no
            // amount.
            var vacia = Vender(ana, 0);
            Assert.Equal("No hay artículos ni cobros para registrar", (string)vacia["Mensaje"]);
        }

        [Fact]
        public void Busqueda_EncuentraLaVentaDelDiaConSusArticulos()
        {
            // The first sale has nothing collected and an item with no article (a subscription's): the next rows'
            // computed columns are read all the same
            sitio.Pedir("POST", "AbonosCliente", "ImputarAbonosCliente", admin, "fechaImputacion=" + HOY, "cliente_id=" + beto,
                "abonosIds=" + Insertar("INSERT INTO AbonosClientes (cliente_id, leyendaFactura, precio, cantidadAbonos, fechaVigencia) VALUES (@beto, 'Abono', 100, 1, '2026-01-01')", new { beto }));
            Vender(beto, 0, soda, 2);
            Vender(ana, 500, soda, 1);
            // With 0 as both repartidor and reparto, the test still gets every sale of the day.
            var r = sitio.Pedir("POST", "VentasEntregas", "Index", admin, "FechaDesde=2026-12-13", "FechaHasta=2026-12-13", "Repartidor_id=0", "Reparto_id=0");
            // Index 0 is the subscription imputation, 1 is Beto's sale and 2 is Ana's, in creation
            // order.
            var ventas = (List<VIEW_VentasEntregas_DTO>)((ViewResult)r.Resultado).Model;
            Assert.Equal(500m, ventas[2].totalCobrado);
            var venta = ventas[1];
            Assert.Equal("Beto", venta.nombreCliente);
            // Beto has no special price, so 2 sodas at 300 come to 600.
            Assert.Equal(600m, venta.montoTotalVenta);
            Assert.Equal("Sifón", venta.Articulos.Single().nombreArticulo);
            var otroDia = sitio.Pedir("POST", "VentasEntregas", "Index", admin, "FechaDesde=2026-12-14", "FechaHasta=2026-12-14", "Repartidor_id=0", "Reparto_id=0");
            // A day with no sales gives an empty list, not null.
            Assert.Empty((List<VIEW_VentasEntregas_DTO>)((ViewResult)otroDia.Resultado).Model);
        }

        [Fact]
        public void Visita_SeConfirmaSoloParaUnClienteDeLaHoja()
        {
            Assert.Equal(0, (int)sitio.Pedir("POST", "VentasEntregas", "ConfirmarVisita", admin, "clienteId=" + beto, "hojaDeRutaId=" + hoja, "esAusente=true").Json["Codigo"]);
            // The absence is stored as 1 on the visit row for that client and sheet.
            Assert.Equal(1, Valor<int>("SELECT esAusente FROM VisitasAClientes WHERE cliente_id = @beto AND hojaDeRuta_id = @hoja", new { beto, hoja }));
            // Sheet 99 does not exist, so the client cannot be on it and the visit is refused.
            var fuera = sitio.Pedir("POST", "VentasEntregas", "ConfirmarVisita", admin, "clienteId=" + beto, "hojaDeRutaId=99", "esAusente=false").Json;
            Assert.Equal("El cliente no está en la hoja de ruta 99", (string)fuera["Mensaje"]);
        }

        [Fact]
        public void Remitos_UnPdfConClienteYArticulos_YDosEnUnZip()
        {
            Vender(ana, 0, soda, 1);
            Vender(beto, 0, dispenser, 1);
            // Ana's sale is the first one created in this test, so it is idVenta 1.
            var remito = (FileContentResult)sitio.Pedir("GET", "VentasEntregas", "ObtenerRemitoPorVenta", admin, "idVenta=1").Resultado;
            Assert.Equal("Remito_1.pdf", remito.FileDownloadName);
            var texto = TextoDePdf(remito.FileContents);
            Assert.Contains("Ana", texto);
            Assert.Contains("Sifón", texto);

            // The zip is returned as a path on disk, with one PDF named per sale, in the order of
            // the ids.
            var zip = (FilePathResult)sitio.Pedir("GET", "VentasEntregas", "ObtenerRemitosPorVentas", admin, "idsVentas[0]=1", "idsVentas[1]=2").Resultado;
            using (var archivo = ZipFile.OpenRead(zip.FileName))
                Assert.Equal(new[] { "Remito_1.pdf", "Remito_2.pdf" }, archivo.Entries.Select(e => e.Name));
        }

        [Fact]
        public void ModificarItemVendido_CambiaElMontoYElSaldo()
        {
            Vender(beto, 0, soda, 2);
            // Only the unit price changes, so the item's 2 units give 2 × 280 = 560.
            Assert.Equal(0, (int)sitio.Pedir("POST", "VentasEntregas", "ModificarItemVendido", admin, "idItemVendido=1", "precioUnitario=280").Json["Codigo"]);
            Assert.Equal(560m, Valor<decimal>("SELECT montoVentaEntrega FROM VentasEntregas"));
            // Nothing was collected, so the balance follows the new amount.
            Assert.Equal(560m, Saldo(beto));
            // An unknown item id is answered with a message naming it.
            var inexistente = sitio.Pedir("POST", "VentasEntregas", "ModificarItemVendido", admin, "idItemVendido=9", "cantidad=1").Json;
            Assert.Equal("No existe el artículo vendido 9", (string)inexistente["Mensaje"]);
        }

        [Fact]
        public void VentaDeVisita_SeRegistraEnLaHojaYSeVuelveALeer()
        {
            // Registers the sale as a temporary transaction on the route sheet rather than through
            // ConfirmarVentaEntrega.
            var r = sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarVentaTemporal", admin, "cliente_id=" + ana, "hojaDeRuta_id=" + hoja, "montoCobroConsumos=500",
                "ArticulosEntregados[0].articulo_id=" + agua, "ArticulosEntregados[0].cantidad=2", "ArticulosEntregados[0].precio=1000").Json;
            Assert.Equal("venta registrada", (string)r["message"]);
            var leida = sitio.Pedir("GET", "TransaccionesTemporales", "ObtenerVentaPorClienteHojaDeRuta", admin, "cliente_id=" + ana, "hojaDeRutaId=" + hoja).Json;
            Assert.Equal(0, (int)leida["result"]);
            // A montoCobroConsumos of 500 was sent, so the sale reads back as a consumption
            // collection.
            Assert.True((bool)leida["venta"]["esCobroConsumos"]);
            Assert.Equal(2, (int)leida["venta"]["ArticulosEntregados"][0]["cantidad"]);
            // The temporary sale leaves Ana's 4 allowance units all available.
            Assert.Equal(4, (int)leida["data"]["ArticulosEnAbonos"][0]["disponibles"]);

            var sinCantidad = sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarVentaTemporal", admin, "cliente_id=" + ana, "hojaDeRuta_id=" + hoja,
                "ArticulosEntregados[0].articulo_id=" + agua, "ArticulosEntregados[0].cantidad=0").Json;
            // A quantity of 0 is rejected before anything is stored.
            Assert.Equal("La cantidad vendida debe ser mayor a cero", (string)sinCantidad["message"]);
        }

        [Fact]
        public void AusenteYNoGestionado_SoloParaClientesDeLaHoja()
        {
            Assert.Equal(0, (int)sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarAusente", admin, "cliente_id=" + beto, "hojaDeRutaId=" + hoja).Json["result"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarNoGestion", admin, "cliente_id=" + ana, "hojaDeRutaId=" + hoja).Json["result"]);
            // Beto was inserted after Ana, so ORDER BY cliente_id DESC lists him first. "1 0" is
            // his absence and "0 1" is Ana's no-management.
            Assert.Equal("1 0|0 1", Valor<string>("SELECT group_concat(esAusente || ' ' || esNoGestion, '|') FROM (SELECT * FROM TEMP_VisitasVentasEntregas ORDER BY cliente_id DESC)"));
            var fuera = sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarAusente", admin, "cliente_id=" + beto, "hojaDeRutaId=99").Json;
            // Unlike ConfirmarVisita, this message includes the client id.
            Assert.Equal("El cliente " + beto + " no está en la hoja de ruta 99", (string)fuera["message"]);
        }

        [Fact]
        public void VentasDeLaHoja_SeListanYSeBorran()
        {
            sitio.Pedir("POST", "TransaccionesTemporales", "RegistrarVentaTemporal", admin, "cliente_id=" + beto, "hojaDeRuta_id=" + hoja, "montoCobroConsumos=300",
                "ArticulosEntregados[0].articulo_id=" + soda, "ArticulosEntregados[0].cantidad=1", "ArticulosEntregados[0].precio=300");
            // Operations are looked up by reparto and date, not by sheet id, and split into
            // articles and consumption collections.
            var operaciones = sitio.Pedir("GET", "HojasDeRuta", "ObtenerOperacionesEnHojaDeRuta", admin, "reparto=1", "fecha=" + HOY).Json["operaciones"];
            Assert.Equal("Sifón", (string)operaciones["Articulos"].Single()["nombreArticulo"]);
            Assert.Equal(300m, (decimal)operaciones["CobrosConsumosACuenta"].Single()["montoCobroConsumos"]);

            // Resetting the sheet removes its temporary transactions.
            Assert.Equal(0, (int)sitio.Pedir("POST", "TransaccionesTemporales", "ResetearDeHojaDeRuta", admin, "hojaDeRutaId=" + hoja).Json["result"]);
            Assert.Empty(sitio.Pedir("GET", "HojasDeRuta", "ObtenerOperacionesEnHojaDeRuta", admin, "reparto=1", "fecha=" + HOY).Json["operaciones"]["Articulos"]);
        }

        /// <summary>
        /// Builds an xlsx in memory: a header row of column titles, then one Excel row per array.
        /// Row index i becomes Excel row i + 1 and element c becomes column c + 1. Null elements,
        /// and positions past a short array, leave cells empty.
        /// </summary>
        private static byte[] Planilla(params object[][] filas)
        {
            using (var paquete = new ExcelPackage())
            {
                var hoja = paquete.Workbook.Worksheets.Add("Ventas");
                var titulos = new object[] { "fecha", "reparto_id", "cliente_id", "articulo_id", "cantidad", "precio", "cobrado" };
                foreach (var fila in new[] { titulos }.Concat(filas).Select((f, i) => new { f, i }))
                    for (var c = 0; c < fila.f.Length; c++)
                        hoja.Cells[fila.i + 1, c + 1].Value = fila.f[c];
                // Applies a date format to column 1, where the DateTime values are written.
                hoja.Column(1).Style.Numberformat.Format = "dd/mm/yyyy";
                return paquete.GetAsByteArray();
            }
        }

        [Fact]
        public void ImportacionDeVentas_DosVentasDeUnExcelEnLaHoja_YUnaHojaInexistenteEsError()
        {
            // Creates the ~/Archivos/Temp folder, as Sitio.Servidor maps it, before the upload.
            Directory.CreateDirectory(new Sitio.Servidor().MapPath("~/Archivos/Temp"));
            var fecha = new DateTime(2026, 12, 13);
            // Ana's water has no price but 1000 collected, her soda has neither, and Beto's
            // dispenser has an explicit price of 4500.
            var archivo = Planilla(new object[] { fecha, 1, ana, agua, 3, null, 1000 }, new object[] { fecha, 1, ana, soda, 2 }, new object[] { fecha, 1, beto, dispenser, 1, 4500 });
            var r = sitio.Pedir("POST", "HojasDeRuta", "MigrarVentasTemporales", admin, new Dictionary<string, Sitio.Archivo> { { "a", new Sitio.Archivo("ventas.xlsx", archivo) } }).Json;
            // Ana's two rows form one sale, so 3 rows give 2 sales.
            Assert.Equal("Se importaron 2 ventas de 3 filas", (string)r["resultado"]);
            // The missing prices are filled with the water's 1000 and Ana's special soda price of
            // 250, and the given 4500 is kept.
            Assert.Equal("1000 3|250 2|4500 1", Valor<string>("SELECT group_concat(precio || ' ' || cantidad, '|') FROM TEMP_ArticulosXVentasEntregas"));
            Assert.Equal(1000m, Valor<decimal>("SELECT montoCobroConsumos FROM TEMP_VisitasVentasEntregas WHERE cliente_id = @ana", new { ana }));

            // No route sheet exists for reparto 1 on the next day, so the import fails with codigo
            // 1.
            var otraFecha = Planilla(new object[] { fecha.AddDays(1), 1, ana, agua, 1 });
            var error = sitio.Pedir("POST", "HojasDeRuta", "MigrarVentasTemporales", admin, new Dictionary<string, Sitio.Archivo> { { "a", new Sitio.Archivo("v.xlsx", otraFecha) } }).Json;
            Assert.Equal(1, (int)error["codigo"]);
            Assert.Equal("No existe la hoja de ruta del reparto 1 del 14/12/2026", (string)error["mensaje"]);
        }

        [Fact]
        public void Devolucion_RegistraUnaNotaDeCreditoQueBajaElSaldoYDevuelveElStock()
        {
            // 3 sodas at Ana's 250 plus one dispenser: 750 + 5000 = 5750.
            Vender(ana, 0, soda, 3, dispenser, 1);
            var r = sitio.Pedir("POST", "Devoluciones", "ConfirmarDevolucionArticulos", admin, "cliente_id=" + ana, "reparto_id=1", "fechaDevolucion=" + HOY, "esHojaDeRuta=true",
                "devoluciones[0].articulo_id=" + soda, "devoluciones[0].cantidadDevuelta=2", "devoluciones[0].motivoDevolucion_ids=1",
                "devoluciones[1].articulo_id=" + dispenser, "devoluciones[1].cantidadDevuelta=1", "devoluciones[1].motivoDevolucion_ids=2").Json;
            Assert.Equal("La devolución se ha registrado correctamente", (string)r["mensaje"]);
            // Returning 2 sodas (500) and the dispenser (5000) leaves 250.
            Assert.Equal(750m + 5000m - 500m - 5000m, Saldo(ana));
            // Soda is 100 − 3 + 2 and the dispenser is 100 − 1 + 1.
            Assert.Equal("99 100", Valor<string>("SELECT group_concat(stockActual, ' ') FROM Articulos WHERE id IN (@soda, @dispenser)", new { soda, dispenser }));
            var devoluciones = (List<VIEW_Devoluciones_DTO>)((ViewResult)sitio.Pedir("POST", "Devoluciones", "BuscarDevolucionesCliente", admin, "cliente_id=" + ana,
                "fechaDesde=01/12/2026", "fechaHasta=31/12/2026").Resultado).Model;
            // Each return shows its motive as a description, in the order the returns were sent.
            Assert.Equal(new[] { "Producto en mal estado", "Error de entrega" }, devoluciones.Select(d => d.motivoDevolucion));
            // esHojaDeRuta=true ties the return to today's sheet of reparto 1.
            Assert.Equal(hoja, devoluciones[0].hojaDeRuta_id);
            var notas = sitio.Pedir("POST", "NotasDeCredito", "BuscarNotasDeCredito", admin, "fechaDesde=01/12/2026", "fechaHasta=" + DateTime.Today.ToString("dd/MM/yyyy"),
                "cliente_id=" + ana, "soloConSaldos=true").Json["NotasDeCredito"];
            // The credit note's available amount is the returned value: 500 + 5000.
            Assert.Equal(5500m, (decimal)notas.Single()["disponible"]);

            var sinCantidad = sitio.Pedir("POST", "Devoluciones", "ConfirmarDevolucionArticulos", admin, "cliente_id=" + ana, "reparto_id=1", "fechaDevolucion=" + HOY,
                "esHojaDeRuta=false", "devoluciones[0].articulo_id=" + soda, "devoluciones[0].cantidadDevuelta=0").Json;
            // A quantity of 0 gives resultado 1.
            Assert.Equal(1, (int)sinCantidad["resultado"]);
        }

        [Fact]
        public void NotaDeCredito_CreadaAMano_SeEncuentraYBajaElSaldo()
        {
            // The field name descipcion is sent exactly as the action binds it.
            var r = sitio.Pedir("POST", "NotasDeCredito", "CrearNotaDeCredito", admin, "descipcion=Bonificación", "cliente_id=" + beto, "monto=350.5").Json;
            Assert.Equal(0, (int)r["Status"]);
            // Beto has no sales, so his balance is only the note's credit.
            Assert.Equal(-350.5m, Saldo(beto));
            var notas = sitio.Pedir("POST", "NotasDeCredito", "BuscarNotasDeCredito", admin, "fechaDesde=01/12/2026", "fechaHasta=" + DateTime.Today.ToString("dd/MM/yyyy"),
                "soloConSaldos=false").Json["NotasDeCredito"];
            Assert.Equal("Bonificación", (string)notas.Single()["descripcion"]);
            var sinMonto = sitio.Pedir("POST", "NotasDeCredito", "CrearNotaDeCredito", admin, "descipcion=x", "cliente_id=" + beto, "monto=0").Json;
            // An amount of 0 is refused with a message.
            Assert.Equal("El monto de la nota de crédito debe ser mayor a cero", (string)sinMonto["Mensaje"]);
        }
    }
}
