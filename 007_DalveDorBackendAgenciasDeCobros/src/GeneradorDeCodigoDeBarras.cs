/*
 * Builds a numeric barcode string for a payment agency from a company code, client number, invoice
 * id, amount and due date, then appends a check digit. ObtenerCodigoDeBarras formats each field,
 * using the private helpers for the amount and the date. It joins the fields in a fixed order and
 * passes the result to ObtenerCodigoVerificador. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Backend.AgenciasDeCobros
{
    public class GeneradorDeCodigoDeBarras
    {
        public int ObtenerCodigoVerificador(string codigo)
        {
            // The weights are a leading 1 followed by the repeating cycle 3,5,7,9. Every character
            // of codigo must be a digit, or Convert.ToInt16 throws.
            List<short> seteDeCodigo = "1357935793579357935793579357935793579357935793579357935793579357935793579357935793579357935793579".ToCharArray().Select(x => Convert.ToInt16(x.ToString())).ToList();
            List<short> codigoGenerado = codigo.ToCharArray().Select(x => Convert.ToInt16(x.ToString())).ToList();

            int suma = 0;
            for (int posicion = 0; posicion < codigoGenerado.Count; posicion++)
            {
                suma += seteDeCodigo[posicion] * codigoGenerado[posicion];
            }

            // The check digit is the last digit of the integer part of half the weighted sum; for
            // "12", suma = 1*1 + 3*2 = 7, half is 3.5, and the result is 3.
            decimal mitad = (decimal)suma / 2;
            // Only the text before the current culture's currency decimal separator is kept as the
            // integer part.
            char decimalSeparador = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];
            string res = mitad.ToString().Split(decimalSeparador)[0];

            return Convert.ToInt16(res.Substring(res.Length - 1, 1));
        }

        public CodigoDeBarraAgeniaDto ObtenerCodigoDeBarras(string codigoDeEmpresa, int numeroDeCliente, long facturaId, decimal importe, DateTime fechaVencimiento)
        {
            CodigoDeBarraAgeniaDto cod = new CodigoDeBarraAgeniaDto()
            {
                tipoComprobante_ids = 1,
                idEntidad = facturaId,
                codigoDeLaEmpresa = Misc.FillString(codigoDeEmpresa, '0', true, 3),
                numeroDeCliente = Misc.FillString(numeroDeCliente.ToString(), '0', true, 8),
                numeroDeComprobante = Misc.FillString(facturaId.ToString(), '0', true, 11),
                importeAlVencimiento = ObtenerImporte(importe),
                vencimiento = ObtenerFecha(fechaVencimiento),
                recargo = Misc.FillString("0", '0', true, 6),
                diasAlSegundoVencimiento = Misc.FillString("1", '0', true, 2)
            };

            // This field order defines the barcode layout, and the check digit is computed over
            // exactly this string before it is appended.
            string codigoSinVerificador = cod.codigoDeLaEmpresa + cod.numeroDeCliente + cod.numeroDeComprobante + cod.importeAlVencimiento + cod.vencimiento + cod.recargo + cod.diasAlSegundoVencimiento;
            cod.digitoVerificador = ObtenerCodigoVerificador(codigoSinVerificador).ToString();
            cod.codigoDeBarras = codigoSinVerificador + cod.digitoVerificador;

            return cod;
        }

        private string ObtenerImporte(decimal importe)
        {
            // The invariant culture makes '.' the separator, so 1234.5 splits into "1234" and
            // "50".
            string[] imp = importe.ToString("0.00", CultureInfo.InvariantCulture).Split('.');

            int parteEntera = int.Parse(imp[0]);
            int parteFraccionaria = int.Parse(imp[1]);

            return Misc.FillString(parteEntera.ToString(), '0', true, 6) + Misc.FillString(parteFraccionaria.ToString(), '0', true, 2);
        }

        private string ObtenerFecha(DateTime fecha)
        {
            // The year is stored as its offset from 2000 and the day as its day of the year, so 1
            // Feb 2024 gives ani 24 and dias 32.
            int ani = fecha.Year - 2000;
            DateTime añoActual = new DateTime(fecha.Year, 1, 1);
            int dias = (fecha - añoActual).Days + 1;

            return ani.ToString() + Misc.FillString(dias.ToString(), '0', true, 3);
        }
    }
}
