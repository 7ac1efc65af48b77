/*
 * Manages downloadable publications: it renders the page, supplies publication types, lists
 * publications, creates one with uploaded files, and deletes one together with its files. Uploads
 * are written under ~/Archivos/Publicaciones with a unique stored name, and the repository
 * receives pairs of original and stored names. Deletion removes each file from disk and its record
 * before removing the publication. Every disk path goes through
 * ObtenerRutaEnCarpetaDePublicaciones, which refuses names that would resolve outside that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Controlador para la gestión de publicaciones.
    /// </summary>
    public class PublicacionesController : BaseController
    {
        private IService_Usuario _srvUsuario;
        private IRepository_Publicaciones _repPublicaciones;

        public PublicacionesController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IService_Usuario srvUsuario, 
            IRepository_Publicaciones repPublicaciones)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _repPublicaciones = repPublicaciones;
            _repUsuarios = repUsuarios;
        }

        [TokenValidation("DESCARGABLES")]
        [HttpGet]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "DESCARGABLES";
            CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES", "DESCARGABLES" };
            return View();
        }

        [TokenValidation("DESCARGABLES")]
        [HttpGet]
        public JsonResult GetDataForCrearPublicacion()
        {
            GenerarLayout = false;
            try 
            {
                // Fetches the publication-type values from their satellite table for the creation
                // form.
                var valoresDeTipoDePublicacion = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_TiposDePublicaciones }, CurrentSession.tokenValido);
                return Json(new 
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    valoresDeTipoDePublicacion = valoresDeTipoDePublicacion
                }, JsonRequestBehavior.AllowGet);
            }
            catch(Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("DESCARGABLES")]
        [HttpGet]
        public JsonResult ObtenerPublicaciones()
        {
            GenerarLayout = false;
            try
            {
                var publicaciones = _repPublicaciones.ObtenerPublicaciones(null , CurrentSession);
                return Json(new { estado = Constantes.ERROR_STATES.NO_ERROR, publicaciones = publicaciones}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("DESCARGABLES")]
        public ActionResult CrearPublicacion(PublicacionAClienteDto publicacion)
        {
            try
            {
                List<Tuple<string, string>> tuplaDeNombresDeArchivos = new List<Tuple<string, string>>();
                // Enumerating Request.Files yields the form field keys, and each key is then used
                // to look up its posted file.
                foreach (string file in Request.Files)
                {
                    HttpPostedFileBase hpf = Request.Files[file];
                    // Missing or zero-length uploads are skipped. A disallowed type aborts the
                    // whole request with an error response before the repository is called.
                    if (hpf != null && hpf.ContentLength > 0)
                    {
                        if (EsArchivoNoPermitido(hpf.FileName))
                        {
                            throw new InvalidOperationException("Tipo de archivo no permitido");
                        }
                        Stream fileStreamRead = hpf.InputStream;

                        //Guardado de archivos
                        var newFilename = Guid.NewGuid().ToString() + "_" + hpf.FileName;
                        var pathParaGuardarArchivo = ObtenerRutaEnCarpetaDePublicaciones(newFilename);
                        using (System.IO.FileStream fileStreamWrite = System.IO.File.Create(pathParaGuardarArchivo))
                        {
                            fileStreamRead.CopyTo(fileStreamWrite);
                            tuplaDeNombresDeArchivos.Add(new Tuple<string, string>(hpf.FileName, newFilename));
                        }
                    }
                }

                // The publication is created only after every file has been written; with no files
                // the list of name pairs is empty.
                _repPublicaciones.CrearPublicacion(publicacion, tuplaDeNombresDeArchivos, CurrentSession);
                return Json(new { estado = Constantes.ERROR_STATES.NO_ERROR }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("DESCARGABLES")]
        public ActionResult Eliminar(string id, List<ArchivoXpublicacionDto> archivos)
        {
            try
            {
                // A null archivos list counts as empty, so a publication without files can still
                // be deleted. For each file the disk copy is removed if present and then its
                // record, so a file already gone from disk does not block deleting the record.
                foreach (var archivo in archivos ?? new List<ArchivoXpublicacionDto>())
                {
                    var pathParaEliminarArchivo = ObtenerRutaEnCarpetaDePublicaciones(archivo.nombreArchivo);
                    if (System.IO.File.Exists(pathParaEliminarArchivo))
                    {
                        System.IO.File.Delete(pathParaEliminarArchivo);
                    }
                    _repPublicaciones.Delete_ArchivoDePublicacion(Convert.ToInt32(archivo.id));
                }
                // The publication itself is deleted last, after all its file records.
                _repPublicaciones.DeletePublicacion(Convert.ToInt32(id));
                return Json(new { estado = Constantes.ERROR_STATES.NO_ERROR }, JsonRequestBehavior.AllowGet);
            }
            catch(Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// GetFullPath resolves ".." segments, so a name like "..\x" yields a path outside the
        /// folder and fails the prefix check. A rooted name replaces the folder in Path.Combine and
        /// fails the same way. The prefix ends in a separator so that a sibling such as
        /// "PublicacionesOld" cannot pass, and the comparison ignores case.
        /// </summary>
        private string ObtenerRutaEnCarpetaDePublicaciones(string nombreArchivo)
        {
            var carpeta = Path.GetFullPath(Server.MapPath("~/Archivos/Publicaciones"));
            var ruta = Path.GetFullPath(Path.Combine(carpeta, nombreArchivo));
            var prefijo = carpeta.EndsWith(Path.DirectorySeparatorChar.ToString()) ? carpeta : carpeta + Path.DirectorySeparatorChar;
            if (!ruta.StartsWith(prefijo, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Nombre de archivo no válido.");
            }
            return ruta;
        }
    }
}
