/*
 * Drives the Articulos, Dispensers and Misc controllers through Sitio requests, checking creation,
 * editing, search, removal, stock movements and the messages returned for repeated or missing
 * data. Each test gets a fresh instance, so the constructor logs in and saves the lookup values
 * before any test body runs, and every request carries that admin session. The helpers fill in
 * default form fields, so each test sends only the fields it cares about. The Single and Empty
 * assertions expect to find only the rows the test itself has added.
 */
using System.Linq;
using System.Web.Mvc;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Xunit;

namespace DalveDor.Tests
{
    public class ArticulosYDispensersTests
    {
        private readonly Sitio sitio = new Sitio();
        /// <summary>
        /// Session value returned by IniciarSesion, passed as the fourth argument of every Pedir
        /// call.
        /// </summary>
        private readonly string admin;

        public ArticulosYDispensersTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            // Rubros 1 Agua and 2 Soda, and the stock movement reason 1 Compra, from the lookup-table screen.
            foreach (var valor in new[] { "100=Agua", "100=Soda", "880=Compra" })
                sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=" + valor.Split('=')[0], "ValoresModelo.valorTexto=" + valor.Split('=')[1]);
        }

        /// <summary>
        /// Creates an article with a fixed tipoArticulo 1 and tipoDeIva_facturaA 5, the VAT type
        /// that the creation page lists at 21 percent.
        /// </summary>
        private Sitio.Respuesta NuevoArticulo(string codigo, string nombre, int rubro, int envase)
        {
            return sitio.Pedir("POST", "Articulos", "GuardarArticulo", admin, "ArticuloModelo.codigoInterno=" + codigo, "ArticuloModelo.nombreArticulo=" + nombre,
                "ArticuloModelo.rubro_ids=" + rubro, "ArticuloModelo.tipoEnvase_ids=" + envase, "ArticuloModelo.tipoArticulo_ids=1", "ArticuloModelo.tipoDeIva_facturaA=5");
        }

        /// <summary>
        /// Posts the search form and unwraps the view model from the ViewResult. Rubro and
        /// tipoArticulo default to 0 unless a filter overrides them, and the tests expect Buscar()
        /// with no filters to list every article.
        /// </summary>
        private Articulo_Index Buscar(params string[] filtros)
        {
            return (Articulo_Index)((ViewResult)sitio.Pedir("POST", "Articulos", "BuscarArticulos", admin, ConValores(filtros, "ArticuloModelo.rubro_ids=0", "ArticuloModelo.tipoArticulo_ids=0")).Resultado).Model;
        }

        /// <summary>
        /// Posts the dispenser form. The internal number and estadoDispenserActual_ids=1 are only
        /// defaults, so a caller can pass its own estado, as the test creating dispenser 11 does.
        /// </summary>
        private Sitio.Respuesta NuevoDispenser(string interno, params string[] campos)
        {
            return sitio.Pedir("POST", "Dispensers", "Guardar", admin, ConValores(campos, "DispenserModelo.numeroInterno=" + interno, "DispenserModelo.estadoDispenserActual_ids=1"));
        }

        // The fields given, and the defaults of the fields not given.
        private static string[] ConValores(string[] campos, params string[] porDefecto)
        {
            // Keys are compared by the text before the first '='. With campos
            // ["ArticuloModelo.rubro_ids=2"] and the defaults rubro_ids=0 and tipoArticulo_ids=0,
            // the result is rubro_ids=2 followed by tipoArticulo_ids=0, with the caller's fields
            // ahead of the defaults.
            return campos.Concat(porDefecto.Where(d => !campos.Any(c => c.Split('=')[0] == d.Split('=')[0]))).ToArray();
        }

        [Fact]
        public void Articulos_AltaConTiposDeIvaYCodigoRepetido()
        {
            var pagina = (Articulo_Create)((ViewResult)sitio.Pedir("GET", "Articulos", "Create", admin).Resultado).Model;
            // The VAT type list must hold id 5 at 21 percent, the rate the search result below is
            // expected to show.
            Assert.Contains(pagina.TiposDeIva, x => x.id == 5 && x.porcentaje == 21);

            var alta = NuevoArticulo("B20", "Bidón 20 l", 1, 1).Json;
            Assert.Equal("0", (string)alta["Resultado"]);
            // A second article with the same internal code is refused with a message naming that
            // code and is not stored, since the search below still finds a single article.
            Assert.Equal("Ya existe un artículo con el código interno B20", (string)NuevoArticulo("B20", "Otro", 1, 1).Json["Mensaje"]);
            Assert.Equal(21m, Buscar().ListaBuscarArticulos.Single().porcIVAFacA);
        }

