// Stand-in for Microsoft.Reporting.WebForms (ReportViewer), not served: no RDLC layout engine here. ReportViewer is a
// System.Web.UI control that shows its local report as HTML: the report's name, a table of its parameters and, for
// each data source, a table with one row per item and one column per public property (or per DataTable column).
// LocalReport.Refresh takes that rendering from the current parameters and data sources; the viewer keeps it in its
// view state so postbacks show the same report, as the real viewer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode
    {
        Local,
        Remote
    }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Name is internal here and Value holds a single string. The real ReportParameter exposes
        /// a public Name and a Values collection.
        /// </summary>
        internal string Name { get; private set; }

        internal string Value { get; private set; }
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        /// <summary>
        /// Name and Value are internal and read-only here. The real ReportDataSource exposes them
        /// as public settable properties.
        /// </summary>
        internal string Name { get; private set; }

        internal object Value { get; private set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public sealed class LocalReport
    {
        private readonly ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return _dataSources; }
        }

        /// <summary>HTML of the last Refresh; null until then.</summary>
        internal string Rendered { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                if (parameter == null || string.IsNullOrEmpty(parameter.Name))
                {
                    throw new ArgumentException("A report parameter needs a name.");
                }
                // Any name is accepted and replaces an earlier parameter of the same name. The
                // real LocalReport throws when a parameter is not defined in the report
                // definition.
                _parameters.RemoveAll(p => p.Name == parameter.Name);
                _parameters.Add(parameter);
            }
        }

        public void Refresh()
        {
            Rendered = RenderHtml();
        }

        internal string RenderHtml()
        {
            var html = new StringBuilder();
            // ReportPath only supplies the heading and is never opened. The real LocalReport loads
            // its RDLC layout from that path.
            string title = string.IsNullOrEmpty(ReportPath) ? "Report" : Path.GetFileNameWithoutExtension(ReportPath);
            html.Append("<div class=\"report\"><h2>").Append(Encode(title)).Append("</h2>");
            html.Append("<table class=\"report-parameters\"><tr><th>Parameter</th><th>Value</th></tr>");
            foreach (ReportParameter parameter in _parameters)
            {
                html.Append("<tr><td>").Append(Encode(parameter.Name)).Append("</td><td>").Append(Encode(parameter.Value)).Append("</td></tr>");
            }
            html.Append("</table>");
            foreach (ReportDataSource dataSource in _dataSources)
            {
                html.Append("<h3>").Append(Encode(dataSource.Name)).Append("</h3>");
                AppendTable(html, dataSource.Value);
            }
            return html.Append("</div>").ToString();
        }

        private static void AppendTable(StringBuilder html, object value)
        {
            html.Append("<table class=\"report-data\">");
            var table = value as DataTable;
            if (table != null)
            {
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                {
                    html.Append("<th>").Append(Encode(column.ColumnName)).Append("</th>");
                }
                html.Append("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    html.Append("<tr>");
                    foreach (object cell in row.ItemArray)
                    {
                        html.Append("<td>").Append(Encode(Convert.ToString(cell))).Append("</td>");
                    }
                    html.Append("</tr>");
                }
                html.Append("</table>");
                return;
            }

            IEnumerable items = value is IEnumerable && !(value is string) ? (IEnumerable)value : (value == null ? new object[0] : new[] { value });
            List<object> rows = items.Cast<object>().ToList();
            Type itemType = ItemType(value, rows);
            bool simple = itemType == null || itemType.IsPrimitive || itemType.IsEnum || itemType == typeof(string) || itemType == typeof(decimal) || itemType == typeof(DateTime);
            PropertyInfo[] properties = simple ? new PropertyInfo[0] : itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();

            html.Append("<tr>");
            if (simple)
            {
                html.Append("<th>Value</th>");
            }
            foreach (PropertyInfo property in properties)
            {
                html.Append("<th>").Append(Encode(property.Name)).Append("</th>");
            }
            html.Append("</tr>");
            foreach (object row in rows)
            {
                html.Append("<tr>");
                if (simple)
                {
                    html.Append("<td>").Append(Encode(Convert.ToString(row))).Append("</td>");
                }
                foreach (PropertyInfo property in properties)
                {
                    object cell = row == null ? null : property.GetValue(row, null);
                    html.Append("<td>").Append(Encode(Convert.ToString(cell))).Append("</td>");
                }
                html.Append("</tr>");
            }
            html.Append("</table>");
        }

        private static Type ItemType(object value, List<object> rows)
        {
            if (value != null)
            {
                Type enumerable = value.GetType().GetInterfaces().Concat(new[] { value.GetType() })
                    .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>));
                if (enumerable != null)
                {
                    return enumerable.GetGenericArguments()[0];
                }
            }
            object first = rows.FirstOrDefault(r => r != null);
            return first == null ? null : first.GetType();
        }

        private static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }
    }

    public class ReportViewer : Control
    {
        private readonly LocalReport _localReport = new LocalReport();

        public ProcessingMode ProcessingMode { get; set; }

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (_localReport.Rendered != null)
            {
                ViewState["report"] = _localReport.Rendered;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string html = _localReport.Rendered ?? ViewState["report"] as string;
            writer.Write("<div id=\"" + HttpUtility.HtmlAttributeEncode(ClientID) + "\">");
            if (ProcessingMode == ProcessingMode.Remote)
            {
                // In Remote mode the stub shows only this note, where the real viewer renders its
                // ServerReport.
                writer.Write("<p>Remote processing needs a report server, and none is available here.</p>");
            }
            else
            {
                writer.Write(html ?? _localReport.RenderHtml());
            }
            writer.Write("</div>");
        }
    }
}
