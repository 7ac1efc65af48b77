using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace DalveDor.BackEnd.DataRepository
{
    /// <summary>
    /// The program's PDFs (iTextSharp.LGPLv2.Core, its one PDF package, with the standard fonts): written under the
    /// site's folder Archivos/{carpeta} and answered by path.
    /// </summary>
    public static class DocumentosPdf
    {
        private static readonly CultureInfo cultura = CultureInfo.GetCultureInfo("es-AR");

        public static string Carpeta(string carpeta)
        {
            var ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", carpeta);
            Directory.CreateDirectory(ruta);
            return ruta;
        }

        /// <summary>
        /// A document with a title, lines of text and, when given, a table whose first row is its header.
        /// </summary>
        public static void Escribir(string ruta, string titulo, IEnumerable<string> lineas, List<string[]> tabla)
        {
            using (var archivo = new FileStream(ruta, FileMode.Create))
            {
                var documento = new Document(PageSize.A4);
                PdfWriter.GetInstance(documento, archivo);
                documento.Open();
                documento.Add(new Paragraph(titulo, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14)));
                foreach (var linea in lineas)
                    documento.Add(new Paragraph(linea, FontFactory.GetFont(FontFactory.HELVETICA, 10)));
                if (tabla != null && tabla.Count > 0)
                {
                    var grilla = new PdfPTable(tabla[0].Length) { WidthPercentage = 100, SpacingBefore = 10 };
                    foreach (var fila in tabla)
                        foreach (var celda in fila)
                            grilla.AddCell(new Phrase(celda ?? "", FontFactory.GetFont(FontFactory.HELVETICA, 9)));
                    documento.Add(grilla);
                }
                documento.Close();
            }
        }

        public static string Importe(decimal monto)
        {
            return monto.ToString("N2", cultura);
        }
    }
}
