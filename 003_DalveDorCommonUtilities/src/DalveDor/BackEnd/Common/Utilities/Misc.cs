/*
 * Static helpers shared across the back end: a shifted clock, Spanish day and month names,
 * day-first date parsing and day boundaries, padding, money rounding, implied-two-decimal
 * encoding, reflection-based CSV and property reads, accent stripping, number ranges and enum
 * descriptions. None of them keep state, and some build on others: the string date methods call
 * ConverToDateTime, and RemoveDecimal pads with FillString. ColumnFixedFileConfiguration describes
 * one fixed-width column for the text-file writers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace DalveDor.BackEnd.Common.Utilities
{
    public static class Misc
    {

        /// <summary>
        /// Fecha hora del momento (-3 de local time).
        /// </summary>
        /// <returns></returns>
        public static DateTime DateNow()
        {
            // Subtracts a fixed three hours from UtcNow with no daylight-saving rule; the result
            // keeps DateTimeKind.Utc.
            return DateTime.UtcNow.AddHours(-3);
        }

        /// <summary>
        /// Retorna el stringg correspondiente a un dia de la semana. 1 a 7. siendo lunes a domingo respectivamente.
        /// </summary>
        /// <param name="dia_ids"></param>
        /// <returns></returns>
        public static string ObtenerDiaDeSemana(int dia_ids)
        {
            // Monday is 1 and Sunday 7, the same scale ObtenerNumeroDiaDeLaSemana returns; other
            // numbers give an empty string.
            switch (dia_ids)
            {
                case 1:
                    return "Lunes";
                case 2:
                    return "Martes";
                case 3:
                    return "Miercoles";
                case 4:
                    return "Jueves";
                case 5:
                    return "Viernes";
                case 6:
                    return "Sábado";
                case 7:
                    return "Domingo";
                default:
                    return "";
            }
        }

        public static string ObtenerMes(int mes)
        {
            switch (mes)
            {
                case 1:
                    return "Enero";
                case 2:
                    return "Febrero";
                case 3:
                    return "Marzo";
                case 4:
                    return "Abril";
                case 5:
                    return "Mayo";
                case 6:
                    return "Junio";
                case 7:
                    return "Julio";
                case 8:
                    return "Agosto";
                case 9:
                    return "Septiembre";
                case 10:
                    return "Octubre";
                case 11:
                    return "Noviembre";
                case 12:
                    return "Diciembre";
                default:
                    return "";
            }
        }

        public static int ObtenerNumeroDiaDeLaSemana(DateTime dateTime)
        {
            // Maps .NET's Sunday-first DayOfWeek, where Sunday is 0, onto a Monday-first 1 to 7
            // scale.
            switch (dateTime.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 7;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static DateTime GetStartDate(this DateTime date)
        {
            return date.Date;
        }

        public static DateTime GetStartDate(this string date)
        {
            return ConverToDateTime(date).Date;
        }

        public static DateTime GetEndtDate(this string date)
        {
            DateTime endDate = ConverToDateTime(date);
            endDate = endDate.Date;
            endDate = endDate.AddDays(1);
            // Stepping back one millisecond from the next midnight gives 23:59:59.999 of the same
            // day, an inclusive upper bound.
            return endDate.AddMilliseconds(-1);
        }

        public static DateTime GetEndtDate(this DateTime date)
        {
            DateTime endDate = date.Date;
            endDate = endDate.AddDays(1);
            return endDate.AddMilliseconds(-1);
        }

        public static int GetLastMonthDay(DateTime date)
        {
            // Going to day 1 before adding a month keeps AddMonths from clamping a 31st. Stepping
            // one day back then gives the month's last day: any January date becomes 1 February
            // minus one day, 31.
            DateTime firstDayOfMonth = date.AddDays(-(date.Day - 1));
            firstDayOfMonth = firstDayOfMonth.Date;
            firstDayOfMonth = firstDayOfMonth.AddMonths(1);
            firstDayOfMonth = firstDayOfMonth.AddDays(-1);
            return firstDayOfMonth.Day;
        }

        public static DateTime ConverToDateTime(this string date)
        {
            // Expects day/month/year, optionally followed by a space and hour:minute. '05/03/yyyy
            // 14:30' gives day 5, month 3 at 14:30:00, and without a time part the result is
            // midnight. Seconds in the input are ignored, and missing parts, non-numeric text or
            // an impossible date throw.
            string hour = date.Split(' ').Length == 1 ? "" : date.Split(' ')[1];
            date = date.Split(' ')[0];
            int dia = Convert.ToInt32(date.Split('/')[0]);
            int mes = Convert.ToInt32(date.Split('/')[1]);
            int año = Convert.ToInt32(date.Split('/')[2]);

            if(hour == "")
                return new DateTime(año, mes, dia);

            int hora = Convert.ToInt32(hour.Split(':')[0]);
            int minuto = Convert.ToInt32(hour.Split(':')[1]);
            return new DateTime(año, mes, dia, hora, minuto, 0);
        }

        public static DateTime ConverToDateTimeFromYYYYMMDD(string date)
        {
            // Reads fixed positions of yyyyMMdd text: characters 0-3 are the year, 4-5 the month
            // and 6-7 the day; anything after is ignored.
            int año = Convert.ToInt32(date.Substring(0, 4));
            int mes = Convert.ToInt32(date.Substring(4, 2));
            int dia = Convert.ToInt32(date.Substring(6, 2));
            return new DateTime(año, mes, dia);
        }

        public static DateTime ConverToDateTimeFromAfipFormat(string date)
        {
            // Slash-separated input goes through the day-first parser and keeps any time;
            // otherwise it is read as yyyyMMdd.
            if(date.Contains("/"))
                return ConverToDateTime(date);
            int año = Convert.ToInt32(date.Substring(0, 4));
            int mes = Convert.ToInt32(date.Substring(4, 2));
            int dia = Convert.ToInt32(date.Substring(6, 2));
            return new DateTime(año, mes, dia);
        }

        public static string addZeros(int? value, int finalCount)
        {
            // Null becomes an empty string and so pads to all zeros: finalCount 5 gives '00000',
            // and 42 gives '00042'. Values already that long are returned untruncated.
            string val = value.HasValue ? value.Value.ToString() : "";
            while (val.Length < finalCount)
                val = "0" + val;
            return val;
        }

        public static string addZeros(long? value, int finalCount)
        {
            string val = value.HasValue ? value.Value.ToString() : "";
            while (val.Length < finalCount)
                val = "0" + val;
            return val;
        }

        public static string addZeros(string value, int finalCount)
        {
            string val = value == null ? "" : value;
            while (val.Length < finalCount)
                val = "0" + val;
            return val;
        }

        public static string FillString(string value, char charToFill, bool fillToLeft,int finalCount)
        {
            var val = value ?? "";
            // Unlike addZeros, over-long values are cut to finalCount, keeping the leftmost
            // characters whichever side is filled. 'abcdef' with 3 gives 'abc', while 'ab' filled
            // right with '*' to 5 gives 'ab***'.
            if (val.Length > finalCount)
                return val.Substring(0, finalCount);
            while (val.Length < finalCount)
            {
                if (fillToLeft)
                    val = charToFill + val;
                else
                    val = val + charToFill;
            }
            return val;
        }

        public static bool NumerosRepetidos(List<int> numeros)
        {
            // Compares every pair of positions; an empty or one-element list returns false.
            for (int i = 0; i < numeros.Count; i++)
            {
                for (int j = 0; j < numeros.Count; j++)
                {
                    if (j != i && numeros[j] == numeros[i])
                        return true;
                }
            }
            return false;
        }
        
        public static double RoundMoney(double value)
        {
            // Math.Round without a MidpointRounding argument rounds exact ties to even.
            return Math.Round(value, 2);
        }

        public static double RoundMoney(decimal value)
        {
            // The decimal is converted to double first, so the rounding happens in double.
            return Math.Round(Convert.ToDouble(value), 2);
        }

        /// <summary>
        /// The header is the public instance property names sorted by name and joined by comma and
        /// space. Each item then gives one line of values in that order, joined by a bare comma,
        /// with nulls adding nothing. Decimal values swap commas for periods so a culture's comma
        /// separator cannot split a field. Closing the writer before ToArray is fine, as a closed
        /// MemoryStream still returns its bytes.
        /// </summary>
        public static byte[] SerializeAsCsv<T>(this IEnumerable<T> list) 
        {
            var type = typeof(T);
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter solicitudesStreamWriter = new StreamWriter(memoryStream);

            var props = type.GetProperties(System.Reflection.BindingFlags.Public
                                      | System.Reflection.BindingFlags.Instance).OrderBy(p => p.Name);

            solicitudesStreamWriter.WriteLine(string.Join(", ", props.Select(p => p.Name)));

            foreach (T item in list)
            {
                var oneLine = new StringBuilder();
                foreach (var prop in props)
                {
                    if (prop.PropertyType != typeof(decimal) && prop.PropertyType != typeof(decimal?))
                    {
                        oneLine.Append(prop.GetValue(item, null));
                    }
                    else
                    {
                        oneLine.Append((prop.GetValue(item, null) ?? "").ToString().Replace(",","."));
                    }
                    
                    if (props.Last() != prop)
                        oneLine.Append(",");
                }
                solicitudesStreamWriter.WriteLine(oneLine);
            }
            solicitudesStreamWriter.Flush();
            solicitudesStreamWriter.Close();

            return memoryStream.ToArray();
        }

        public static object GetPropValue(object src, string propName)
        {
            // An unknown property name makes GetProperty return null, so the call throws
            // NullReferenceException.
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        public static string GetPropValueAsString(object src, string propName)
        {
            object prop = src.GetType().GetProperty(propName).GetValue(src, null);
            // A null property value yields null, which FillString later treats as empty.
            return prop != null ? prop.ToString() : null;
        }

        public static string RemoveDecimal(decimal? value)
        {

            if (!value.HasValue)
                return "000";
            // Produces digits with two implied decimals, the form GetDecimalFromString reads back.
            // The fraction prints with the culture's separator, so both '0,' and '0.' prefixes are
            // stripped. Trace 12.5: fraction '0.5' becomes '5', is right-padded to '50', and gives
            // '1250'. Extra digits are cut, so 12.345 gives '1234'.
            string decimalPart = ((value - Math.Truncate(value.Value)).ToString()).Replace("0,", "").Replace("0.", "");
            decimalPart = FillString(decimalPart, '0', false,2);
            decimal integerPart = Math.Truncate(value.Value);
            return string.Format("{0}{1}", integerPart, decimalPart.ToString().Substring(0, 2));
        }

        public static decimal GetDecimalFromString(string number)
        {
            if (string.IsNullOrEmpty(number))
                return decimal.Zero;

            int length = number.Length;
            // The last two characters are hundredths: '1250' gives 12 + 50/100 = 12.50.
            var decimalPart = number.Substring(length - 2, 2);
            return Convert.ToDecimal(number.Substring(0, length - 2)) + Convert.ToDecimal(decimalPart) / 100;

        }

        public static string RemoveDiacritics(string text)
        {
            // FormD splits an accented letter into a base letter and a combining mark. Dropping
            // NonSpacingMark characters and recomposing with FormC turns 'Sábado' into 'Sabado'.
            var normalizedString = text.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (var c in normalizedString)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }

        public static List<long> GetSequence(long start, long end)
        {
            List<long> result = new List<long>();
            // Inclusive at both ends; a start above end gives an empty list.
            for (long i = start; i <= end; i++)
            {
                result.Add(i);
            }
            return result;
        }

        public static List<long> GetSequence(long start, long end, List<long> toExclude)
        {
            List<long> result = GetSequence(start, end);
            if (toExclude == null)
                return result;
            return result.Where(x => !toExclude.Contains(x)).ToList();

        }

        public static string GetEnumDescription(Enum enumValue)
        {
            // Returns the DescriptionAttribute text on the enum member if it has one, else the
            // member name.
            string output = enumValue.ToString();

            object[] attributes = enumValue.
                                 GetType().
                                 GetField(output).
                                 GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return (attributes[0] as DescriptionAttribute).Description;

            return output;
        }

    }

    /// <summary>
    /// One fixed-width column as FileFunctions uses it: Property names the property read by
    /// reflection, Order the column position and Lenght the exact width. CharToFill and FillToLeft
    /// set the padding, and replaceDecimal decides whether commas become periods.
    /// </summary>
    public class ColumnFixedFileConfiguration
    {
        public int Lenght { get; set; }
        public string Property { get; set; }
        public int Order { get; set; }
        public char CharToFill { get; set; }
        public bool FillToLeft { get; set; }
        public bool replaceDecimal { get; set; }

    }
}
