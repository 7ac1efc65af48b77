/*
 * Reads the worksheets of an Excel workbook at PathArchivo into a DataSet through the ACE OLE DB
 * provider, with one DataTable per sheet, named like the sheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;

namespace DalveDor.Common.Utilities.Providers
{
    public class ExcelProvider
    {
        public string PathArchivo { get; set; }

        public ExcelProvider(string pathArchivo)
        {
            PathArchivo = pathArchivo;
        }

        private string GetConnectionString()
        {
            // Each pair is emitted as key=value; and Data Source is read from PathArchivo when the
            // string is built, so changing the property affects the next read.
            var props = new Dictionary<string, string>
            {
                ["Provider"] = "Microsoft.ACE.OLEDB.12.0;",
                ["Extended Properties"] = "Excel 12.0 XML",
                ["Data Source"] = PathArchivo
            };

            var sb = new StringBuilder();

            foreach (var prop in props)
            {
                sb.Append(prop.Key);
                sb.Append('=');
                sb.Append(prop.Value);
                sb.Append(';');
            }

            return sb.ToString();
        }

        public DataSet ReadExcelFile(string fileNotEmpty) 
        {
            DataSet ds = new DataSet();
            using (OleDbConnection conn = new OleDbConnection(GetConnectionString()))
            {
                // A failure here, such as a missing file or an absent provider, throws before
                // anything is read.
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = conn;
                // Get schema table of excel sheet
                DataTable dtExcelSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                // The schema lists sheets and named ranges; only names containing '$' are queried,
                // which covers normal 'Sheet1$' sheets and cell ranges.
                foreach (DataRow row in dtExcelSchema.Rows)
                {
                    string sheet = row["TABLE_NAME"].ToString();
                    //normal worksheet store as 'Sheet1$' 
                    //sheet with renamed name store as 'Sheet1'
                    //sheet with cell range or special name store as 'Sheet1$A1:D4' or 'SpecialRange'

                    if (sheet.EndsWith("$") || sheet.Contains("$"))
                    {
                        //Read data from excel using sheet name
                        cmd.CommandText = "SELECT * FROM [" + sheet + "]";
                        // One command object is reused, its CommandText replaced for each sheet
                        // before a new adapter fills a table.
                        DataTable dt = new DataTable();
                        dt.TableName = sheet;
                        OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                        da.Fill(dt);
                        ds.Tables.Add(dt);
                    }

                }
                cmd = null;
                conn.Close();
            }
            return ds;
        }
    }
}
