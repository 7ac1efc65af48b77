/*
 * Checks the city, vehicle and configuration screens end to end. Each test creates a record, edits
 * it, reads it back through the list endpoint with its lookup text resolved, and removes it.
 * Lookup values are inserted straight into ValoresTablasSatelites before logging in, so the
 * provincia, marca and estado ids sent in the forms resolve to text. The configuration test also
 * reads through ValoresDeContexto, showing that saving, editing or deleting a key changes what
 * that lookup returns within the same run.
 */
using System.Linq;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Implementations;
using Xunit;

namespace DalveDor.Tests
{
    public class CiudadesVehiculosConfiguracionesTests
    {
        private readonly Sitio sitio = new Sitio();

        /// <summary>A lookup value, as the lookup-table screen would add it.</summary>
        private static void AgregarValorSatelite(int tabla, int valor, string texto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var comando = conexion.CreateCommand())
            {
                comando.CommandText = "INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES (" + tabla + ", " + valor + ", '" + texto + "')";
                comando.ExecuteNonQuery();
            }
        }

        [Fact]
        public void Ciudades_AltaEdicionYBaja_ConElNombreDeLaProvincia()
        {
            // Province value 1 in table 40 backs provincia_ids=1 in the saves below.
            AgregarValorSatelite(40, 1, "Córdoba");
            var admin = sitio.IniciarSesion("admin", "admin");
            var alta = sitio.Pedir("POST", "Ciudades", "SaveCiudad", admin, "nombreCiudad=Villa María", "provincia_ids=1", "codigoExterno=5900").Json;
            Assert.Equal(0, (int)alta["result"]);
            var id = (int)alta["ciudad"]["id"];
            // The edit sends the id and leaves out codigoExterno, and it must still succeed.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Ciudades", "SaveCiudad", admin, "id=" + id, "nombreCiudad=Villa Nueva", "provincia_ids=1").Json["result"]);

            var indice = sitio.Pedir("GET", "Ciudades", "GetDataForIndex", admin).Json;
            var ciudad = indice["ciudadesDTO"].Single();
            Assert.Equal("Villa Nueva", (string)ciudad["nombreCiudad"]);
            Assert.Equal("Córdoba", (string)ciudad["provincia"]);
            // GetDataForEdit returns the province list under the key tipoIdentificacion.
            Assert.Equal("Córdoba", (string)sitio.Pedir("GET", "Ciudades", "GetDataForEdit", admin).Json["tipoIdentificacion"].Single()["valorTexto"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "Ciudades", "DeleteCiudad", admin, "id=" + id).Json["result"]);
            Assert.Empty(sitio.Pedir("GET", "Ciudades", "GetDataForIndex", admin).Json["ciudadesDTO"]);

            // A name made only of a space counts as missing, giving result 1 and the required-name
            // message.
            var sinNombre = sitio.Pedir("POST", "Ciudades", "SaveCiudad", admin, "nombreCiudad= ").Json;
            Assert.Equal(1, (int)sinNombre["result"]);
            Assert.Equal("El nombre de la ciudad es obligatorio", (string)sinNombre["mensaje"]);
        }

