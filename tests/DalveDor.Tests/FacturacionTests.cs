using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Dapper;
using DalveDor.Backend.AgenciasDeCobros;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.Common.Entities.DTOs;
using iTextSharp.text.pdf;
using Xunit;

namespace DalveDor.Tests
{
    public class FacturacionTests
    {
        private const string HOY = "13/12/2026";
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        private readonly int inscripto, consumidor, agua, centro;

        /// <summary>
        /// An electronic billing centre (point of sale 3); a Responsable Inscripto and a Consumidor Final, each with a subscription
        /// of 6050 imputed for December and a sale of bottles at 1210 (VAT 21 %), both with a cycle from the 14th to the 13th.
        /// </summary>
        public FacturacionTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            centro = Insertar("INSERT INTO CentrosDeFacturacion (razonSocial, cuit, tipoFacturacion_ids, puntoDeVenta, nombreArchivoCertificado, codigoEmpresaRapipago) " +
                "VALUES ('Aguas SA', '30-71234567-1', 1, '3', 'cert.pem', 123)");
            agua = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual, tipoDeIva_consumidorFinal) VALUES ('Bidón 20 l', 'B20', 1210, 100, 5)");
            inscripto = Cliente("Panadería Trejo", 1, "30-70000001-5", null);
            consumidor = Cliente("María Gómez", 2, null, "30555666");
        }

        private int Cliente(string nombre, int condicionIva, string cuit, string dni)
        {
            var datos = Insertar("INSERT INTO DatosFacturacion (condicionIva_ids, tipoFactura_ids, razonSocial, cuit, dniPersona, centroFacturacion_id) VALUES (@condicionIva, @condicionIva, " +
                "@nombre, @cuit, @dni, @centro)", new { condicionIva, nombre, cuit, dni, centro });
            Insertar("INSERT INTO CiclosDeFacturacion (datosFacturacion_id, diaInicio, diaFin, imputarAbonos, facturarAbonoEnFin) VALUES (@datos, 14, 13, 1, 1)", new { datos });
            var id = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids, datosFacturacion_id) VALUES (@nombre, '2026-01-01', 1, @datos)", new { nombre, datos });
            Insertar("INSERT INTO AbonosClientes (cliente_id, leyendaFactura, fechaVigencia, precio, cantidadAbonos, ivaNoExcentos) VALUES (@id, 'Abono mensual', '2026-12-01', 6050, 1, 5)", new { id });
            return id;
        }

        private static int Insertar(string sql, object parametros = null)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.ExecuteScalar<int>(sql + "; SELECT last_insert_rowid();", parametros);
            }
        }

        private static T Valor<T>(string sql, object parametros = null)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.ExecuteScalar<T>(sql, parametros);
            }
        }

        private Newtonsoft.Json.Linq.JToken Pedir(string metodo, string controlador, string accion, params string[] campos)
        {
            var r = sitio.Pedir(metodo, controlador, accion, admin, campos);
            Assert.Null(r.Error);
            return Newtonsoft.Json.Linq.JToken.FromObject(((JsonResult)r.Resultado).Data);
        }

        private void Vender(int cliente, int cantidad)
        {
            Assert.Equal("0", (string)Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", "Cliente_id=" + cliente, "FechaVentaEntrega=" + HOY, "MontoCobradoCuenta=0",
                "ArticulosVendidos[0].Articulo_id=" + agua, "ArticulosVendidos[0].Cantidad=" + cantidad)["Codigo"]);
        }

        [Fact]
        public void FacturaElectronica_UnaVez_ConCae()
        {
            Pedir("GET", "Facturacion", "ImputarAbonosDeCliente", "fecha=" + HOY);
            Vender(inscripto, 2);
            Pedir("GET", "Facturacion", "GenerarProcesosFacturacionHoy");
            var proceso = (long)Pedir("POST", "Facturacion", "ObtenerProcesos", "fecha=" + HOY, "estadoProceso=1", "tipoClienteId=0").First(p => (int)p["cliente_id"] == inscripto)["id"];
            var r = Pedir("POST", "Facturacion", "ProcesarFacturacion", "procesoId=" + proceso, "fecha=" + HOY);
            Assert.Equal("0", (string)r["error"]);
            var factura = (long)r["facturas"];
            Assert.Equal(factura, (long)Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=" + factura));
        }
    }
}
