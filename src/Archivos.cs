using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JetBrains.Annotations;
using static System.IO.Path;

namespace CustomFolder3
{
    /// <summary>
    ///     Contiene los métodos relacionados con la manipulación de archivos y carpetas
    /// </summary>
    internal static class Archivos
    {
        /// <summary>
        ///     Extensión de los archivos de iconos
        /// </summary>
        private const string Ico = ".ico";

        /// <summary>
        /// Returned by Tamano when the size cannot be read.
        /// </summary>
        private const long Zero = 0;

        /// <summary>
        ///     Patron con la extensión .ico
        /// </summary>
        [NotNull] public const string PatronIco = "*.ico";

        /// <summary>
        ///     Patrón con la extensión .png
        /// </summary>
        [NotNull] public const string PatronPng = "*.png";

        /// <summary>
        ///     Comprueba si el recurso recibido es una carpeta o un archivo
        /// </summary>
        /// <param name="carpeta"></param>
        /// <returns>Devuelve true en el caso de que sea se trate de una carpeta</returns>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool EsCarpeta([CanBeNull] string carpeta)
        {
            try
            {
                // A null, empty or missing path makes GetAttributes throw. That is logged and
                // reported as false, the same as for a file.
                if ((File.GetAttributes(carpeta) & FileAttributes.Directory) == FileAttributes.Directory) return true;
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return false;
        }

        /// <summary>
        ///     Devuelve si la carpeta existe
        /// </summary>
        /// <param name="carpeta"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool ExisteCarpeta([CanBeNull] string carpeta)
        {
            try
            {
                // Directory.Exists returns false rather than throwing for null, invalid or
                // inaccessible paths, so this catch is rarely reached.
                return Directory.Exists(carpeta);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return false;
        }

        /// <summary>
        ///     Devuelve si el archivo existe
        /// </summary>
        /// <param name="archivo"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool ExisteArchivo([NotNull] string archivo)
        {
            try
            {
                return File.Exists(archivo);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return false;
        }

        /// <summary>
        ///     Crea una carpeta
        /// </summary>
        /// <param name="carpeta"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void CrearCarpeta(string carpeta)
        {
            try
            {
                if (!ExisteCarpeta(carpeta)) Directory.CreateDirectory(carpeta);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Oculta el recurso indicado
        /// </summary>
        /// <param name="carpeta"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        private static void OcultarCarpeta(string carpeta)
        {
            try
            {
                File.SetAttributes(carpeta, File.GetAttributes(carpeta) | FileAttributes.Hidden);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Elimina la carpeta y su contenido de forma recursiva
        /// </summary>
        /// <param name="carpeta"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        private static void EliminarCarpeta(string carpeta)
        {
            try
            {
                var directorio = new DirectoryInfo(carpeta);
                // Only the folder's own ReadOnly flag is cleared before the recursive delete. Any
                // entry that cannot be deleted makes Delete throw, and that is logged.
                if (directorio.Attributes.HasFlag(FileAttributes.ReadOnly)) directorio.Attributes &= ~FileAttributes.ReadOnly;
                Directory.Delete(carpeta, true);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Copia el archivo en la carpeta destino
        /// </summary>
        /// <param name="origen"></param>
        /// <param name="destino"></param>
        public static void CopiarArchivo(string origen, string destino)
        {
            try
            {
                // An existing destination file is overwritten.
                File.Copy(origen, destino, true);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Devuevle si en archivo log existe
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        private static bool ExisteLog()
        {
            try
            {
                return File.Exists(Log.ArchivoLog);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return false;
        }

        /// <summary>
        ///     Devuelve el tamaño del archivo recibido
        /// </summary>
        /// <param name="archivo"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static long Tamano([NotNull] string archivo)
        {
            try
            {
                if (ExisteArchivo(archivo)) return new FileInfo(archivo).Length;
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            // Zero is returned for a missing file and on error, so it cannot be told apart from an
            // empty file.
            return Zero;
        }

        /// <summary>
        ///     Comprueba el nivel de acceso a la carpeta indicada
        /// </summary>
        /// <param name="camino"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static bool PermisosCarpeta(string camino)
        {
            try
            {
                // The probe file has a random name and DeleteOnClose, so disposing it at the end
                // of the using removes it. Any failure to create it, such as a missing folder or
                // no write access, yields false.
                using var fs = File.Create(Combine(camino, GetRandomFileName()), 1, FileOptions.DeleteOnClose);
                return true;
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return false;
        }

        /// <summary>
        ///     Elimina el contenido de una carpeta
        /// </summary>
        /// <param name="carpeta"></param>
        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        [SuppressMessage("ReSharper", "InvertIf")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private static void EliminarContenidoCarpeta(string carpeta)
        {
            if (!ExisteCarpeta(carpeta)) return;
            // There is no try here, so a file that cannot be deleted throws to the caller. In
            // AplicaIcono that stops the apply before the shell write. Only .ico files are
            // removed.
            foreach (var item in Directory.EnumerateFiles(carpeta, PatronIco)) File.Delete(item);
        }

        /// <summary>
        ///     Elimina el archivo de log
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void EliminarLog()
        {
            try
            {
                if (ExisteLog()) File.Delete(Log.ArchivoLog);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Elimina el archivo recibido
        /// </summary>
        /// <param name="archivo"></param>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void EliminarArchivo(string archivo)
        {
            try
            {
                File.Delete(archivo);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Llama al método de Log que escribe los error en el archivo Log
        /// </summary>
        /// <param name="metodo"></param>
        /// <param name="error"></param>
        public static void EscribirErroresLog(string? metodo, string error)
        {
            Log.EscribirError(metodo, error);
        }

        /// <summary>
        ///     Establece el icono en la carpeta indicada
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void AplicaIcono()
        {
            string destinoConfig;

            try
            {
                // The icon is always generated into the application's Art folder first. Portable
                // mode copies it from there.
                destinoConfig = Config.CarpetaAplicacion + "Art\\" + Config.NombreArchivo() + Ico;

                // Se convierte a ICO y guarda en la carpeta indicada
                Imagenes.ConvertirAIcono(IconoMuestra.Imagen.Image, destinoConfig);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
                // If the icon file could not be produced, nothing further is done, so no copy or
                // shell write is attempted with a missing source file.
                return;
            }

            try
            {
                if (Config.ModoPortable == 1)
                {
                    // The hidden .cf folder is created and hidden only on first use. An existing
                    // one is emptied of .ico files instead.
                    if (!ExisteCarpeta(Config.CarpetaDestino + "\\.cf"))
                    {
                        CrearCarpeta(Config.CarpetaDestino + "\\.cf");
                        OcultarCarpeta(Config.CarpetaDestino + "\\.cf");
                    }
                    else
                    {
                        // Old .ico files are deleted so that the hidden folder holds only the
                        // current icon. ObtieneIconoCloud takes whichever .ico it enumerates last,
                        // and that choice is unambiguous only when there is one.
                        EliminarContenidoCarpeta(Config.CarpetaDestino + "\\.cf");
                    }

                    // Se envía el icono a la carpeta oculta
                    File.Copy(destinoConfig, Config.CarpetaDestino + "\\.cf\\" + Config.NombreArchivo() + Ico, true);
                }
                else
                {
                    // Outside portable mode, any .cf folder left by an earlier portable apply is
                    // removed, because the icon now points at the Art folder.
                    if (ExisteCarpeta(Config.CarpetaDestino + "\\.cf")) EliminarCarpeta(Config.CarpetaDestino + "\\.cf");
                }
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
                // A failed folder or copy step stops here, before the shell write, so the folder
                // is not pointed at a .cf icon that was never copied.
                return;
            }

            // In portable mode the path is relative, ".cf\name.ico", so it keeps pointing inside
            // the target folder when that folder moves. Otherwise it is the absolute copy under
            // the application's Art folder.
            var customFolderIcono = new OsShell.LpshFolderCustomSettings
            {
                dwMask = (uint)OsShell.FolderSettingsMask.FCSM_ICONFILE,
                pszIconFile = Config.ModoPortable == 1
                    ? ".cf\\" + Config.NombreArchivo() + Ico
                    : Config.CarpetaAplicacion + "Art\\" + Config.NombreArchivo() + Ico,
                cchIconFile = 0,
                iIconIndex = 0
            };

            try
            {
                var carpetaAplicaUsuario = Config.CarpetaDestino;
                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpetaAplicaUsuario,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);

                // In multi mode only this one write happens here. The pause and the repeated write
                // below are skipped, and ActualizarMulti performs its own delayed write.
                if (Config.AplicarMulti) return;

                // Valor mínimo absoluto 850
                Thread.Sleep(900);

                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpetaAplicaUsuario,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Busca y devuelve los archivos de la carpeta indicada
        /// </summary>
        /// <param name="carpeta"></param>
        /// <param name="patron"></param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static IEnumerable<string>? CargarArchivosCarpeta(string carpeta, string patron)
        {
            try
            {
                var items = new List<string>();

                // AddRange forces the lazy enumeration inside this try, so access errors are
                // logged here and null is returned, instead of the error surfacing in the caller's
                // loop. A missing folder gives an empty list, not null.
                if (ExisteCarpeta(carpeta)) items.AddRange(Directory.EnumerateFiles(carpeta, patron));
                return items;
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return null;
        }

        /// <summary>
        ///     Restaura el icono de la carpeta recibida
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void RestaurarCarpeta()
        {
            var customFolderIcono = new OsShell.LpshFolderCustomSettings
            {
                dwMask = (uint)OsShell.FolderSettingsMask.FCSM_ICONFILE,
                
                // si a null no restaura el icono en reinstalar
                pszIconFile = null,
                cchIconFile = 0,
                iIconIndex = 0
            };

            try
            {
                var carpetaRestaurar = Config.CarpetaDestino;

                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpetaRestaurar,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);

                // Valor mínimo absoluto 850
                Thread.Sleep(900);

                // The same setting is written a second time after the pause, as in AplicaIcono.
                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpetaRestaurar,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);

                // The .cf folder is removed only after both writes have cleared the icon setting.
                if (ExisteCarpeta(Config.CarpetaDestino + "\\.cf")) EliminarCarpeta(Config.CarpetaDestino + "\\.cf");
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     Aplica el icono en Multi
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static void ActualizarMulti()
        {
            var customFolderIcono = new OsShell.LpshFolderCustomSettings
            {
                dwMask = (uint)OsShell.FolderSettingsMask.FCSM_ICONFILE,

                // va actulizando icono en carpetas de lista Multi
                pszIconFile = Config.ModoPortable == 1
                    ? ".cf\\" + Config.NombreArchivo() + Ico
                    : Config.CarpetaAplicacion + "Art\\" + Config.NombreArchivo() + Ico, // Ruta del nuevo icono
                cchIconFile = 0,
                iIconIndex = 0
            };

            // The pause comes before a single write, so consecutive calls over a list of folders
            // are spaced at least 900 ms apart.
            try
            {
                var carpetaAplicaUsuario = Config.CarpetaDestino; // Carpeta a la que se quiere asignar el icono

                // Valor mínimo absoluto 850
                Thread.Sleep(900);

                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpetaAplicaUsuario,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        /// Abre la carpeta indicada
        /// </summary>
        /// <param name="carpeta"></param>
        public static void AbrirCarpeta(string carpeta)
        {
            try
            {
                // The folder is opened only if it exists and a probe file can be written in it.
                // The probe leaves no file behind.
                if (!ExisteCarpeta(carpeta) || !PermisosCarpeta(carpeta)) return;
                using var proceso = new System.Diagnostics.Process();

                // The quotes keep a path with spaces as one explorer argument.
                var startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    Arguments = "\"" + carpeta + "\"",
                    FileName = "explorer.exe"
                };

                proceso.StartInfo = startInfo;
                proceso.Start();
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        /// Devuelve si existe configuración de icono clonado
        /// </summary>
        /// <param name="archivo"></param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "InvertIf")]
        [SuppressMessage("ReSharper", "ConvertIfStatementToNullCoalescingExpression")]
        internal static string ConfiguracionIconoClonado(string archivo)
        {
            // Stays null when no line points into .cf or the file cannot be read.
            string iconoClonado = null;
            try
            {
                var lines = File.ReadAllLines(archivo);
                // A matching line yields the text between the prefix and the first comma, and the
                // last matching line wins. For example, "IconResource=.cf\abc.ico,0" gives
                // "abc.ico". A matching line with no comma makes the length negative, so Substring
                // throws and the catch returns what earlier lines produced.
                foreach (var s in lines)
                    if (s.Length >= "IconResource=.cf\\".Length &&
                        s.Substring(0, "IconResource=.cf\\".Length) == "IconResource=.cf\\")
                        iconoClonado = s.Substring("IconResource=.cf\\".Length, s.IndexOf(',') - "IconResource=.cf\\".Length);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }

            return iconoClonado;
        }

        /// <summary>
        /// Actualiza el icono cuando se pinchase algun otro hijo de la carpeta nube
        /// </summary>
        /// <param name="carpeta"></param>
        public static void ActualizaIconoCloud(string carpeta)
        {
            var iconoCloud = ObtieneIconoCloud(carpeta + "\\.cf");

            // Nothing is written when .cf is missing or holds no .ico.
            if (string.IsNullOrEmpty(iconoCloud)) return;
            
            // The path is relative to the folder, ".cf\" plus the file name, the same form
            // AplicaIcono uses in portable mode.
            var customFolderIcono = new OsShell.LpshFolderCustomSettings
            {
                dwMask = (uint)OsShell.FolderSettingsMask.FCSM_ICONFILE,
                pszIconFile = ".cf\\" + DevolverNombreArchivo(iconoCloud),
                cchIconFile = 0,
                iIconIndex = 0
            };

            try
            {
                OsShell.SHGetSetFolderCustomSettings(ref customFolderIcono, carpeta,
                    (uint)OsShell.CustomSettingsParams.FCS_FORCEWRITE);
            }
            catch (Exception e)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        /// Devuelve el icono 
        /// </summary>
        /// <param name="ubicacion"></param>
        /// <returns></returns>
        public static string ObtieneIconoCloud(string ubicacion)
        {
            var archivosIco = CargarArchivosCarpeta(ubicacion, PatronIco);
            if (archivosIco == null) return null;
            string icono = null;
            // The last enumerated file wins. The result is null when the folder is missing or has
            // no .ico, and also when enumeration failed.
            foreach (var archivo in archivosIco)
                icono = archivo;
            return icono;
        }

        /// <summary>
        /// Devuelve el nombre extraido del archivo indicado
        /// </summary>
        /// <param name="archivo"></param>
        /// <returns></returns>
        public static string DevolverNombreArchivo(string archivo)
        {
            if (archivo == null) return null;
            var posicionBarra = archivo.LastIndexOfAny(new[] { '\\', '/' });
            string? nombreArchivo = null;

            // Returns the text after the last backslash or slash, e.g. "D:\Fotos\.cf\a.ico" gives
            // "a.ico". A path with neither, or with one only at index 0, returns null rather than
            // the input.
            if (posicionBarra > 0)
                nombreArchivo = archivo.Substring(posicionBarra + 1);
            return nombreArchivo;
        }
    }
}
