using System.Linq;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using Xunit;

namespace DalveDor.Tests
{
    public class RepartosMovilesComprobantesFisicosTests
    {
        private readonly Sitio sitio = new Sitio();

        /// <summary>A driver (role 70), a vehicle and a device, as their screens would add them; returns the driver's id.</summary>
        private int AltaRepartidorVehiculoYMovil(string admin)
        {
            var repartidor = sitio.Pedir("POST", "Usuarios", "Save", admin,
                "usuario.nombreApellido=Raúl Gómez", "usuario.userName=rgomez", "usuario.password=x", "roles[0].rol_id=70").Json;
            var repartidor_id = (int)repartidor["usuario"]["id"];
            Assert.Equal(0, (int)sitio.Pedir("POST", "Vehiculos", "SaveVehiculo", admin, "nombreVehiculo=Camión 1", "kilosDeCarga=1000").Json["estado"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "Moviles", "SaveMovil", admin,
                "descripcion=Handheld 1", "numeroTelefono=3515550001", "codigoIdentificacionDeMovil=IMEI-001", "repartidor_id=" + repartidor_id).Json["estado"]);
            return repartidor_id;
        }

        [Fact]
        public void Repartos_AltaEdicionListadoYBaja_ConMovilVehiculoYRepartidor()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            var repartidor_id = AltaRepartidorVehiculoYMovil(admin);
            var datos = sitio.Pedir("GET", "Repartos", "dataForNewReparto", admin).Json;
            var movil_id = (int)datos["Moviles"].Single()["id"];
            var vehiculo_id = (int)datos["Vehiculos"].Single()["id"];

