/*
 * Checks the barcode built by GeneradorDeCodigoDeBarras: its fields are zero-padded into fixed
 * positions, and its last character is the check digit computed from the rest.
 */
using System;
using DalveDor.Backend.AgenciasDeCobros;
using Xunit;

namespace DalveDor.Tests
{
    public class AgenciasDeCobrosTests
    {
        [Fact]
        public void CodigoDeBarras_ArmaLosCamposYElDigitoVerificador()
        {
            var cod = new GeneradorDeCodigoDeBarras().ObtenerCodigoDeBarras("123", 45, 678, 123.05m, new DateTime(2024, 2, 1));

            Assert.Equal("00012305", cod.importeAlVencimiento);
            Assert.Equal("24032", cod.vencimiento);
            // The field widths 3 + 8 + 11 + 8 + 5 + 6 + 2 add up to 43. The amount 123.05 is
            // written in cents as 00012305, and 1 February 2024 becomes year 24 followed by day of
            // year 032.
            Assert.Equal("123" + "00000045" + "00000000678" + "00012305" + "24032" + "000000" + "01", cod.codigoDeBarras.Substring(0, 43));
            Assert.Equal(44, cod.codigoDeBarras.Length);
            Assert.Equal(cod.digitoVerificador, cod.codigoDeBarras.Substring(43));
        }

        [Fact]
        public void DigitoVerificador_EsElUltimoDigitoDeLaMitadDeLaSumaPonderada()
        {
            var generador = new GeneradorDeCodigoDeBarras();
            // 1*1 + 2*3 = 7, 7 / 2 = 3.5 -> 3
            Assert.Equal(3, generador.ObtenerCodigoVerificador("12"));
            // 9*1 + 9*3 + 9*5 + 9*7 + 9*9 = 225, 225 / 2 = 112.5 -> 2
            Assert.Equal(2, generador.ObtenerCodigoVerificador("99999"));
        }
    }
}