        [Fact]
        public void Articulos_Edicion()
        {
            var id = (string)NuevoArticulo("B20", "Bidón 20 l", 1, 1).Json["Articulo_id"];
            // The edit sends only the name, rubro and minimum price, and the page read back must
            // show all three new values.
            var edit = sitio.Pedir("POST", "Articulos", "EditArticulo", admin, "ArticuloModelo.id=" + id, "ArticuloModelo.nombreArticulo=Bidón 12 l",
                "ArticuloModelo.rubro_ids=2", "ArticuloModelo.precioMinimo=10.5").Json;
            Assert.Equal("El Artículo ha sido modificado exitósamente", (string)edit["Mensaje"]);

            var pagina = (Articulo_Edit)((ViewResult)sitio.Pedir("GET", "Articulos", "EditArticulo", admin, "id=" + id).Resultado).Model;
            // Both arrays hold boxed values, so the expected entries must match in type as well:
            // int 2 and decimal 10.5m.
            Assert.Equal(new object[] { "Bidón 12 l", 2, 10.5m }, new object[] { pagina.ArticuloModelo.nombreArticulo, pagina.ArticuloModelo.rubro_ids, pagina.ArticuloModelo.precioMinimo });
        }

        [Fact]
        public void Articulos_BusquedaPorNombreYRubro()
        {
            NuevoArticulo("B20", "Bidón 20 l", 1, 1);
            NuevoArticulo("S1", "Sifón", 2, 2);
            Assert.Equal("B20", Buscar("ArticuloModelo.nombreArticulo=bid").ListaBuscarArticulos.Single().codigoInterno);
            Assert.Equal("Soda", Buscar("ArticuloModelo.rubro_ids=2").ListaBuscarArticulos.Single().rubroArticulo);
        }

        [Fact]
        public void Articulos_BajaDejaDeMostrarlo()
        {
            var id = (string)NuevoArticulo("B20", "Bidón 20 l", 1, 1).Json["Articulo_id"];
            // Removal answers Resultado "0". Afterwards the search no longer lists the article,
            // and a second removal of the same id reports that it does not exist.
            Assert.Equal("0", (string)sitio.Pedir("POST", "Articulos", "EliminarArticulo", admin, "Articulo_id=" + id).Json["Resultado"]);
            Assert.Empty(Buscar().ListaBuscarArticulos);
            Assert.Equal("No existe el artículo " + id, (string)sitio.Pedir("POST", "Articulos", "EliminarArticulo", admin, "Articulo_id=" + id).Json["Mensaje"]);
        }

        [Fact]
        public void Articulos_SelectorDeRetornablesYResumen()
        {
            NuevoArticulo("B20", "Bidón 20 l", 1, 1);
            NuevoArticulo("S1", "Sifón", 2, 2);
            // Of the two articles, only the bottle is listed as returnable.
            Assert.Equal("Bidón 20 l", (string)sitio.Pedir("GET", "Articulos", "ObtenerArticulosRetornables", admin).Json["Lista"].Single()["nombreArticulo"]);
            // The summary list labels each article as its code, a dash and its name.
            Assert.Equal(new[] { "B20 - Bidón 20 l", "S1 - Sifón" }, sitio.Pedir("GET", "Articulos", "ObtenerArticulosResumen", admin).Json["Lista"].Select(x => (string)x["articulo"]));
        }

        [Fact]
        public void Articulos_ElStockSigueSusMovimientos()
        {
            var id = (string)NuevoArticulo("B20", "Bidón 20 l", 1, 1).Json["Articulo_id"];
            var datos = sitio.Pedir("GET", "Articulos", "GetDataForMovimientoDeStock", admin, "articuloId=" + id).Json;
            // The stock movement data offers the Compra reason seeded in the constructor.
            Assert.Equal("Compra", (string)datos["Motivos"].Single()["valorTexto"]);

            // Movements of 10 and -3 leave 7. The movement sent without a reason is refused with a
            // message and must not change that total.
            foreach (var cantidad in new[] { "10", "-3" })
                Assert.Equal(0, (int)sitio.Pedir("POST", "Articulos", "GuardarMovimientoDeStock", admin, "articulo_id=" + id, "cantidad=" + cantidad, "motivoMovimiento_ids=1").Json["Resultado"]);
            var sinMotivo = sitio.Pedir("POST", "Articulos", "GuardarMovimientoDeStock", admin, "articulo_id=" + id, "cantidad=5").Json;
            Assert.Equal("Debe seleccionar el motivo del movimiento", (string)sinMotivo["Mensaje"]);
            Assert.Equal(7, (int)sitio.Pedir("GET", "Articulos", "GetDataForMovimientoDeStock", admin, "articuloId=" + id).Json["Entidad"]["stockActual"]);
        }

        [Fact]
        public void Dispensers_AltaConNumeroInternoSugeridoYRepetido()
        {
            // With no dispensers the suggested internal number is 1. Once dispenser 1 exists it
            // becomes 2, and reusing 1 is refused.
            Assert.Equal("1", ((Dispenser_Create)((ViewResult)sitio.Pedir("GET", "Dispensers", "Create", admin).Resultado).Model).NumeroInternoSugerido);
            Assert.Equal("0", (string)NuevoDispenser("1").Json["exito"]);
            Assert.Equal("2", ((Dispenser_Create)((ViewResult)sitio.Pedir("GET", "Dispensers", "Create", admin).Resultado).Model).NumeroInternoSugerido);
            Assert.Equal("Ya existe un dispenser con el número interno 1", (string)NuevoDispenser("1").Json["mensaje"]);
        }

