/*
 * Moves data between objects, fixed-width text and zip archives. The writers take a list of
 * ColumnFixedFileConfiguration, either passed in or built by GetConfiguracionToExport from each
 * property's Entities ExportToTextFileAttribute. They render every item as one padded line through
 * Misc.FillString and return the file as bytes. ReadFromLines does the reverse, slicing lines into
 * new T objects as ReadFromTextFileAttribute describes. The zip helpers pack files from disk or
 * byte arrays, and the remaining methods read and write whole files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities;

namespace DalveDor.Common.Utilities
{
    public class FileFunctions
    {
        public static void CreateZipFile(Dictionary<string, string> archivosAComprimir, string pathDelArchivo)
        {

            // Keys are entry names inside the archive and values are source paths; Create mode
            // makes ZipFile.Open fail if pathDelArchivo already exists.
            using (ZipArchive archive = ZipFile.Open(pathDelArchivo, ZipArchiveMode.Create))
            {
                foreach (var archivo in archivosAComprimir)
                {
                    archive.CreateEntryFromFile(archivo.Value, archivo.Key);
                }
            }
        }

        public static void CreateZipFile(List<Tuple<string, string>> archivosAComprimir, string pathDelArchivo)
        {
            var archivos = new Dictionary<string, string>();
            foreach (var archivoAComprimir in archivosAComprimir)
            {
                // Item1 is the entry name and Item2 the path; a repeated entry name makes
                // Dictionary.Add throw before any archive is created.
                archivos.Add(archivoAComprimir.Item1, archivoAComprimir.Item2);
            }
            CreateZipFile(archivos, pathDelArchivo);
        }

        public static List<string> GetFileLines<T>(List<T> items, List<ColumnFixedFileConfiguration> configuration)
        {
            var lines = new List<string>();
            foreach (var item in items)
            {
                StringBuilder lineString = new StringBuilder();
                // Columns are sorted by Order for each item; OrderBy is stable, so equal Orders
                // keep list order.
                foreach (var conf in configuration.OrderBy(x => x.Order).ToList())
                {
                    // A null property value comes back as null, which FillString renders as pure
                    // padding.
                    var colVal = Misc.GetPropValueAsString(item, conf.Property);
                    if (!string.IsNullOrEmpty(colVal) && conf.replaceDecimal)
                    {
                        // replace decimal comma by period
                        colVal = colVal.Replace(",", ".");
                    }
                    // Every column is exactly Lenght characters. With Lenght 5, '0' and left fill,
                    // 42 becomes '00042', and a longer value is cut to its first five characters.
                    string valString = Misc.FillString(colVal, conf.CharToFill, conf.FillToLeft, conf.Lenght);
                    lineString.Append(valString);
                }
                lines.Add(lineString.ToString());
            };
            return lines;
        }

        public static byte[] GetColumnFixedFile<T>(List<T> items, List<ColumnFixedFileConfiguration> configuration)
        {
            // Builds lines the same way as GetFileLines and writes each with WriteLine. Closing
            // the writer also closes memoryStream, but ToArray still reads a closed MemoryStream.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(memoryStream))
                {
                    foreach (var item in items)
                    {
                        StringBuilder lineString = new StringBuilder();
                        foreach (var conf in configuration.OrderBy(x => x.Order).ToList())
                        {
                            var colVal = Misc.GetPropValueAsString(item, conf.Property);
                            if (!string.IsNullOrEmpty(colVal) && conf.replaceDecimal)
                            {
                                // replace decimal comma by period
                                colVal = colVal.Replace(",", ".");
                            }
                            string valString = Misc.FillString(colVal, conf.CharToFill, conf.FillToLeft, conf.Lenght);
                            lineString.Append(valString);
                        }
                        sw.WriteLine(lineString);
                    }
                    sw.Flush();
                    sw.Close();
                }
                return memoryStream.ToArray();
            }
        }

        public static byte[] GetColumnFixedFile<T>(List<T> items)
        {
            // Uses only properties carrying the Entities export attribute; all others are left out
            // of the file.
            List<ColumnFixedFileConfiguration> configuration = GetConfiguracionToExport<T>();
            return GetColumnFixedFile(items, configuration);
        }

        public static byte[] GetFileFromLines(List<string> items)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(memoryStream))
                {
                    foreach (var item in items)
                    {
                        // WriteLine appends Environment.NewLine after every line, including the
                        // last.
                        sw.WriteLine(item);
                    }
                    sw.Flush();
                    sw.Close();
                }
                return memoryStream.ToArray();
            }
        }

        public static byte[] GetColumnFixedFile<T, W, Z>(List<T> itemsT, List<W> itemsW, List<Z> itemsZ)
        {
            // Each record type gets its own column layout. The lines are joined into one file as
            // all T records, then all W, then all Z.
            var configT = GetConfiguracionToExport<T>();
            var configW = GetConfiguracionToExport<W>();
            var configZ = GetConfiguracionToExport<Z>();
            var linesT = GetFileLines(itemsT, configT);
            var linesW = GetFileLines(itemsW, configW);
            var linesZ = GetFileLines(itemsZ, configZ);
            linesT.AddRange(linesW);
            linesT.AddRange(linesZ);
            return GetFileFromLines(linesT);
        }

        public static List<ColumnFixedFileConfiguration> GetConfiguracionToExport<T>()
        {
            var configuration = new List<ColumnFixedFileConfiguration>();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                // Only the first matching attribute declared directly on the property is used;
                // properties without one are not exported.
                DalveDor.Common.Entities.ExportToTextFileAttribute attribute = Attribute.GetCustomAttributes(prop, false).OfType<DalveDor.Common.Entities.ExportToTextFileAttribute>().FirstOrDefault();
                if (attribute != null)
                {
                    try
                    {
                        // replaceDecimal is always false here, so attribute-driven exports never
                        // swap commas for periods.
                        configuration.Add(new ColumnFixedFileConfiguration
                        {
                            Order = attribute.Order,
                            CharToFill = attribute.CharToFill,
                            replaceDecimal = false,
                            FillToLeft = attribute.FillLeft,
                            Lenght = attribute.Length,
                            Property = prop.Name,
                        });

                    }
                    catch (Exception)
                    {
                    }
                }
            };
            return configuration;
        }
        public static byte[] CompressFiles(SortedList<string, byte[]> byteList)
        {
            using (MemoryStream zipMemoryStream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zipMemoryStream, ZipArchiveMode.Update))
                {
                    // SortedList enumerates by key, so entries appear in key order.
                    foreach (var file in byteList)
                    {
                        var entry = archive.CreateEntry(file.Key);
                        using (var fileStream = new MemoryStream(file.Value))
                        using (Stream entryStream = entry.Open())
                        {
                            fileStream.CopyTo(entryStream);
                        }
                    }
                }
                // ToArray runs only after the archive is disposed, because the zip central
                // directory is written on dispose; reading earlier would give an incomplete
                // archive.
                return zipMemoryStream.ToArray();
            }
        }

        public static byte[] CompressFiles(SortedList<string, string> filesPaths)
        {
            using (MemoryStream zipMemoryStream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zipMemoryStream, ZipArchiveMode.Update))
                {
                    foreach (var file in filesPaths)
                    {
                        var entry = archive.CreateEntry(file.Key);
                        // Source files are opened read-only and copied straight into the entry; a
                        // missing path throws, and no bytes are returned.
                        using (FileStream fileStream = new FileStream(file.Value, FileMode.Open, FileAccess.Read))
                        using (Stream entryStream = entry.Open())
                        {
                            fileStream.CopyTo(entryStream);
                        }
                    }
                }
                return zipMemoryStream.ToArray();
            }
        }

        public static IList<T> ReadFromTextFile<T>(string filePath) where T : new()
        {
            // Reads the whole file into memory before parsing.
            return ReadFromLines<T>(ReadTextLinesFromFile(filePath));
        }

        public static IList<T> ReadFromLines<T>(List<string> lines) where T : new()
        {
            var configuration = new List<ReadFromTextFileAttribute>();
            var result = new List<T>();

            // Collects the ReadFromTextFileAttribute found on each of T's properties, records the
            // property name and type on it, and then sorts the list by Order.
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                ReadFromTextFileAttribute attribute = Attribute.GetCustomAttributes(prop, false).OfType<ReadFromTextFileAttribute>().FirstOrDefault();
                if (attribute != null)
                {
                    attribute.PropertyName = prop.Name;
                    attribute.PropertyType = prop.PropertyType;
                    configuration.Add(attribute);
                }
            }

            // order buy order
            configuration = configuration.OrderBy(x => x.Order).ToList();

            foreach (var line in lines)
            {
                // position marks where the next sequential field starts and is reset for every
                // line.
                int position = 0;
                T obj = new T();
                foreach (ReadFromTextFileAttribute conf in configuration)
                {
                    object value = string.Empty;
                    try
                    {
                        // With PositionTo above zero, the field is the absolute slice from
                        // PositionFrom up to PositionTo, and position still advances by that width
                        // rather than jumping to PositionTo. Otherwise Length characters are taken
                        // from position, so Lengths 3 then 5 read columns 0-2 and 3-7.
                        if (conf.PositionTo > 0)
                        {
                            value = line.Substring(conf.PositionFrom, conf.PositionTo - conf.PositionFrom);
                            position += (conf.PositionTo - conf.PositionFrom);
                        }
                        else
                        {
                            value = line.Substring(position, conf.Length);
                            position += conf.Length;
                        }


                        // int and long fields read blank text as 0; otherwise Convert parses the
                        // digits and allows surrounding spaces.
                        if (conf.PropertyType == typeof(int))
                        {
                            if (string.IsNullOrEmpty(value.ToString().Trim()))
                            {
                                value = 0;
                            }
                            else
                            {
                                value = Convert.ToInt32(value);
                            }
                        }
                        else if (conf.PropertyType == typeof(decimal))
                        {
                            if (string.IsNullOrEmpty(value.ToString().Trim()))
                            {
                                value = 0m;
                            }
                            else
                            {
                                // Decimals carry two implied decimal places, as Misc.RemoveDecimal
                                // writes them: '001250' becomes 12.50.
                                value = Misc.GetDecimalFromString(value.ToString());
                            }
                        }
                        else if (conf.PropertyType == typeof(long))
                        {
                            if (string.IsNullOrEmpty(value.ToString().Trim()))
                            {
                                value = 0L;
                            }
                            else
                            {
                                value = Convert.ToInt64(value);
                            }
                        }
                        // Types other than int, decimal and long receive the raw, untrimmed slice,
                        // so string properties keep their padding.
                        obj.GetType().GetProperty(conf.PropertyName).SetValue(obj, value);
                    }
                    catch (Exception ex)
                    {
                        // Any slicing, parsing or assignment failure, such as a line shorter than
                        // its fields, is rethrown naming the property and the raw value.
                        throw new Exception("Error en el campo :" + conf.PropertyName + ". Valor: " + value + ". Error: " + ex.Message);
                    }
                }
                result.Add(obj);
            }
            return result;
        }

        public static List<string> ReadTextLinesFromFile(string path)
        {
            string line;
            List<string> lines = new List<string>();
            // Read the file and display it line by line.

            System.IO.StreamReader file = new System.IO.StreamReader(path);
            // StreamReader detects a byte-order mark and otherwise reads UTF-8; line breaks are
            // dropped.
            while ((line = file.ReadLine()) != null)
            {
                lines.Add(line);
            }
            file.Close();
            file.Dispose();
            return lines;
        }

        public static string ReadStringLinesFromFile(string path)
        {
            StringBuilder file = new StringBuilder();
            string line;
            // Read the file and display it line by line.
            System.IO.StreamReader fileReader = new System.IO.StreamReader(path);
            while ((line = fileReader.ReadLine()) != null)
            {
                // AppendLine rewrites every line ending as Environment.NewLine and adds one after
                // the last line.
                file.AppendLine(line);
            }
            fileReader.Close();
            fileReader.Dispose();
            return file.ToString();
        }

        public static void ByteArrayToFile(string filePath, byte[] byteArray)
        {
            // FileMode.Create overwrites an existing file, truncating it first.
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }
        }

        public static byte[] ReadAllBytes(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized to the whole file and filled with one Read call.
                byte[] byteFile = new byte[stream.Length];
                stream.Read(byteFile, 0, byteFile.Length);
                return byteFile;
            }
        }
    }
}
