/*
 * End-to-end tests, through the in-process harness, of creating, searching, editing and deleting
 * lookup-table values, streets and neighbourhoods. xUnit creates a new instance for each test, so
 * each test gets a fresh database and a fresh admin sign-in from the constructor. Requests post
 * fields with the model-property prefix the actions bind to; the tests then check the status codes
 * and messages in the JSON answers, or the view models of search results. Cities are inserted with
 * raw SQL so that streets and neighbourhoods have something to point at.
 */
using System.Linq;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Xunit;

namespace DalveDor.Tests
{
    public class TablasYDomiciliosTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the database is rebuilt before
        /// the sign-in uses it.
        /// </summary>
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;

        public TablasYDomiciliosTests()
        {
            // Depends on the seeded data holding an "admin" user with password "admin";
            // IniciarSesion asserts the login succeeded.
            admin = sitio.IniciarSesion("admin", "admin");
        }

        // Cities are created by the cities screen; here they are put in directly.
        private static int NuevaCiudad(string nombre, int provincia_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // last_insert_rowid() yields a 64-bit integer, so it is read as long and narrowed
                // to int.
                return (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Ciudades (nombreCiudad, provincia_ids) VALUES (@nombre, @provincia_ids); SELECT last_insert_rowid();", new { nombre, provincia_ids });
            }
        }

        [Fact]
        public void ValoresDeTablas_AltaBusquedaEdicionYBaja()
        {
            // The "ValoresModelo." prefix lets the binder fill that property of the action's
            // model; an "estado" of "0" means success.
            var alta = sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=40", "ValoresModelo.valorTexto=Córdoba").Json;
            Assert.Equal("0", (string)alta["estado"]);
            var id = (string)alta["registro_id"];

            // A lowercase, partial "córd" must still find "Córdoba", and the new value is expected
            // to have valor_ids 1.
            var buscar = (ViewResult)sitio.Pedir("POST", "TablasSatelites", "Buscar", admin, "ValoresModelo.tablaSatelites_id=40", "ValoresModelo.valorTexto=córd").Resultado;
            Assert.Equal("_BuscarResult", buscar.ViewName);
            Assert.Equal(1, ((TablasSatelites_Index)buscar.Model).ListaBuscarValores.Single().valor_ids);

            var edit = sitio.Pedir("POST", "TablasSatelites", "Edit", admin, "ValoresModelo.id=" + id, "ValoresModelo.tablaSatelites_id=40", "ValoresModelo.valor_ids=1", "ValoresModelo.valorTexto=Santa Fe").Json;
            Assert.Equal("0", (string)edit["estado"]);
            // Sent as GET, so idsTablas also reaches the action as a query-string value.
            var valores = sitio.Pedir("GET", "TablasSatelites", "ObtenerValores", admin, "idsTablas=40").Json;
            Assert.Equal("Santa Fe", (string)valores["mensaje"].Single()["valorTexto"]);

            Assert.Equal("0", (string)sitio.Pedir("POST", "TablasSatelites", "Eliminar", admin, "valor_id=" + id).Json["estado"]);
            // Deleting the same id again answers with a message naming the id instead of failing.
            var otra = sitio.Pedir("POST", "TablasSatelites", "Eliminar", admin, "valor_id=" + id).Json;
            Assert.Equal("No existe el valor " + id, (string)otra["mensaje"]);
        }