        [Fact]
        public void Vehiculos_AltaEdicionYBaja_ConMarcaYEstado()
        {
            // Marca 1 and estado 1 must exist for the list below to show Ford and En servicio.
            AgregarValorSatelite(910, 1, "Ford");
            AgregarValorSatelite(920, 1, "En servicio");
            var admin = sitio.IniciarSesion("admin", "admin");
            var edicion = sitio.Pedir("GET", "Vehiculos", "GetDataForEdit", admin).Json;
            Assert.Equal(0, (int)edicion["estado"]);
            Assert.Equal("Ford", (string)edicion["marcasDeVehiculos"].Single()["valorTexto"]);

            var alta = sitio.Pedir("POST", "Vehiculos", "SaveVehiculo", admin, "nombreVehiculo=Camión 1", "anio=2015",
                "marcaVehiculo_ids=1", "estadoVehiculo_ids=1", "kilometrajeActual=120000", "kilosDeCarga=3500.5").Json;
            Assert.Equal(0, (int)alta["estado"]);
            var id = (int)alta["vehiculo"]["id"];
            // The edit changes anio and kilometrajeActual, so the list read back must show 2016
            // and 121000.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Vehiculos", "SaveVehiculo", admin, "id=" + id, "nombreVehiculo=Camión 1", "anio=2016",
                "marcaVehiculo_ids=1", "estadoVehiculo_ids=1", "kilometrajeActual=121000", "kilosDeCarga=3500.5").Json["estado"]);

            var lista = sitio.Pedir("GET", "Vehiculos", "GetVehiculos", admin).Json;
            // GetVehiculos answers with the capitalised keys Estado and Data and a string status,
            // unlike the save and delete answers.
            Assert.Equal("0", (string)lista["Estado"]);
            var vehiculo = lista["Data"].Single();
            Assert.Equal(2016, (int)vehiculo["anio"]);
            Assert.Equal("Ford", (string)vehiculo["marcaVehiculo"]);
            Assert.Equal("En servicio", (string)vehiculo["estadoVehiculo"]);
            // kilometrajeActual is read as long, and kilosDeCarga as decimal so that 3500.5
            // compares exactly.
            Assert.Equal(121000, (long)vehiculo["kilometrajeActual"]);
            Assert.Equal(3500.5m, (decimal)vehiculo["kilosDeCarga"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "Vehiculos", "DeleteVehiculo", admin, "id=" + id).Json["estado"]);
            Assert.Empty(sitio.Pedir("GET", "Vehiculos", "GetVehiculos", admin).Json["Data"]);
            // Deleting the same id again returns estado 1 and a message naming the id.
            var otraVez = sitio.Pedir("POST", "Vehiculos", "DeleteVehiculo", admin, "id=" + id).Json;
            Assert.Equal(1, (int)otraVez["estado"]);
            Assert.Equal("No existe el vehículo " + id, (string)otraVez["mensaje"]);
        }

        [Fact]
        public void Configuraciones_GuardarYBorrar_CambianLoQueLeeValoresDeContexto()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            // With no stored key, the one-argument lookup returns null and the two-argument one
            // returns its default.
            Assert.Null(ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA"));
            Assert.Equal("5866", ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866"));

            var alta = sitio.Pedir("POST", "Configuraciones", "Save", admin, "key=PAGOMISCUENTAS_EMPRESA", "value=1234").Json;
            Assert.Equal(0, (int)alta["resultCode"]);
            var id = (int)alta["configuracion"]["id"];
            // The saved value is read back at once, so the lookup sees the change without any
            // restart.
            Assert.Equal("1234", ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866"));

            Assert.Equal(0, (int)sitio.Pedir("POST", "Configuraciones", "Save", admin, "id=" + id, "key=PAGOMISCUENTAS_EMPRESA", "value=4321").Json["resultCode"]);
            Assert.Equal("4321", (string)sitio.Pedir("GET", "Configuraciones", "GetDataForIndex", admin).Json["lista"].Single(x => (string)x["key"] == "PAGOMISCUENTAS_EMPRESA")["value"]);
            // The edited value 4321 shows both in the index list and through the lookup.
            Assert.Equal("4321", ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA"));

            // Saving without an id under a key that already exists is refused with resultCode 1
            // and a message naming the key.
            var repetida = sitio.Pedir("POST", "Configuraciones", "Save", admin, "key=PAGOMISCUENTAS_EMPRESA", "value=1").Json;
            Assert.Equal(1, (int)repetida["resultCode"]);
            Assert.Equal("Ya existe una configuración con la clave PAGOMISCUENTAS_EMPRESA", (string)repetida["error"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "Configuraciones", "Delete", admin, "id=" + id).Json["resultCode"]);
            // After Delete the lookup falls back to its default again.
            Assert.Equal("5866", ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866"));
        }
    }
}
