/*
 * Turns object lists into .xlsx files with EPPlus. ToDataTable reflects over T's public properties
 * into a DataTable, and GenerarExcel writes each table as a worksheet with a header row. The
 * generic GenerarExcel chains the two and names the file with a new GUID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using OfficeOpenXml;

namespace DalveDor.Common.Utilities
{
    public class ExportToExcel
    {
        /// <summary>
        /// Uses a single sheet named 'tab1' and returns the full path of the new file inside
        /// pathFolder.
        /// </summary>
        public static string GenerarExcel<T>(IEnumerable<T> items, string pathFolder)
        {
            var tables = ToDataTable(items);
            Dictionary<string, DataTable> tabs = new Dictionary<string, DataTable>();
            tabs.Add("tab1", tables);
            var fileName = Guid.NewGuid().ToString() + ".xlsx";
            var pathFile = Path.Combine(pathFolder, fileName);
            GenerarExcel(tabs, pathFile);
            return pathFile;
        }

        public static void GenerarExcel(Dictionary<string, DataTable> tabs, string pathFile)
        {
            try
            {
                using (ExcelPackage pck = new ExcelPackage(new FileInfo(pathFile)))
                {
                    int numTables = 0;
                    foreach (var tab in tabs)
                    {
                        // A null or column-less table aborts the whole export; the outer catch
                        // rewraps it, so the message starts with the prefix twice.
                        if (tab.Value == null) throw new Exception("ExportToExcel: Null or empty input table!\n");
                        if (tab.Value.Columns.Count == 0) throw new Exception("ExportToExcel: Null or empty input table!\n");
                        // add worksheet to Excel file
                        ExcelWorksheet w = pck.Workbook.Worksheets.Add(tab.Key);
                        //Add headers
                        for (int i = 0; i < tab.Value.Columns.Count; i++)
                        {
                            // EPPlus cells are 1-based: row 1 holds column names and data starts
                            // at row 2.
                            w.Cells[1, i + 1].Value = tab.Value.Columns[i].ColumnName;
                        }
                        //Add values
                        for (int i = 0; i < tab.Value.Rows.Count; i++)
                        {
                            for (int j = 0; j < tab.Value.Columns.Count; j++)
                            {
                                try
                                {
                                    // A value EPPlus rejects is skipped, leaving that cell empty
                                    // while the rest of the export continues.
                                    w.Cells[i + 2, j + 1].Value = tab.Value.Rows[i][j];
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        numTables++;
                    }
                    //if a file name was chosen then save the file locally.
                    if (!string.IsNullOrEmpty(pathFile))
                    {
                        try { pck.Save(); }
                        catch (Exception e) { throw new Exception("ExportToExcel: Excel file could not be saved! Check filepath.\n" + e.Message); }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including those from Save, leaves as a plain Exception with the
                // 'ExportToExcel:' prefix and only the inner message text.
                throw new Exception("ExportToExcel: \n" + e.Message);
            }
        }

        public static DataTable CreateDataTableForPropertiesOfType<T>()
        {
            DataTable dt = new DataTable();
            PropertyInfo[] pi = typeof(T).GetProperties();

            foreach (PropertyInfo p in pi)
            {
                Type ColType = null;

                // A Nullable property type uses its underlying type, so int? becomes an int
                // column, since DataColumn cannot hold Nullable types.
                if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    ColType = p.PropertyType.GetGenericArguments()[0];
                }
                else
                {
                    ColType = p.PropertyType;
                }

                DataColumn dc = new DataColumn(p.Name, ColType);

                // Only readable properties become columns, in GetProperties order.
                if (p.CanRead)
                {
                    dt.Columns.Add(dc);
                }

            }

            return dt;
        }


        public static DataTable ToDataTable<T>(IEnumerable<T> items)
        {
            DataTable dtReturn = CreateDataTableForPropertiesOfType<T>();
            // column names 
            PropertyInfo[] oProps = typeof(T).GetProperties();

            // Add in the rows.
            foreach (T rec in items)
            {
                var dr = dtReturn.NewRow();

                for (int i = 0; i < dtReturn.Columns.Count; i++)
                {
                    // Column i is filled from property i, so this relies on the columns and oProps
                    // coming from the same GetProperties order.
                    if (oProps[i].CanRead)
                    {
                        object val = oProps[i].GetValue(rec, null);
                        // Null values are skipped, leaving the cell DBNull.
                        if (val != null) dr[i] = val;
                    }
                }

                dtReturn.Rows.Add(dr);
            }

            return dtReturn;
        }
    }
}