        [Fact]
        public void Dispensers_EdicionNoCambiaElEstado()
        {
            var id = (int)NuevoDispenser("7", "DispenserModelo.numeroSerie=A").Json["dispenser_id"];
            // The edit leaves out estadoDispenserActual_ids, yet the page read back still shows
            // the state given at creation, Funcional, along with the location En playa.
            var edit = sitio.Pedir("POST", "Dispensers", "Edit", admin, "DispenserModelo.id=" + id, "DispenserModelo.numeroInterno=7", "DispenserModelo.numeroSerie=B").Json;
            Assert.Equal("El Dispenser ha sido modificado exitósamente", (string)edit["mensaje"]);

            var pagina = (Dispenser_Edit)((ViewResult)sitio.Pedir("GET", "Dispensers", "Edit", admin, "id=" + id).Resultado).Model;
            Assert.Equal(new object[] { "B", "Funcional", "En playa" }, new object[] { pagina.DispenserModelo.numeroSerie, pagina.DispensersView.estadoDispenser, pagina.DispensersView.ubicacionActual });
        }

        [Fact]
        public void Dispensers_BusquedaConFiltros()
        {
            NuevoDispenser("1", "DispenserModelo.tipoDispenser_ids=1", "DispenserModelo.condicionActual_ids=1");
            NuevoDispenser("2", "DispenserModelo.tipoDispenser_ids=2", "DispenserModelo.condicionActual_ids=1");
            // Both dispensers share condition 1, so the tipoDispenser filter alone decides the
            // single result.
            var resultado = (ViewResult)sitio.Pedir("POST", "Dispensers", "Buscar", admin, "DispenserModelo.tipoDispenser_ids=2", "DispenserModelo.condicionActual_ids=1").Resultado;
            Assert.Equal("2", ((Dispenser_Index)resultado.Model).ListaBuscarDispensers.Single().numeroInterno);
        }

        [Fact]
        public void Dispensers_ConsultasPorNumeroTextoYDisponibles()
        {
            NuevoDispenser("10", "DispenserModelo.numeroSerie=SN-10");
            NuevoDispenser("11", "DispenserModelo.numeroSerie=SN-11", "DispenserModelo.estadoDispenserActual_ids=2");
            // Looking up internal number 11 returns that dispenser's serial number.
            Assert.Equal("SN-11", (string)sitio.Pedir("GET", "Dispensers", "ObtenerDispenserPorNumeroInterno", admin, "numero=11").Json["dispensersResult"]["numeroSerie"]);
            // The quick search matches SN-1 as a part of both SN-10 and SN-11.
            Assert.Equal(2, sitio.Pedir("POST", "Dispensers", "BusquedaRapida", admin, "valorBuscado=SN-1").Json["ListaResultado"].Count());
            // Dispenser 11, created with estado 2, is left out of ObtenerDispensers, and filtering
            // by clienteId 1 returns nothing.
            Assert.Equal("10", (string)sitio.Pedir("GET", "Dispensers", "ObtenerDispensers", admin).Json["dispensersResult"].Single()["numeroInterno"]);
            Assert.Empty(sitio.Pedir("GET", "Dispensers", "ObtenerDispensers", admin, "clienteId=1").Json["dispensersResult"]);
        }

        [Fact]
        public void Dispensers_Baja()
        {
            var id = (int)NuevoDispenser("1").Json["dispenser_id"];
            // After removal the dispenser no longer appears, and removing the same id again
            // reports that it does not exist.
            Assert.Equal("0", (string)sitio.Pedir("POST", "Dispensers", "Eliminar", admin, "dispenser_id=" + id).Json["exito"]);
            Assert.Empty(sitio.Pedir("GET", "Dispensers", "ObtenerDispensers", admin).Json["dispensersResult"]);
            Assert.Equal("No existe el dispenser " + id, (string)sitio.Pedir("POST", "Dispensers", "Eliminar", admin, "dispenser_id=" + id).Json["mensaje"]);
        }

        [Fact]
        public void BuscarGeneral_ArticuloLlevaASuEdicion()
        {
            var id = (string)NuevoArticulo("B20", "Bidón 20 l", 1, 1).Json["Articulo_id"];
            // The search text names the section before the colon and differs in case and length
            // from "Bidón 20 l". It still finds the article and answers with the URL of its edit
            // page.
            var hallado = sitio.Pedir("POST", "Misc", "BuscarGeneral", admin, "texto_buscado=ARTÍCULOS:bidón 20").Json;
            Assert.Equal("/Articulos/EditArticulo/" + id, (string)hallado["URL_Redirect"]);
            // When nothing matches, IdEntidad comes back as "0".
            Assert.Equal("0", (string)sitio.Pedir("POST", "Misc", "BuscarGeneral", admin, "texto_buscado=ARTÍCULOS:nada").Json["IdEntidad"]);
        }
    }
}
