/*
 * Web Forms page that renders the ControlDePlaya local report for one control record, whose id
 * comes from the controlRutaId query string. On the first load it points the ReportViewer at the
 * .rdlc file, gets the record from a service resolved through the service locator, and binds the
 * record's articulos plus six string parameters. Postbacks skip all of this.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using CommonServiceLocator;
using DalveDor.Common.Entities.DTOs;
using Microsoft.Reporting.WebForms;

namespace DalveDor.FrontEnd.WebUI.Reports.Remitos
{
    public class rep_remitoControlPlaya : System.Web.UI.Page
    {
        /// <summary>
        /// Resolved in Page_Load only when an id is present. Otherwise it stays null.
        /// </summary>
        IService_ControlDePlaya _srvControlDePlaya;

        protected HtmlForm form1;

        protected ScriptManager ScriptManager1;

        protected ReportViewer ReportViewer1;

        protected ObjectDataSource ObjectDataSource1;

        /// <summary>
        /// Re-read from the query string on every access. Convert.ToInt64 returns 0 for a missing
        /// key, so no key gives 0, not null. Only text that fails to parse, such as "" or "abc",
        /// returns null.
        /// </summary>
        public long? ControlRutaId
        {
            get
            {
                try
                {
                    long control_ruta_id = Convert.ToInt64(Request.QueryString["controlRutaId"]);

                    return control_ruta_id;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Local mode renders the report in-process from the .rdlc file copied under bin.
                ReportViewer1.ProcessingMode = ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/bin/Reports/Remitos/ControlDePlaya.rdlc");

                // Without an id, the viewer has its report path set but no data source or
                // parameters.
                if (ControlRutaId.HasValue)
                {
                    _srvControlDePlaya = ServiceLocator.Current.GetInstance<IService_ControlDePlaya>();

                    VIEW_ControlesDePlaya_DTO controlRuta = this._srvControlDePlaya.ObtenerDetallesDeControlDePlaya(this.ControlRutaId.Value, null);

                    var articulos = new ReportDataSource("articulos", controlRuta.articulos);
                    // Clearing first leaves "articulos" as the only data source. That name must
                    // match the dataset name in the report definition.
                    ReportViewer1.LocalReport.DataSources.Clear();

                    // Exactly six parameters. Each name must match a parameter declared in
                    // ControlDePlaya.rdlc.
                    ReportParameter[] parametros = new ReportParameter[6];
                    
                    // Day, month, year with 24-hour time. In a custom format, "/" and ":" take the
                    // current culture's separators.
                    parametros[0] = new ReportParameter("fechaHora", controlRuta.fechaHora.ToString("dd/MM/yyyy HH:mm") );
                    parametros[1] = new ReportParameter("reparto", controlRuta.nombreReparto);
                    parametros[2] = new ReportParameter("kilometros", controlRuta.kilometrosRodado.ToString());
                    parametros[3] = new ReportParameter("evento", controlRuta.evento);
                    parametros[4] = new ReportParameter("controladoPor", controlRuta.usuarioControlla);
                    parametros[5] = new ReportParameter("controlRutaId", controlRuta.id.ToString());
                    
                    ReportViewer1.LocalReport.DataSources.Add(articulos);

                    // Parameters are set after the data source is bound. Refresh then reprocesses
                    // the report with both.
                    ReportViewer1.LocalReport.SetParameters(parametros);
                    ReportViewer1.LocalReport.Refresh();
                }
            }
        }
    }
}
