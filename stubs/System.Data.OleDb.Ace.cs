// Stand-in for the ACE OLE DB driver (Microsoft.ACE.OLEDB.12.0, "Excel 12.0 XML"), a Windows driver that Mono's
// System.Data.OleDb cannot load: the members of OleDbConnection, OleDbCommand, OleDbDataAdapter and
// OleDbSchemaGuid that 003's ExcelProvider calls, reading the .xlsx named by "Data Source" with EPPlus. Declared in
// ExcelProvider's own namespace, so its code binds to them unchanged. As ACE does with HDR=Yes, each worksheet is a
// table "Name$" whose first row holds the column names; a cell in a date format reads as a DateTime.
using System;
using System.Data;
using System.IO;
using System.Linq;
using OfficeOpenXml;

namespace DalveDor.Common.Utilities.Providers
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection : IDisposable
    {
        private ExcelPackage _paquete;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        internal ExcelPackage Paquete
        {
            get
            {
                if (_paquete == null)
                    throw new InvalidOperationException("La conexión no está abierta");
                return _paquete;
            }
        }

        public void Open()
        {
            var origen = ConnectionString.Split(';').Select(p => p.Split(new[] { '=' }, 2))
                .FirstOrDefault(p => p.Length == 2 && p[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase));
            if (origen == null || !File.Exists(origen[1].Trim()))
                throw new InvalidOperationException("No se encuentra el archivo de Excel");
            _paquete = new ExcelPackage(new FileInfo(origen[1].Trim()));
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var tabla = new DataTable("Tables");
            tabla.Columns.Add("TABLE_NAME", typeof(string));
            foreach (var hoja in Paquete.Workbook.Worksheets)
                tabla.Rows.Add(hoja.Name + "$");
            return tabla;
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_paquete != null)
                _paquete.Dispose();
            _paquete = null;
        }
    }

    public class OleDbCommand
    {
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand _comando;

        public OleDbDataAdapter(OleDbCommand comando)
        {
            _comando = comando;
        }

        // Answers "SELECT * FROM [Name$]": the whole used range of that worksheet
        public int Fill(DataTable tabla)
        {
            var texto = _comando.CommandText;
            var nombre = texto.Substring(texto.IndexOf('[') + 1).TrimEnd(']', ' ').TrimEnd('$');
            var hoja = _comando.Connection.Paquete.Workbook.Worksheets[nombre];
            if (hoja == null || hoja.Dimension == null)
                return 0;
            int primera = hoja.Dimension.Start.Column, ultima = hoja.Dimension.End.Column;
            for (var c = primera; c <= ultima; c++)
            {
                var titulo = hoja.Cells[hoja.Dimension.Start.Row, c].Text;
                tabla.Columns.Add(string.IsNullOrEmpty(titulo) || tabla.Columns.Contains(titulo) ? "F" + (c - primera + 1) : titulo, typeof(object));
            }
            var filas = 0;
            for (var r = hoja.Dimension.Start.Row + 1; r <= hoja.Dimension.End.Row; r++)
            {
                var valores = new object[ultima - primera + 1];
                for (var c = primera; c <= ultima; c++)
                {
                    var celda = hoja.Cells[r, c];
                    var valor = celda.Value;
                    if (valor is double && celda.Style.Numberformat.Format.IndexOfAny(new[] { 'd', 'y' }) >= 0)
                        valor = DateTime.FromOADate((double)valor);
                    valores[c - primera] = valor ?? DBNull.Value;
                }
                if (valores.All(v => v == DBNull.Value))
                    continue;
                tabla.Rows.Add(valores);
                filas++;
            }
            return filas;
        }
    }
}
