/*
 * Exercises the client screens end to end through Sitio: each request names a verb, controller and
 * action, carries the admin session token and key=value form fields, and the test reads either the
 * JSON reply or the action's result. The constructor logs in and seeds one city, one
 * neighbourhood, two streets and two routes, so every test starts from those rows. NuevoCliente,
 * Buscar and Pagina wrap the three common request shapes: creating a client with overridable
 * defaults, posting a search and unwrapping its list model, and opening a page by id. Database
 * checks go straight through BaseDeDatos with Dapper, as UltimoLog does for the log table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Xunit;

namespace DalveDor.Tests
{
    public class ClientesTests
    {
        /// <summary>
        /// Shared by every request of one test; admin holds the token that IniciarSesion returns,
        /// and each request passes it along.
        /// </summary>
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;

        // A city with the neighbourhood 1 and the streets 1 and 2, and the routes 1 Norte and 2 Sur of driver 1:
        // other screens create them, here they are put in directly.
        public ClientesTests()
        {
            // Must come first: every later request, including the satellite value below, is sent
            // with this token.
            admin = sitio.IniciarSesion("admin", "admin");
            // Adds Córdoba to satellite table 40 through the screen, the same name the Ciudades
            // row below carries.
            sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=40", "ValoresModelo.valorTexto=Córdoba");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The tests below rely on these rows getting ids in insertion order: city 1,
                // neighbourhood 1 Alberdi, street 1 Duarte Quirós, street 2 Obispo Trejo, route 1
                // Norte and route 2 Sur.
                conexion.Execute("INSERT INTO Ciudades (nombreCiudad, provincia_ids) VALUES ('Córdoba', 1); INSERT INTO Barrios (ciudad_id, nombreBarrio) VALUES (1, 'Alberdi');" +
                    "INSERT INTO Calles (nombreCalle, ciudad_id) VALUES ('Duarte Quirós', 1), ('Obispo Trejo', 1);" +
                    "INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id) VALUES ('Norte', 'N1', 1), ('Sur', 'S1', 1);");
            }
        }

        /// <summary>
        /// Creates a client through GuardarCliente and returns its new id, failing the test unless
        /// the creation message comes back.
        /// </summary>
        private int NuevoCliente(string nombre, int reparto, params string[] campos)
        {
            // The defaults alone make a client of type 2 and state 1 on the given route.
            var porDefecto = new[] { "ClienteModelo.nombreCliente=" + nombre, "ClienteModelo.tipoCliente_ids=2", "ClienteModelo.estadoCliente_ids=1", "ClienteModelo.reparto_id=" + reparto };
            // Caller fields go first, and a default is dropped when a caller field has the same
            // key before '='. For example, NuevoCliente("María Gómez", 1,
            // "ClienteModelo.tipoCliente_ids=1") sends type 1 and no type 2, while
            // "visita_lunes=true" clashes with nothing and is simply added.
            var r = sitio.Pedir("POST", "Clientes", "GuardarCliente", admin,
                campos.Concat(porDefecto.Where(d => !campos.Any(c => c.Split('=')[0] == d.Split('=')[0]))).ToArray()).Json;
            Assert.Equal("El cliente ha sido creado exitósamente", (string)r["message"]);
            // The data member of the reply is the new client's id.
            return (int)r["data"];
        }

        /// <summary>
        /// Posts the filters to a search action and unwraps the client list its view receives; a
        /// reply that is not a view fails the casts.
        /// </summary>
        private List<VIEW_Clientes_DTO> Buscar(string accion, params string[] filtros)
        {
            return (List<VIEW_Clientes_DTO>)((ViewResult)sitio.Pedir("POST", "Clientes", accion, admin, filtros).Resultado).Model;
        }

        /// <summary>
        /// Opens a client page by GET with the given id and returns its view model cast to T.
        /// </summary>
        private T Pagina<T>(string accion, int id)
        {
            return (T)((ViewResult)sitio.Pedir("GET", "Clientes", accion, admin, "id=" + id).Resultado).Model;
        }

        [Fact]
        public void BuscarClientes_CadaFiltroAcotaLaLista()
        {
            // Three clients: two with Trejo in the name, on routes 1 and 2, and Gómez on route 2.
            // trejo and gomez visit on Monday, sucursal on Tuesday.
            var trejo = NuevoCliente("Panadería Trejo", 1, "visita_lunes=true");
            var sucursal = NuevoCliente("Trejo Alberdi", 2, "visita_martes=true");
            var gomez = NuevoCliente("María Gómez", 2, "visita_lunes=true");
            // Only gomez is marked complete, and that is what sets her apart under the estado
            // filters.
            sitio.Pedir("POST", "Clientes", "CompletarCliente", admin, "cliente_id=" + gomez);

            // Each filter is sent alone with the ids it must return. Assert.Equal compares
            // sequences in order, and every list is in name order (María Gómez, Panadería Trejo,
            // Trejo Alberdi). datosCliente=trejo matches names with Trejo written in capitals.
            // estado_id=99 leaves out just the completed client, and estado_id=0 returns all
            // three.
            var filtros = new Dictionary<string, int[]>
            {
                { "datosCliente=trejo", new[] { trejo, sucursal } }, { "reparto_id=2", new[] { gomez, sucursal } },
                { "dia_id=1", new[] { gomez, trejo } }, { "estado_id=99", new[] { trejo, sucursal } }, { "estado_id=0", new[] { gomez, trejo, sucursal } }
            };
            foreach (var filtro in filtros)
                Assert.Equal(filtro.Value, Buscar("BuscarClientes", filtro.Key).Select(x => x.cliente_id));
            // Filters combine: route 2 and Monday leave only Gómez, whose route 2 is Sur.
            Assert.Equal("Sur", Buscar("BuscarClientes", "reparto_id=2", "dia_id=1").Single().nombreReparto);
        }

        [Fact]
        public void BusquedaRapida_DevuelveLaListaParaElegir()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // The quick-search page is opened with id 0 and must still carry the route list.
            Assert.NotNull(Pagina<Cliente_Index>("BusquedaRapida", 0).Repartos);
            // The same search is answered once as a view list and once as JSON, and each holds
            // just this client.
            Assert.Equal(id, Buscar("BusquedaRapidaResult", "datosCliente=trejo").Single().cliente_id);
            Assert.Equal(id, (int)sitio.Pedir("POST", "Clientes", "BusquedaRapidaResultJson", admin, "datosCliente=trejo").Json["data"].Single()["cliente_id"]);
        }

        [Fact]
        public void DatosDeCliente_ParaPopoverYTarjeta()
        {
            // CrearNuevoCliente is the short creation path; it takes nombre and a phone instead of
            // ClienteModelo fields.
            var id = (int)sitio.Pedir("POST", "Clientes", "CrearNuevoCliente", admin, "nombre=María Gómez", "tipoDeClienteId=1", "telefono=4445566").Json["data"];
            // The phone given at creation shows up as the landline of the client's only contact.
            Assert.Equal("4445566", (string)sitio.Pedir("GET", "Clientes", "ObtenerDatosDeClienteParaPopover", admin, "clienteId=" + id).Json["data"]["contactos"].Single()["telefonoFijo"]);
            var tarjeta = sitio.Pedir("GET", "Clientes", "ObtenerDetallesDeCliente", admin, "clienteId=" + id).Json["data"];
            // A new client has no consumption, so the card shows a balance of 0.
            Assert.Equal(new object[] { "María Gómez", 0m }, new object[] { (string)tarjeta["nombreCliente"], (decimal)tarjeta["saldoConsumos"] });
            // An unknown id returns a message naming the id instead of data.
            Assert.Equal("No existe el cliente 99", (string)sitio.Pedir("GET", "Clientes", "ObtenerPorId", admin, "id=99").Json["message"]);
        }

        [Fact]
        public void Sucursales_SonLosClientesHijos()
        {
            var padre = NuevoCliente("Panadería Trejo", 1);
            // clientePadre_id makes the second client a branch of the first.
            var hija = NuevoCliente("Trejo Alberdi", 2, "clientePadre_id=" + padre);
            // The branch list is the view model that ObtenerSucursales returns for the parent.
            var sucursales = (List<VIEW_Clientes_DTO>)((ViewResult)sitio.Pedir("GET", "Clientes", "ObtenerSucursales", admin, "cliente_id=" + padre).Resultado).Model;
            Assert.Equal(hija, sucursales.Single().cliente_id);
        }

        [Fact]
        public void Alta_PorAmbosCaminos()
        {
            // CondicionIvaId=1 given at creation is read back below as tipoFactura_ids 1.
            var id = NuevoCliente("Panadería Trejo", 1, "CondicionIvaId=1", "visita_jueves=true");
            var cliente = Pagina<Cliente_Edit>("EditCliente", id);
            Assert.True(cliente.visita_jueves);
            Assert.Equal(1, (int)sitio.Pedir("GET", "Clientes", "ObtenerPorId", admin, "id=" + id).Json["data"]["tipoFactura_ids"]);

            // The second creation path gives the address as the neighbourhood and street ids
            // seeded in the constructor, plus a door number.
            var nuevo = sitio.Pedir("POST", "Clientes", "CrearNuevoCliente", admin, "nombre=María Gómez", "tipoDeClienteId=1", "domicilio.barrioId=1", "domicilio.calleId=1", "domicilio.puerta=1250").Json;
            // The full address joins street 1 and the door, then neighbourhood 1 and city 1:
            // Duarte Quirós 1250, Alberdi, Córdoba.
            Assert.Equal("Duarte Quirós 1250, Alberdi, Córdoba", (string)sitio.Pedir("GET", "Clientes", "ObtenerPorId", admin, "id=" + nuevo["data"]).Json["data"]["domicilioCompleto"]);
            // A name made of a single space is refused as if it were empty.
            Assert.Equal("El nombre del cliente es obligatorio", (string)sitio.Pedir("POST", "Clientes", "GuardarCliente", admin, "ClienteModelo.nombreCliente= ").Json["message"]);
        }

        [Fact]
        public void Edicion_GuardaYMarcaCompletoYMuestraElUsuarioWebDelPadre()
        {
            var padre = NuevoCliente("Panadería Trejo", 1);
            var hija = NuevoCliente("Trejo Alberdi", 1, "clientePadre_id=" + padre);
            using (var conexion = BaseDeDatos.AbrirConexion())
                conexion.Execute("INSERT INTO Usuarios (userName, password, cliente_id) VALUES ('trejo.web', 'pan', @padre)", new { padre });

            // Editing the child renames it, moves it to route 2 and adds a Saturday visit.
            var r = sitio.Pedir("POST", "Clientes", "EditCliente", admin, "ClienteModelo.id=" + hija, "ClienteModelo.nombreCliente=Trejo Centro", "ClienteModelo.reparto_id=2", "visita_sabado=true").Json;
            Assert.Equal("El cliente ha sido modificado exitósamente", (string)r["message"]);
            sitio.Pedir("POST", "Clientes", "CompletarCliente", admin, "cliente_id=" + hija);
            var edit = Pagina<Cliente_Edit>("EditCliente", hija);
            // Expected values: the new name, route 2, Saturday, completed, the parent's user name,
            // and a null Password even though the parent's user row has one.
            Assert.Equal(new object[] { "Trejo Centro", 2, true, true, "trejo.web", null },
                new object[] { edit.ClienteModelo.nombreCliente, edit.ClienteModelo.reparto_id, edit.visita_sabado, edit.ClienteModelo.datosCompletos, edit.NombreDeUsario, edit.Password });
            // The latest log row records the edit.
            Assert.Equal("Se ha modifica el cliente", UltimoLog());
        }

        [Fact]
        public void CambioDeEstado()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // State 3 is read back by the search as Moroso.
            Assert.Equal("El cambio de estado ha sido exitoso", (string)sitio.Pedir("POST", "Clientes", "CambiarEstado", admin, "clienteId=" + id, "nuevoEstadoId=3").Json["message"]);
            Assert.Equal("Moroso", Buscar("BuscarClientes", "estado_id=3").Single().estadoCliente);
            // State 12 answers with result "1" instead of the success reply.
            Assert.Equal("1", (string)sitio.Pedir("POST", "Clientes", "CambiarEstado", admin, "clienteId=" + id, "nuevoEstadoId=12").Json["result"]);
        }

        [Fact]
        public void Eliminacion_QuitaAlClienteDeLaBusquedaYQuedaEnElRegistro()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // A result of 0 marks the deletion as done.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "EliminarCliente", admin, "clienteId=" + id).Json["result"]);
            Assert.Empty(Buscar("BuscarClientes", "datosCliente=trejo"));
            // The log names the client as CLI- followed by its id; for id 1 that is CLI-1.
            Assert.Equal("El cliente ha sido eliminado (CLI-" + id + ")", UltimoLog());
            // Deleting again finds no client.
            Assert.Equal("No existe el cliente " + id, (string)sitio.Pedir("POST", "Clientes", "EliminarCliente", admin, "clienteId=" + id).Json["message"]);
        }

        [Fact]
        public void Detalle_MuestraContactosYDiasDeVisita()
        {
            var id = NuevoCliente("Panadería Trejo", 1, "visita_lunes=true", "visita_jueves=true");
            // A contact created through the contact form, with only a name.
            sitio.Pedir("POST", "Clientes", "CreateContacto", admin, "ModeloContacto.cliente_id=" + id, "ModeloContacto.nombrePersona=Ana");
            var detalle = Pagina<Cliente_Display>("ClienteDisplay", id);
            Assert.Equal("Ana", detalle.ContactosModel.Single().nombrePersona);
            // Each visit day becomes one route entry: two days give two entries, Lunes then
            // Jueves.
            Assert.Equal(new[] { "Lunes", "Jueves" }, detalle.RepartosModel.Select(x => x.dia));
        }

        [Fact]
        public void Mapa_DevuelveLasCoordenadasDeLosClientesPedidos()
        {
            // Only this client has coordinates; the second client below makes the lookup choose by
            // id.
            var id = (int)sitio.Pedir("POST", "Clientes", "CrearNuevoCliente", admin, "nombre=María Gómez", "tipoDeClienteId=1", "domicilio.barrioId=1",
                "domicilio.calleId=1", "domicilio.latitud=-31.42", "domicilio.longitud=-64.18").Json["data"];
            NuevoCliente("Panadería Trejo", 1);
            // idsClientes[0] is MVC's indexed binding for a list with one id; the reply holds one
            // marker.
            var marcador = sitio.Pedir("POST", "Clientes", "ObtenerClientesPorIds", admin, "idsClientes[0]=" + id).Json["data"].Single();
            // The latitude comes back under the key altitud.
            Assert.Equal(new[] { "-31.42", "-64.18" }, new[] { (string)marcador["altitud"], (string)marcador["longitud"] });
        }

        [Fact]
        public void Domicilio_SeAsignaYLuegoSeEditaConLosSelectoresDeBarrioYCalle()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // Moving from no neighbourhood (0) to neighbourhood 1 lists both seeded streets, which
            // belong to city 1 like neighbourhood 1 does.
            var calles = (List<OptionItem_Model>)((ViewResult)sitio.Pedir("GET", "Clientes", "ObtenerCalles", admin, "barrioAnterior=0", "nuevoBarrio=1").Resultado).Model;
            Assert.Equal(new[] { "Duarte Quirós", "Obispo Trejo" }, calles.Select(x => x.text));
            // When the neighbourhood does not change, the action returns an empty result instead
            // of a list.
            Assert.IsType<EmptyResult>(sitio.Pedir("GET", "Clientes", "ObtenerCalles", admin, "barrioAnterior=1", "nuevoBarrio=1").Resultado);

            // Neighbourhood 0 counts as none chosen.
            Assert.Equal("Debe seleccionar un barrio", (string)sitio.Pedir("POST", "Clientes", "EditDomicilio", admin, "ClienteModelo.id=" + id, "DomicilioModelo.barrio_id=0").Json["message"]);
            // Without an address id, this request creates the address and returns its id.
            var domicilio = (int)sitio.Pedir("POST", "Clientes", "EditDomicilio", admin, "ClienteModelo.id=" + id, "DomicilioModelo.barrio_id=1", "DomicilioModelo.calle_id=2", "DomicilioModelo.numeroPuerta=10").Json["domicilioId"];
            // Passing that id as both the client's and the address's id edits the same address,
            // changing the door from 10 to 12.
            sitio.Pedir("POST", "Clientes", "EditDomicilio", admin, "ClienteModelo.id=" + id, "ClienteModelo.domicilio_id=" + domicilio, "DomicilioModelo.id=" + domicilio,
                "DomicilioModelo.barrio_id=1", "DomicilioModelo.calle_id=2", "DomicilioModelo.numeroPuerta=12");
            var pagina = Pagina<Cliente_EditDomicilio>("EditDomicilio", id);
            // The edit page shows the door as text, the city of neighbourhood 1, and both streets
            // of that city.
            Assert.Equal(new object[] { "12", 1, 2 }, new object[] { pagina.DomicilioModelo.numeroPuerta, pagina.DomicilioModelo.ciudad_id, pagina.Calles.Count });
        }

        [Fact]
        public void DatosDeFacturacion_ValoresPorDefectoYLuegoGuardados()
        {
            // Type 1 and a DNI; the type overrides the default type 2.
            var id = NuevoCliente("María Gómez", 1, "ClienteModelo.tipoCliente_ids=1", "ClienteModelo.dniCliente=30555666");
            var pagina = Pagina<Cliente_DatosFacturacion>("DatosFacturacion", id);
            var f = pagina.DatosFacturacionModelo;
            // Before anything is saved, the page proposes defaults: the client name as company
            // name, 3 invoices, 100 of credit, IVA condition 2 and the client's DNI.
            Assert.Equal(new object[] { "María Gómez", 3, 100m, 2, "30555666" }, new object[] { f.razonSocial, f.limiteFacturas, f.creditoPermitido, f.condicionIva_ids, f.dniPersona });

            // Saving returns the new datosFacturacionId; the value 150.5 checks that decimals are
            // bound.
            var r = sitio.Pedir("POST", "Clientes", "DatosFacturacion", admin, "ClienteModelo.id=" + id, "DatosFacturacionModelo.razonSocial=Gómez SA",
                "DatosFacturacionModelo.condicionIva_ids=1", "DatosFacturacionModelo.creditoPermitido=150.5").Json;
            var guardados = Pagina<Cliente_DatosFacturacion>("DatosFacturacion", id).DatosFacturacionModelo;
            // The saved id matches the reply, and condicionIva_ids 1 is read back as
            // tipoFactura_ids 1.
            Assert.Equal(new object[] { (int)r["datosFacturacionId"], "Gómez SA", 1, 150.5m }, new object[] { guardados.id, guardados.razonSocial, guardados.tipoFactura_ids, guardados.creditoPermitido });
        }

        [Fact]
        public void CiclosDeFacturacion_SeGuardanLosNoEliminados()
        {
            var datos = CrearDatosDeFacturacion();
            // Three cycles are sent; the third is flagged as deleted and must not be stored.
            var r = GuardarCiclos(datos, "1-15", "16-31", "5-9-eliminado");
            // A result of "0" is the success code.
            Assert.Equal("0", (string)r["result"]);
            var ciclos = Pagina<Cliente_CiclosDeFacturacion>("CiclosDeFacturacion", datos).CiclosDeFacturacion;
            // Cycles are read back as start-end strings, and only the two kept ones appear.
            Assert.Equal(new[] { "1-15", "16-31" }, ciclos.Select(x => x.diaInicio + "-" + x.diaFin));
        }

        /// <summary>
        /// Each case pairs a set of cycles with the message the service answers. A gap between 10
        /// and 12, an end of 30, a start of 0 and a lone 5-20 are refused, while a lone 16-15 is
        /// stored.
        /// </summary>
        [Theory]
        [InlineData("El ciclo no termina cuando comienza el siguiente.", "1-10", "12-31")]
        [InlineData("El día fin no puede ser ni 28, ni 29 ni 30. El 31 representa al último día del mes.", "1-30")]
        [InlineData("Los días deben ser entre el 1 y el 31.", "0-31")]
        [InlineData("Ciclo incorrecto. Verique.", "5-20")]
        [InlineData("Los datos de facturación del cliente se ha almacenado exitósamente", "16-15")]
        public void CiclosDeFacturacion_ReglasDelServicio(string mensaje, params string[] ciclos)
        {
            // Each case gets a fresh client and fresh billing data.
            Assert.Equal(mensaje, (string)GuardarCiclos(CrearDatosDeFacturacion(), ciclos)["message"]);
        }

        /// <summary>
        /// Creates a client and its billing data, and returns the billing data id that cycles
        /// belong to, not the client id.
        /// </summary>
        private int CrearDatosDeFacturacion()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            return (int)sitio.Pedir("POST", "Clientes", "DatosFacturacion", admin, "ClienteModelo.id=" + id, "DatosFacturacionModelo.condicionIva_ids=1").Json["datosFacturacionId"];
        }

        /// <summary>
        /// Turns "start-end" strings into indexed form fields for CiclosDeFacturacion; a third part
        /// with any text marks that cycle as deleted.
        /// </summary>
        private Newtonsoft.Json.Linq.JObject GuardarCiclos(int datos, params string[] ciclos)
        {
            var campos = new List<string> { "DatosFacturacion_id=" + datos };
            for (var i = 0; i < ciclos.Length; i++)
            {
                // "5-9-eliminado" splits into 5, 9 and eliminado, so at that index the fields are
                // diaInicio=5, diaFin=9 and eliminado=1.
                var partes = ciclos[i].Split('-');
                campos.Add("CiclosDeFacturacion[" + i + "].diaInicio=" + partes[0]);
                campos.Add("CiclosDeFacturacion[" + i + "].diaFin=" + partes[1]);
                campos.Add("CiclosDeFacturacion[" + i + "].eliminado=" + (partes.Length > 2 ? 1 : 0));
            }
            return sitio.Pedir("POST", "Clientes", "CiclosDeFacturacion", admin, campos.ToArray()).Json;
        }

        [Fact]
        public void DiasDeFacturacion_SeGuardanYSeLeen()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // Day 5 imputes subscriptions; day 20 leaves the flag out.
            sitio.Pedir("POST", "Clientes", "GuardarDiasDeFacturacion", admin, "cliente_id=" + id, "dias[0].dia=5", "dias[0].imputarAbonos=true", "dias[1].dia=20");
            var dias = sitio.Pedir("GET", "Clientes", "ObtenerDiasDeFacturacion", admin, "cliente_id=" + id).Json["data"];
            // Day and flag are joined as text, with the bool written as True or False, so day 20
            // without the flag reads back as 20False.
            Assert.Equal(new[] { "5True", "20False" }, dias.Select(x => (string)x["dia"] + (bool)x["imputarAbonos"]));
        }

        [Fact]
        public void Contactos_AltaEdicionYBaja()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // The reply's data is the new contact id, read as a string and used as contacto_id
            // below.
            var ana = (string)sitio.Pedir("POST", "Clientes", "CreateContacto", admin, "ModeloContacto.cliente_id=" + id, "ModeloContacto.nombrePersona=Ana").Json["data"];
            var luis = (string)sitio.Pedir("POST", "Clientes", "CreateContacto", admin, "ModeloContacto.cliente_id=" + id, "ModeloContacto.nombrePersona=Luis").Json["data"];
            Assert.NotEqual(ana, luis);
            // A contact without a name is refused.
            Assert.Equal("El nombre del contacto es obligatorio", (string)sitio.Pedir("POST", "Clientes", "CreateContacto", admin, "ModeloContacto.cliente_id=" + id).Json["message"]);

            // A GET to EditContacto returns the model of the edit modal for one contact.
            var modal = (Cliente_Contactos)((ViewResult)sitio.Pedir("GET", "Clientes", "EditContacto", admin, "contacto_id=" + luis).Resultado).Model;
            Assert.Equal("Luis", modal.ModeloContacto.nombrePersona);
            sitio.Pedir("POST", "Clientes", "EditContacto", admin, "ModeloContacto.id=" + luis, "ModeloContacto.cliente_id=" + id, "ModeloContacto.nombrePersona=Luis Pérez");
            sitio.Pedir("POST", "Clientes", "EliminarContacto", admin, "contacto_id=" + ana);
            // After Ana is deleted and Luis renamed, the client's contacts page lists only Luis
            // Pérez.
            Assert.Equal("Luis Pérez", Pagina<Cliente_EditContactos>("EditContactos", id).ContactosModelo.Single().nombrePersona);
        }

        [Fact]
        public void RepartoYDiasDeVisita_UnDiaNuevoVaUltimoEnElOrdenDelReparto()
        {
            // Trejo already visits route 2 on Tuesday and takes the first place there.
            NuevoCliente("Panadería Trejo", 2, "visita_martes=true");
            var id = NuevoCliente("María Gómez", 2, "visita_lunes=true");
            // Every day is sent explicitly: Monday is dropped, and Tuesday and Friday are set.
            sitio.Pedir("POST", "Clientes", "GuardarDiasDeVisita", admin, "cliente_id=" + id, "dia_lunes=false", "dia_martes=true", "dia_miercoles=false",
                "dia_jueves=false", "dia_viernes=true", "dia_sabado=false", "dia_domingo=false");
            var leidos = sitio.Pedir("GET", "Clientes", "ObtenerClienteYDiasDeVisita", admin, "cliente_id=" + id).Json["data"];
            Assert.Equal(new[] { false, true, true }, new[] { (bool)leidos["dia_lunes"], (bool)leidos["dia_martes"], (bool)leidos["dia_viernes"] });
            var pagina = Pagina<Cliente_EditReparto>("EditReparto", id);
            Assert.Equal("Sur", pagina.RepartoModelo.nombreReparto);
            // Tuesday is new to Gómez, so she goes after Trejo as 2; no one else visits on Friday,
            // so she gets 1.
            Assert.Equal(new[] { "Martes 2", "Viernes 1" }, pagina.VisitasDelCliente.Select(x => x.dia + " " + (int)x.orden));
        }

        [Fact]
        public void Historiales_AbrenConElCliente()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // Both history pages open with the client already chosen.
            Assert.Equal("Panadería Trejo", Pagina<Movimientos_Buscar>("HistorialMovimientos", id).ClienteModelo.nombreCliente);
            Assert.Equal(id, Pagina<Movimientos_Buscar>("HistorialArticulosVendidos", id).ClienteModelo.id);
        }

        [Fact]
        public void BuscarGeneral_ClienteLlevaASuEdicion()
        {
            var id = NuevoCliente("Panadería Trejo", 1);
            // The CLIENTES: prefix searches clients, and a single match redirects to that client's
            // edit page.
            Assert.Equal("/Clientes/EditCliente/" + id, (string)sitio.Pedir("POST", "Misc", "BuscarGeneral", admin, "texto_buscado=CLIENTES:trejo").Json["URL_Redirect"]);
            // No match gives IdEntidad 0.
            Assert.Equal("0", (string)sitio.Pedir("POST", "Misc", "BuscarGeneral", admin, "texto_buscado=CLIENTES:nadie").Json["IdEntidad"]);
        }

        /// <summary>
        /// Reads the message of the log row with the highest id, the one written last.
        /// </summary>
        private static string UltimoLog()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
                return conexion.ExecuteScalar<string>("SELECT mensaje FROM Logs ORDER BY id DESC LIMIT 1");
        }
    }
}