            var alta = sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "nombreReparto=Reparto Norte", "codigoReparto=R01",
                "repartidor_id=" + repartidor_id, "movil_id=" + movil_id, "vehiculoPredeterminado_id=" + vehiculo_id, "factorVentas=1.5").Json;
            Assert.Equal(0, (int)alta["Status"]);
            var id = (int)alta["Data"]["id"];
            var repetido = sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "nombreReparto=Otro", "codigoReparto=R01", "repartidor_id=" + repartidor_id).Json;
            Assert.Equal("Ya existe un reparto con el código R01", (string)repetido["Message"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "id=" + id, "nombreReparto=Reparto Sur", "codigoReparto=R01",
                "repartidor_id=" + repartidor_id, "movil_id=" + movil_id, "factorVentas=2").Json["Status"]);

            var reparto = sitio.Pedir("GET", "Repartos", "GetRepartosAll", admin).Json["Data"].Single();
            Assert.Equal("Reparto Sur", (string)reparto["nombreReparto"]);
            Assert.Equal("Raúl Gómez", (string)reparto["nombreApellido"]);
            Assert.Equal("Handheld 1", (string)reparto["descripcionMovil"]);
            Assert.Null((string)reparto["nombreVehiculo"]);
            Assert.Equal(2m, (decimal)sitio.Pedir("GET", "Repartos", "ObtenerRepartosDisponibles", admin).Json["Data"].Single()["factorVentas"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "Repartos", "DeleteReparto", admin, "id=" + id).Json["Status"]);
            Assert.Empty(sitio.Pedir("GET", "Repartos", "GetRepartosAll", admin).Json["Data"]);
            Assert.Equal("No existe el reparto " + id, (string)sitio.Pedir("POST", "Repartos", "DeleteReparto", admin, "id=" + id).Json["Message"]);
        }

        [Fact]
        public void Moviles_UbicacionesInformadasSinSesion_VuelvenEnOrdenSoloParaSuHojaDeRuta()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            AltaRepartidorVehiculoYMovil(admin);
            foreach (var posicion in new[] { "10:10:00|-31.4225", "10:00:00|-31.4201", "10:05:00|-31.4210" })
                Assert.Equal("0", (string)sitio.Pedir("POST", "Moviles", "InformarUbicacion", null, "codigoIdentificacionMovil=IMEI-001", "hojaDeRuta_id=501",
                    "fechaHora=2026-12-13 " + posicion.Split('|')[0], "latitud=" + posicion.Split('|')[1], "longitud=-64.18").Json["estado"]);
            Assert.Equal("0", (string)sitio.Pedir("POST", "Moviles", "InformarUbicacion", null, "codigoIdentificacionMovil=IMEI-001", "hojaDeRuta_id=502",
                "fechaHora=2026-12-13 11:00:00", "latitud=-31.40", "longitud=-64.20").Json["estado"]);
            var desconocido = sitio.Pedir("POST", "Moviles", "InformarUbicacion", null, "codigoIdentificacionMovil=IMEI-999", "hojaDeRuta_id=501").Json;
            Assert.Equal("No existe el móvil con el código IMEI-999", (string)desconocido["mensaje"]);

            var ubicaciones = sitio.Pedir("GET", "Moviles", "ObtenerUbicacionesDeHojaDeRuta", admin, "hojaDeRutaId=501").Json["ubicaciones"];
            Assert.Equal(new[] { "-31.4201", "-31.4210", "-31.4225" }, ubicaciones.Select(u => (string)u["latitud"]));
            Assert.Equal("Raúl Gómez", (string)ubicaciones.First()["repartidor"]);
            var movil = sitio.Pedir("GET", "Moviles", "ObtenerMoviles", admin).Json["moviles"].Single();
            Assert.Equal("-31.40", (string)movil["ultimaUbicacionLatitud"]);

            var repetido = sitio.Pedir("POST", "Moviles", "SaveMovil", admin, "descripcion=Otro", "codigoIdentificacionDeMovil=IMEI-001").Json;
            Assert.Equal("Ya existe un móvil con el código IMEI-001", (string)repetido["mensaje"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "Moviles", "DeleteMovil", admin, "id=" + (int)movil["id"]).Json["estado"]);
            Assert.Empty(sitio.Pedir("GET", "Moviles", "ObtenerMoviles", admin).Json["moviles"]);
        }

        [Fact]
        public void ComprobantesFisicos_Rangos_SinSuperponerse_YElProximoNumeroLibreDelActivo()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            var repartidor_id = AltaRepartidorVehiculoYMovil(admin);
            var reparto_id = (int)sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "nombreReparto=Reparto Norte", "codigoReparto=R01",
                "repartidor_id=" + repartidor_id).Json["Data"]["id"];
            var primero = (long)sitio.Pedir("POST", "ComprobantesFisicos", "CrearRango", admin, "tipoDeComprobanteFisico_ids=1", "prefijo=3", "desde=1", "hasta=100",
                "reparto_id=" + reparto_id).Json["rango"]["id"];
            Assert.Equal(0, (int)sitio.Pedir("POST", "ComprobantesFisicos", "CrearRango", admin, "tipoDeComprobanteFisico_ids=1", "prefijo=3", "desde=101", "hasta=200",
                "reparto_id=" + reparto_id).Json["resultCode"]);
            var superpuesto = sitio.Pedir("POST", "ComprobantesFisicos", "CrearRango", admin, "tipoDeComprobanteFisico_ids=1", "prefijo=3", "desde=150", "hasta=250").Json;
            Assert.StartsWith("El rango se superpone con el rango", (string)superpuesto["error"]);

            // The search ends on today: ranges created today are found (the end date covers the whole day).
            var hoy = Misc.DateNow().ToString("dd/MM/yyyy");
            var encontrados = sitio.Pedir("POST", "ComprobantesFisicos", "Buscar", admin, "fechaDesde=" + hoy, "fechaHasta=" + hoy, "activo=true", "nroComprobante=150").Json["rangos"];
            Assert.Equal(101, (long)encontrados.Single()["desde"]);
            Assert.Equal("Remito", (string)encontrados.Single()["tipoComprobanteFisico"]);

            Assert.Equal(0, (int)sitio.Pedir("POST", "ComprobantesFisicos", "InactivarRangoDeComprobantes", admin, "rangoId=" + primero).Json["resultCode"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "ComprobantesFisicos", "EliminarRango", admin, "rangoId=" + primero).Json["resultCode"]);
            Assert.Equal(1, (int)sitio.Pedir("POST", "ComprobantesFisicos", "EliminarRango", admin, "rangoId=" + primero).Json["resultCode"]);

            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var comando = conexion.CreateCommand())
            {
                comando.CommandText = "INSERT INTO SecuenciaDeComprobantesFisicos (rango_id, numero) SELECT id, 101 FROM RangosDeComprobantesFisicos";
                comando.ExecuteNonQuery();
            }
            var disponibles = sitio.Pedir("GET", "ComprobantesFisicos", "ObtenerComprobantesFisicosDisponiblesDeReparto", admin, "repartoId=" + reparto_id).Json["comprobantes"].Single();
            var numeros = disponibles["secuencias"].Single()["disponibles"].Single()["numeros"];
            Assert.Equal(102, (long)numeros.First());
            Assert.Equal(99, numeros.Count());
        }
    }
}
