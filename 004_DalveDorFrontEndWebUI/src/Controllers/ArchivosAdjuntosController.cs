/*
 * Lets a user list, upload and delete files attached to a record identified by an entity name and
 * id. The GET Upload fills the form model with the entity keys and the current attachments. The
 * POST reads those keys back from the posted model, saves every request file under
 * ~/ArchivosAdjuntos/ with a name built from them, registers each through the attachments service
 * and lists them again. Deletion answers with JSON carrying a status code instead of a view, and
 * every service call passes CurrentToken.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ArchivosAdjuntosController : BaseController
    {
        /// <summary>
        /// Attachment service used for listing, creating and deleting; the other services are
        /// base-class fields that the constructor assigns.
        /// </summary>
        IService_ArchivosAdjuntos _srvArchivosAdjuntos;

        public ArchivosAdjuntosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_ArchivosAdjuntos srvArchivosAdjuntos)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvArchivosAdjuntos = srvArchivosAdjuntos;
            this._repUsuarios = repUsuarios;
        }

        public ViewResult Upload(string entityName, long idEntity)
        {
            ArchivosAdjuntosModel model = new ArchivosAdjuntosModel();

            model.ArchivosAdjuntos = _srvArchivosAdjuntos.GetArchivosAdjuntos(entityName, idEntity, CurrentToken);
            // The POST action reads entidad and idEntidad back from this same ArchivoAdjunto, so
            // the view must post them.
            model.ArchivoAdjunto.idEntidad = idEntity;
            model.ArchivoAdjunto.entidad = entityName;
            return View(model);
        }



        [HttpPost]
        public ActionResult Upload(ArchivosAdjuntosModel model)
        {
            string entidad =model.ArchivoAdjunto.entidad;
            long? idEntidad = model.ArchivoAdjunto.idEntidad;

            string fileName = "", pathFile= "";
            // Normalised with a trailing separator so the StartsWith check below cannot accept a
            // sibling folder such as ArchivosAdjuntosX.
            string baseFolder = Path.GetFullPath(Server.MapPath("~/ArchivosAdjuntos/"));
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            
            foreach (string file in Request.Files)
            {
                HttpPostedFileBase fileSave = Request.Files[file];
                // Example: entity "Pedido", id 42, millisecond 317 and upload "a.pdf" give
                // "Pedido_42_317_a.pdf"; Path.GetFileName drops any directory part in the posted
                // name.
                fileName = string.Format("{0}_{1}_{2}_{3}", entidad, idEntidad, DateTime.Now.Millisecond, Path.GetFileName(fileSave.FileName));
                pathFile = Server.MapPath("~/ArchivosAdjuntos/") + fileName;

                // The resolved path must stay under baseFolder; throwing here ends the loop, and
                // files handled in earlier iterations stay saved and registered.
                if (!Path.GetFullPath(pathFile).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                {
                    throw new HttpException(400, "Nombre de archivo no válido");
                }

                // Tested on the composed name, which ends with the uploaded file's own name and
                // extension.
                if (EsArchivoNoPermitido(fileName))
                {
                    throw new HttpException(400, "Tipo de archivo no permitido");
                }

                fileSave.SaveAs(pathFile);

                // nombreArchivo keeps the name as posted, pathArchivo is the site-relative URL and
                // pathArchivoServer the physical path.
                ArchivosAdjunto_DTO aa = new ArchivosAdjunto_DTO()
                {
                    entidad = entidad,
                    idEntidad = idEntidad,
                    tags = "",
                    nombreArchivo = fileSave.FileName,
                    fecha = DateTime.Now,
                    pathArchivo = @"/ArchivosAdjuntos/" + fileName,
                    pathArchivoServer = pathFile,
                    usuarioSubio = ""
                };

                _srvArchivosAdjuntos.CreateArchivoAdjunto(aa, CurrentToken);
            }

            model.ArchivosAdjuntos = _srvArchivosAdjuntos.GetArchivosAdjuntos(entidad, idEntidad.Value, CurrentToken);

            return View(model);
        }

        [HttpPost]
        public JsonResult DeleteArchivoAdjunto(long archivo_id)
        {
            try
            {
         
                _srvArchivosAdjuntos.DeleteArchivoAdjunto(archivo_id, CurrentToken);

                // status is the numeric enum value sent as a string, and rowKey echoes the id so
                // the caller can locate the row.
                return Json(new { status = ((int)ELogReturnStatus.OK).ToString(), statusDescription = "Archivo Eliminado", rowKey = archivo_id.ToString() }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = ((int)ELogReturnStatus.ERROR).ToString(), statusDescription = exc.Message, rowKey = archivo_id.ToString() }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
