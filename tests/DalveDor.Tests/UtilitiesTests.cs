/*
 * Checks the file helpers of the common utilities against concrete data. The fixed-width writer
 * must turn one FacturasHeader into exactly one padded text record. The fixed-width readers must
 * fill entity properties both from a temporary file and from in-memory lines. The Excel export
 * must write a sheet that EPPlus can open and read back cell by cell.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas;
using DalveDor.Common.Utilities;
using OfficeOpenXml;
using Xunit;

namespace DalveDor.Tests
{
    public class UtilitiesTests
    {
        /// <summary>
        /// Layout for reading lines by position. The test expects PositionTo to be exclusive, so 0
        /// to 3 takes "ABC". A field that gives only a Length continues where the field before it,
        /// by Order, ended.
        /// </summary>
        public class RegistroPorPosicion
        {
            [ReadFromTextFile(Order = 1, PositionFrom = 0, PositionTo = 3)]
            public string codigo { get; set; }

            [ReadFromTextFile(Order = 2, PositionFrom = 3, PositionTo = 9)]
            public decimal importe { get; set; }

            [ReadFromTextFile(Order = 3, Length = 2)]
            public int cuotas { get; set; }
        }

        public class Fila
        {
            public string nombre { get; set; }
            /// <summary>
            /// Nullable so the export has a row whose second cell has no value.
            /// </summary>
            public int? cantidad { get; set; }
        }

        [Fact]
        public void ArchivoDeAnchoFijo_SigueElAtributoExportToTextFile()
        {
            var header = new FacturasHeader { codigoEmpresa = 12, fechaArchivo = "20240201", filler = "" };

            // Splitting on both '\r' and '\n' and dropping empty entries means a trailing line
            // break of either style adds no element, so Assert.Single counts records only.
            var lineas = Encoding.UTF8.GetString(FileFunctions.GetColumnFixedFile(new List<FacturasHeader> { header }))
                .Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);

            Assert.Single(lineas);
            // codigoEmpresa 12 is zero-padded to the four characters "0012" and fechaArchivo is
            // copied as is. The empty filler comes out as 263 zeros, and the other segments are
            // constant parts of the expected record.
            Assert.Equal("0" + "400" + "0012" + "20240201" + "1" + new string('0', 263), lineas[0]);
        }

        [Fact]
        public void LecturaDeAnchoFijo_PorLargoYPorPosicion()
        {
            var path = Path.GetTempFileName();
            // The line is 100 characters: 16 of data followed by 84 spaces.
            File.WriteAllLines(path, new[] { "1400586620240201" + new string(' ', 84) });
            var header = FileFunctions.ReadFromTextFile<CobranzaHeader>(path).Single();
            // The file is removed right after reading, so the assertions work only on the returned
            // entity.
            File.Delete(path);

            // The expected values split the prefix as "1" | "400" | "5866" | "20240201".
            Assert.Equal(1, header.codigoRegistro);
            Assert.Equal(400, header.codigoPrisma);
            Assert.Equal(5866, header.codigoEmpresa);
            Assert.Equal("20240201", header.fechaArchivo);

            var registro = FileFunctions.ReadFromLines<RegistroPorPosicion>(new List<string> { "ABC00125003" }).Single();
            Assert.Equal("ABC", registro.codigo);
            // "001250" at positions 3 to 9 must read as 12.50, so the amount carries two implied
            // decimals.
            Assert.Equal(12.50m, registro.importe);
            // After the amount ends at 9, the two characters "03" give 3 installments.
            Assert.Equal(3, registro.cuotas);
        }

        [Fact]
        public void ExportacionAExcel_SeLeeDeVuelta()
        {
            var carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(carpeta);
            var filas = new List<Fila> { new Fila { nombre = "Bidón 20 l", cantidad = 3 }, new Fila { nombre = "Dispenser" } };

            // The returned path points inside carpeta, which is removed recursively at the end of
            // the test.
            var archivo = ExportToExcel.GenerarExcel(filas, carpeta);

            using (var pck = new ExcelPackage(new FileInfo(archivo)))
            {
                var hoja = pck.Workbook.Worksheets["tab1"];
                // Row 1 holds the property names as headers, and each item follows on its own row.
                Assert.Equal("nombre", hoja.Cells[1, 1].Value);
                Assert.Equal("cantidad", hoja.Cells[1, 2].Value);
                Assert.Equal("Bidón 20 l", hoja.Cells[2, 1].Value);
                // Converted first because the numeric type stored in the cell need not be int.
                Assert.Equal(3, System.Convert.ToInt32(hoja.Cells[2, 2].Value));
                Assert.Equal("Dispenser", hoja.Cells[3, 1].Value);
                // A null cantidad leaves the cell with empty text.
                Assert.Equal("", hoja.Cells[3, 2].Text);
            }
            Directory.Delete(carpeta, true);
        }
    }
}