        [Fact]
        public void Calles_AltaBusquedaPorNombreYCiudadEdicionYBaja()
        {
            // The value is created with valor_ids 5, matching the cities' provincia_ids below, so
            // the street search can report "Mendoza" as the province.
            sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=40", "ValoresModelo.valor_ids=5", "ValoresModelo.valorTexto=Mendoza");
            var godoyCruz = NuevaCiudad("Godoy Cruz", 5);
            var maipu = NuevaCiudad("Maipú", 5);

            var alta = sitio.Pedir("POST", "Calles", "GuardarCalle", admin, "CalleModelo.nombreCalle=San Martín", "CalleModelo.ciudad_id=" + godoyCruz).Json;
            Assert.Equal("0", (string)alta["errorCode"]);
            // The same street name in a different city is accepted; only the repeat in Maipú below
            // is refused.
            sitio.Pedir("POST", "Calles", "GuardarCalle", admin, "CalleModelo.nombreCalle=San Martín", "CalleModelo.ciudad_id=" + maipu);
            var repetida = sitio.Pedir("POST", "Calles", "GuardarCalle", admin, "CalleModelo.nombreCalle=San Martín", "CalleModelo.ciudad_id=" + maipu).Json;
            Assert.Equal("Ya existe la calle San Martín en la ciudad seleccionada", (string)repetida["errorMessage"]);

            // The lowercase fragment plus the city id narrow the results to the single Godoy Cruz
            // street.
            var buscar = (ViewResult)sitio.Pedir("POST", "Calles", "BuscarCalles", admin, "CalleModelo.nombreCalle=martín", "CalleModelo.ciudad_id=" + godoyCruz).Resultado;
            var calle = ((Calle_Index)buscar.Model).ListaBuscarCalles.Single();
            Assert.Equal(new[] { "Godoy Cruz", "Mendoza" }, new[] { calle.nombreCiudad, calle.nombreProvincia });
            // Without a city filter, "San" matches both San Martín streets.
            Assert.Equal(2, sitio.Pedir("GET", "Calles", "Buscar", admin, "texto=San").Json["model"].Count());

            var edit = sitio.Pedir("POST", "Calles", "EditCalle", admin, "CalleModelo.id=" + calle.id, "CalleModelo.nombreCalle=Belgrano", "CalleModelo.ciudad_id=" + godoyCruz).Json;
            Assert.Equal("La calle ha sido modificada exitósamente", (string)edit["errorMessage"]);
            // Reloading the edit screen confirms the rename was stored.
            Assert.Equal("Belgrano", ((Calle_Edit)((ViewResult)sitio.Pedir("GET", "Calles", "EditCalle", admin, "id=" + calle.id).Resultado).Model).CalleModelo.nombreCalle);
            Assert.Equal("0", (string)sitio.Pedir("POST", "Calles", "EliminarCalle", admin, "calle_id=" + calle.id).Json["errorCode"]);
        }

        [Fact]
        public void Barrios_AltaBusquedaPorNombreYCiudadEdicionYBaja()
        {
            // Provincia_ids 0 links the city to no province value.
            var ciudad = NuevaCiudad("Rosario", 0);
            Assert.Contains(((Barrio_Index)((ViewResult)sitio.Pedir("GET", "Barrios", "Index", admin).Resultado).Model).Ciudades, x => x.nombreCiudad == "Rosario");

            var sinCiudad = sitio.Pedir("POST", "Barrios", "GuardarBarrio", admin, "BarrioModelo.nombreBarrio=Fisherton").Json;
            Assert.Equal("Debe seleccionar la ciudad del barrio", (string)sinCiudad["errorMessage"]);
            var alta = sitio.Pedir("POST", "Barrios", "GuardarBarrio", admin, "BarrioModelo.nombreBarrio=Fisherton", "BarrioModelo.ciudad_id=" + ciudad).Json;
            Assert.Equal("0", (string)alta["errorCode"]);
            var id = (string)alta["barrioId"];

            // With ciudad_id 0 no city filter is applied, so Fisherton is found through its name
            // alone.
            var buscar = (ViewResult)sitio.Pedir("POST", "Barrios", "BuscarBarrios", admin, "BarrioModelo.nombreBarrio=fish", "BarrioModelo.ciudad_id=0").Resultado;
            Assert.Equal("Rosario", ((Barrio_Index)buscar.Model).ListaBuscarBarrios.Single().nombreCiudad);
            // An id other than Fisherton's city, so the city filter leaves no rows.
            var otraCiudad = (ViewResult)sitio.Pedir("POST", "Barrios", "BuscarBarrios", admin, "BarrioModelo.nombreBarrio=fish", "BarrioModelo.ciudad_id=" + (ciudad + 1)).Resultado;
            Assert.Empty(((Barrio_Index)otraCiudad.Model).ListaBuscarBarrios);

            Assert.Equal("0", (string)sitio.Pedir("POST", "Barrios", "EditBarrio", admin, "BarrioModelo.id=" + id, "BarrioModelo.nombreBarrio=Echesortu", "BarrioModelo.ciudad_id=" + ciudad).Json["errorCode"]);
            Assert.Equal("0", (string)sitio.Pedir("POST", "Barrios", "EliminarBarrio", admin, "barrio_id=" + id).Json["errorCode"]);
            // As with table values, a second delete reports that the id no longer exists.
            Assert.Equal("No existe el barrio " + id, (string)sitio.Pedir("POST", "Barrios", "EliminarBarrio", admin, "barrio_id=" + id).Json["errorMessage"]);
        }
    }
}
