/*
 * Manages billing centres. Index renders the page. GetDataForIndex and GetDataForEdit return
 * centre lists and the billing-type lookup as JSON, and Delete and Save change records through the
 * centres repository. Save takes a posted centre together with uploaded files, writes each
 * accepted file under ~/Archivos/CentrosDeFacturacion with a unique name, and records that name on
 * the centre before creating or updating it. The static ExtensionesPermitidas set filters uploads
 * and is the only state shared across requests. Endpoints answer with ErrorCode 0 on success or 1
 * with a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class CentrosDeFacturacionController : BaseController
    {
        #region Contructor.
        /// <summary>
        /// Centres are read and written directly through IRepository_CentrosDeFacturacion, held in
        /// _repoCentros, with no service layer in between.
        /// </summary>
        public CentrosDeFacturacionController(IService_Security srvSecurity,
                                      IRepository_Usuarios repUsuarios, 
                                      IService_Menu srvMenu,
                                      IService_General srvGeneral,
                                      IRepository_CentrosDeFacturacion repoCentros)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repoCentros = repoCentros;
            _repUsuarios = repUsuarios;
        }
        #endregion

        #region Actions

        [HttpGet]
        [TokenValidation("CENTROS_FACT")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "CENTROS_FACT";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE", "CENTROS_FACT" };
            return View();
        }
        #endregion

        #region Data

        [HttpGet]
        [TokenValidation("CENTROS_FACT")]
        public JsonResult GetDataForIndex(Boolean pSoloActivos)
        {
            List<VIEW_CentrosDeFacturacion_DTO> centros = null;
            try
            {
                centros = new List<VIEW_CentrosDeFacturacion_DTO>();
                // Both branches pass the flag's value on, because in the else branch pSoloActivos
                // is false. The first repository argument is always null.
                if (pSoloActivos)
                {
                    centros = _repoCentros.ObtenerCentrosDeFacturacion(null, pSoloActivos);
                }
                else
                {
                    centros = _repoCentros.ObtenerCentrosDeFacturacion(null, false);
                }
                // Only the billing-type table is requested, and the Where still keeps just rows
                // whose table id is TABLA_TiposDeFacturacion.
                List<ValoresTablasSateliteDTO> valoresTablasSatelite = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_TiposDeFacturacion }, CurrentToken);
                List<ValoresTablasSateliteDTO> tipoFacturacion = valoresTablasSatelite.Where(x => x.tablaSatelites_id == TABLA_TiposDeFacturacion).ToList();
                // The keys centros and tiposDeFacturacion are what the page script reads from this
                // response.
                return Json(new { ErrorCode = 0, centros = centros, tiposDeFacturacion = tipoFacturacion }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("CENTROS_FACT")]
        public JsonResult GetDataForEdit()
        {
            try
            {
                // This is the same billing-type lookup as GetDataForIndex, returned without any
                // centres.
                List<ValoresTablasSateliteDTO> valoresTablasSatelite = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_TiposDeFacturacion }, CurrentToken);
                List<ValoresTablasSateliteDTO> tipoFacturacion = valoresTablasSatelite.Where(x => x.tablaSatelites_id == TABLA_TiposDeFacturacion).ToList();
                return Json(new
                {
                    ErrorCode = 0,
                    tiposDeFacturacion = tipoFacturacion
                                    ,
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CENTROS_FACT")]
        [HttpPost]
        public JsonResult Delete(String id)
        {
            try
            {
                // Convert.ToInt32 turns a null id into 0 and throws FormatException on non-numeric
                // text; the catch turns that into ErrorCode 1.
                _repoCentros.Delete_CentrosDeFacturacion(Convert.ToInt32(id));
                return Json(new { ErrorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CENTROS_FACT")]
        [HttpPost]
        public JsonResult Save(CentrosDeFacturacion_DTO centro)
        {
            try
            {
                // Enumerating Request.Files yields the form field names, not file objects. The
                // variable file is therefore the input key, used below to pick which centre
                // property receives the stored name.
                foreach (string file in Request.Files)
                {
                    var fileContent = Request.Files[file];
                    // An empty file input arrives as a zero-length entry and is skipped, leaving
                    // the matching centre property as it was posted.
                    if (fileContent != null && fileContent.ContentLength > 0)
                    {
                        // get a stream
                        var stream = fileContent.InputStream;
                        String extension = System.IO.Path.GetExtension(fileContent.FileName);
                        // The extension check ignores case, so "Logo.PNG" gives ".PNG" and passes.
                        // Throwing here aborts the whole Save before the repository is called.
                        if (!ExtensionesPermitidas.Contains(extension))
                            throw new InvalidOperationException("Tipo de archivo no permitido: " + extension);
                        // The GUID prefix stops two uploads with the same name from overwriting
                        // each other. GetFileName removes any directory part sent by the client,
                        // so "dir\logo.png" is stored as "<guid>_logo.png".
                        String nuevoNombre = Guid.NewGuid() + "_" + System.IO.Path.GetFileName(fileContent.FileName);
                        // and write the file to disk
                        using (var fileStream = System.IO.File.Create
                            (System.IO.Path.Combine(Server.MapPath("~/Archivos/CentrosDeFacturacion"), nuevoNombre)))
                        {
                            stream.CopyTo(fileStream);
                        }
                        // Only the keys fileCertificado and fileLogo set a property. A file posted
                        // under any other key is still written to disk, but its name is not
                        // recorded on the centre.
                        if (file == "fileCertificado")
                            centro.nombreArchivoCertificado = nuevoNombre;
                        if (file == "fileLogo")
                            centro.archivoLogo = nuevoNombre;
                    }
                }


                // An id of 0 marks a new centre. The object returned by Create replaces centro, so
                // the response carries what the repository produced.
                if (centro.id == 0)
                {
                    centro = _repoCentros.Create_CentrosDeFacturacion(centro);
                }
                else
                {
                    _repoCentros.Update_CentrosDeFacturacion(centro);
                }
                  
                // CentroId holds the whole centre object, not only its id.
                return Json(new { ErrorCode = 0, CentroId = centro }, JsonRequestBehavior.AllowGet);
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException drvEx)
            {
                // Entity Framework validation failures from all entities are flattened into one
                // semicolon-separated text. For example, two failures A and B yield " La
                // validación de errores son: A; B".
                IEnumerable<string> errors = drvEx.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string msj = string.Join("; ", errors);
                string mensaje = " La validación de errores son: " + msj;
                return Json(new { ErrorCode = 1, Message = mensaje }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CENTROS_FACT")]
        [HttpPost]
        public JsonResult UploadFiles()
        {
            try
            {
                int cantidadGuardados = 0;
                if (cantidadGuardados > 0)
                {
                    String mensajeGuardado = " Archivos subidos correctamente: " + cantidadGuardados;
                    return Json(new { ErrorCode = 0, Message = mensajeGuardado }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(new { ErrorCode = 1, Message = "Fallo al subir archivos." }, JsonRequestBehavior.AllowGet);
                }

            }
            catch (Exception)
            {
                return Json(new { ErrorCode = 1, Message = "Fallo técnico al subir archivos." }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Properties
        IRepository_CentrosDeFacturacion _repoCentros;
        /// <summary>
        /// One case-insensitive set serves both upload keys, so either input accepts any listed
        /// image, certificate or key extension. Any other extension rejects the request.
        /// </summary>
        private static readonly HashSet<string> ExtensionesPermitidas = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".png", ".jpg", ".jpeg", ".gif", ".bmp",
            ".pfx", ".p12", ".cer", ".crt", ".pem", ".key", ".der"
        };

        #endregion
    }
}
