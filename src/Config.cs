/*
 * Keeps the program's settings as static state, loads them from the registry key in Rama and
 * writes them back, and can render them as a text report. It also builds the configuration panel,
 * whose checkboxes flip integer flags and store them at once. It checks the server for a newer
 * version or a notification file on background tasks, and derives the cached icon name from
 * colors, rotation, icon and emblems. It keeps the synced folder list in an XML file beside the
 * executable. CargarConfiguracion must run first, because it allocates the favourite colors and
 * sets the flags the panel shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using CustomFolder3.Properties;
using static CustomFolder3.Archivos;
using static CustomFolder3.Idiomas;
using static CustomFolder3.IconoPredefinido;
using static CustomFolder3.Cadenas;
using static CustomFolder3.Programa;
using static System.Reflection.MethodBase;

namespace CustomFolder3
{
    /// <summary>
    ///     <para>Clase principal del control de configuración</para>
    /// </summary>
    internal static class Config
    {
        #region CONSTANTES

        /// <summary>
        /// Registry key under which every setting in this class is written and read through
        /// Registro; GuardarConfiguracion, CargarConfiguracion and the checkbox handlers all use
        /// it.
        /// </summary>
        public const string Rama = @"SOFTWARE\CustomFolder";
        public const string Retrobarra = @"\";
        public const string Vacio = "";
        public const char Espacio = ' ';
        public const string ArchivoSistema = "desktop.ini";
        public const string Guion = " - ";
        /// <summary>
        /// Separator placed between color components and emblem parts in the string NombreArchivo
        /// hashes, e.g. "255-213-130".
        /// </summary>
        private const string Separador = "-";
        public const string VersionComercial = "3.4.1";
        /// <summary>
        /// Integer form of the release, compared against the number in the downloaded version file;
        /// a file holding 342 makes BuscarActualizaciones report an update, one holding 341 does
        /// not.
        /// </summary>
        public const int Version = 341;
        public const string CarpetaPortable = ".cf";
        public const string Explorer = "explorer.exe";
        public const int Templates = 5;
        /// <summary>
        /// Highest theme index; TemaSiguiente wraps from this value back to 0, so themes run 0
        /// through 7.
        /// </summary>
        public const int MaximoTema = 7;

        public const int MaxResolucionEmblema = 160;

        /// <summary>
        /// Prefix of the favourite color keys, Slot1 through Slot30, in the registry and in the
        /// text report.
        /// </summary>
        private const string Slot = "Slot";
        /// <summary>
        /// Separator between the parts of the name built by NombreArchivo and NombreEmblemas.
        /// </summary>
        private const string Numeral = "#";

        public const string CarpetaArt = "Art";
        public const string CarpetaIcons = "Icons";
        public const string CarpetaEmblems = "Emblems";
        public const string Theme = "Theme";

        /// <summary>
        /// Path and query appended to the update address by RegistrarEjecucion, followed by
        /// VersionComercial.
        /// </summary>
        private const string RegistrarUso = "download.php?ver=";

        public const string Url = "https://www.softhouse.example/";
        private const string UrlVersion = "https://www.softhouse.example/cf/update/";
        public const string UrlTutorial = "https://www.softhouse.example/cf/guide";
        public const string UrlCheckVersion = "https://www.softhouse.example/cf/update/?ver=";
        private const string Paypal = "https://www.paypal.com/donate?hosted_button_id=PAYPAL_BUTTON_ID&source=url";
        public const string UrlInstagram = "https://www.instagram.com/examplesoftware/";
        private const string UrlPush = "https://www.softhouse.example/cf/update/";


        /// <summary>
        /// Remote and local name of the file holding the latest version number;
        /// BuscarActualizaciones downloads it into CarpetaAplicacion and deletes it after reading.
        /// </summary>
        private const string ArchivoVersionWeb = "cfversion.fenmevel";
        /// <summary>
        /// BuscarNotificaciones reports a notification as available by whether this file exists in
        /// CarpetaAplicacion.
        /// </summary>
        public const string ArchivoPush = "cfpush.fenmevel";

        /// <summary>
        /// Number of favourite color slots; ColoresFavoritos has one more element because index 0
        /// is left unused.
        /// </summary>
        private const int CantidadColoresFavoritos = 30;
        public const string RegIdioma = "lang";

        #endregion

        #region VARIABLES PUBLICAS ESTÁTICAS

        /// <summary>
        /// Raised by every CarpetaDestino assignment, even when the value repeats; the sender
        /// argument is EventArgs.Empty and the event args are null.
        /// </summary>
        public static event EventHandler OnCambiaCarpetaDestino;
        /// <summary>
        /// Raised by every PanelAbierto assignment, including the ones Toggle makes.
        /// </summary>
        public static event EventHandler OnAbrirCerrarPaneles;
        /// <summary>
        /// Raised after the rounded-corners option is flipped and stored.
        /// </summary>
        public static event EventHandler OnCambiarBordes;


        public static Color ColorPrincipal
        {
            get => _colorPrincipal;
            set => _colorPrincipal = value;
        }

        public static Color ColorSecundario
        {
            get => _colorSecundario;
            set => _colorSecundario = value;
        }

        /// <summary>
        /// Defaults used until CargarConfiguracion finds the matching registry values; each missing
        /// key keeps its default.
        /// </summary>
        private static Color _colorPrincipal = Color.FromArgb(255, 213, 130);
        private static Color _colorSecundario = Color.FromArgb(255, 255, 255);
        private static Color _colorFondo = Color.White;
        private static Color _colorFondoMuestra = Color.Salmon;
        private static Color _colorIconoInicio = Color.FromArgb(255, 213, 130);
        private static Color _colorIconoSolapaInicio = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Shared panel and checkboxes created once; PanelConfiguracionVer places them, and the
        /// handlers below keep their Checked state in step with the integer flags.
        /// </summary>
        private static readonly Panel PanelConfiguracion = new Panel();
        private static readonly CheckBox CheckBoxShiftMenuContextual = new CheckBox();
        private static readonly CheckBox CheckBoxBordesRedondeados = new CheckBox();
        private static readonly CheckBox CheckBoxModoPortable = new CheckBox();
        private static readonly ToolTip ToolTipPaypal = new ToolTip();
        /// <summary>
        /// Allocated by CargarConfiguracion with 31 elements; until it runs the array is null, so
        /// ObtenerConfiguracion and GuardarConfiguracion depend on it having run.
        /// </summary>
        public static Color[] ColoresFavoritos { get; private set; }

        public static Color ColorFondo
        {
            get => _colorFondo;
            set => _colorFondo = value;
        }

        public static Color ColorFondoMuestra
        {
            get => _colorFondoMuestra;
            set => _colorFondoMuestra = value;
        }

        public static int IdPaleta { get; set; } = 1;

        public static RotateFlipType ModoRotado { get; set; }

        /// <summary>
        /// Flag 1 or 0; when 1, NombreArchivo adds the secondary color to the icon name.
        /// </summary>
        public static int EsSolapa { get; set; }

        private static EnumPaneles _panelAbierto = EnumPaneles.Ninguno;

        /// <summary>
        /// Flag 1 or 0; UsarShiftMenu hands it to Registro as true for 1 and false otherwise.
        /// </summary>
        private static int UsarShiftMenuContextual { get; set; }

        /// <summary>
        /// Default 1; stored by ConfigurarModoPortable and shown by the portable-mode checkbox.
        /// </summary>
        public static int ModoPortable { get; private set; } = 1;

        /// <summary>
        /// Read from the "bordeRed" registry key, which ConfigurarBordesRedondeados writes directly
        /// rather than GuardarConfiguracion.
        /// </summary>
        public static int BordesRedondeados { get; private set; }


        public static int Skin { get; set; } = 0;

        public static bool CarpetaInvalida { get; set; }

        public static string NombreCarpetaDestino { get; set; }

        public static string NombreTemplateIcono { get; set; }

        public static Size DimensionesImagenArrastrada { get; set; }

        public static Point UbicacionImagenArrastrada { get; set; }

        public static string Fuente { get; set; }

        public static string IdiomaActual { get; set; }


        public static Point PosicionEmblemaFlotante
        {
            get => _posicionEmblemaFlotante;
            set => _posicionEmblemaFlotante = value;
        }

        private static Point _posicionEmblemaFlotante;

        /// <summary>
        /// The setter raises OnCambiaCarpetaDestino after storing; code that must set the folder
        /// without notifying writes _carpetaDestino, as ObtenerConfiguracion does.
        /// </summary>
        public static string CarpetaDestino
        {
            get => _carpetaDestino;
            set
            {
                _carpetaDestino = value;
                EventoCambiaCarpetaDestino(null);
            }
        }

        private static string _carpetaDestino;

        /// <summary>
        /// Theme index, 0 through MaximoTema when advanced with TemaSiguiente.
        /// </summary>
        public static int IdTema;

        public static bool AplicarMulti { get; set; }

        public static string NombreArchivoImagen { get; set; }

        private static bool _archivoImagen;

        public static int CantidadIconosPersonales { get; set; }

        public static string NombreIconoPersonal { get; set; }

        /// <summary>
        /// Folder of the running assembly with a trailing separator, e.g. "C:\App\"; every local
        /// file path here is built by appending a name to it.
        /// </summary>
        public static string CarpetaAplicacion { get; } = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + Path.DirectorySeparatorChar;

        public static long IdNotificacion { get; set; }

        public static int CantidadEmblemas { get; set; }

        public static bool UsoEmblemas { get; set; }

        /// <summary>
        /// Emblem file names by position: index 0 holds the floating emblem, 1 through 9 the fixed
        /// positions around the icon; null marks an empty position.
        /// </summary>
        public static readonly string[] NombresEmblemas = new string[10];

        public static string NombreEmblemaActual { get; set; }

        public static int IdIconoPredefinido { get; set; } = 1;

        public static bool AdmiteColorSecundario { get; set; } = true;

        private static readonly string NuevaLinea = Environment.NewLine;

        #endregion

        #region VARIABLES PUBLICAS

        /// <summary>
        /// The setter raises OnAbrirCerrarPaneles on every assignment.
        /// </summary>
        public static EnumPaneles PanelAbierto
        {
            get => _panelAbierto;
            set
            {
                _panelAbierto = value;
                EventoAbrirCerrarPaneles(null);
            }
        }

        /// <summary>
        /// Image file and personal icon exclude each other: setting true clears the personal icon
        /// and its name, while setting false changes nothing else.
        /// </summary>
        public static bool ArchivoImagen
        {
            get => _archivoImagen;
            set
            {
                _archivoImagen = value;

                if (!value) return;

                IconoPersonal = EnumSiNo.No;
                NombreIconoPersonal = null;
            }
        }

        /// <summary>
        /// Setting Si clears the image-file flag through the field, not the property, so the two
        /// setters never call each other; setting No only clears the personal icon name.
        /// </summary>
        internal static EnumSiNo IconoPersonal
        {
            get => _iconoPersonal;
            set
            {
                _iconoPersonal = value;

                if (value == EnumSiNo.No)
                {
                    NombreIconoPersonal = null;
                    return;
                }

                _archivoImagen = false;
                NombreArchivoImagen = null;
            }
        }

        private static EnumSiNo _iconoPersonal = EnumSiNo.No;

        /// <summary>
        /// Which panel is open; Toggle switches between Ninguno and Config.
        /// </summary>
        public enum EnumPaneles : ushort
        {
            Ninguno,
            Config,
            Iconos,
            Emblemas,
            Flotante
        }

        public enum EnumSiNo : ushort
        {
            No,
            Si
        }

        #endregion



        /// <summary>
        ///     <para>Devuelve el texto que contiene toda la configuración para guardar en peristencia</para>
        /// </summary>
        public static string ObtenerConfiguracion()
        {
            // Builds a readable report of the settings, one "key - value" line each with keys
            // padded to 30 characters, e.g. "idPaleta" followed by 22 spaces and " - 1".
            var texto = "";

            // Colors are written as decimal red, green and blue separated by spaces, e.g. "255 213
            // 130"; alpha is dropped.
            texto += "colorPrincipal".PadRight(30, Espacio) + Guion + _colorPrincipal.R + Espacio + _colorPrincipal.G +
                     Espacio + _colorPrincipal.B + NuevaLinea;
            texto += "colorSecundario".PadRight(30, Espacio) + Guion + _colorSecundario.R + Espacio +
                     _colorSecundario.G + Espacio + _colorSecundario.B + NuevaLinea;
            texto += "colorFondo".PadRight(30, Espacio) + Guion + _colorFondo.R + Espacio + _colorFondo.G + Espacio +
                     _colorFondo.B + NuevaLinea;
            texto += "colorFondoMuestra".PadRight(30, Espacio) + Guion + _colorFondoMuestra.R + Espacio +
                     _colorFondoMuestra.G + Espacio + _colorFondoMuestra.B + NuevaLinea;
            texto += "idPaleta".PadRight(30, Espacio) + Guion + IdPaleta + NuevaLinea;
            // Here the rotation is written by its enum name, while GuardarConfiguracion stores an
            // index.
            texto += "modoRotado".PadRight(30, Espacio) + Guion + ModoRotado + NuevaLinea;
            texto += "idIconoPredefinido".PadRight(30, Espacio) + Guion + IdIconoPredefinido + NuevaLinea;
            texto += "colorIconoInicio".PadRight(30, Espacio) + Guion + _colorIconoInicio.R + Espacio +
                     _colorIconoInicio.G + Espacio + _colorIconoInicio.B + NuevaLinea;
            texto += "colorIconoSolapaInicio".PadRight(30, Espacio) + Guion + _colorIconoSolapaInicio.R + Espacio +
                     _colorIconoSolapaInicio.G + Espacio + _colorIconoSolapaInicio.B + NuevaLinea;
            texto += "carpetaAplicacion".PadRight(30, Espacio) + Guion + CarpetaAplicacion + NuevaLinea;

            texto += "esSolapa".PadRight(30, Espacio) + Guion + EsSolapa + NuevaLinea;

            // A null target folder is replaced through the field, so no OnCambiaCarpetaDestino
            // event fires, and the lines below print empty strings.
            if (_carpetaDestino is null)
            {
                _carpetaDestino = "";
                NombreCarpetaDestino = "";
            }

            texto += "carpetaDestino".PadRight(30, Espacio) + Guion + _carpetaDestino + NuevaLinea;
            texto += "nombreCarpetaDestino".PadRight(30, Espacio) + Guion + NombreCarpetaDestino + NuevaLinea;
            texto += "usarShiftMenuContextual".PadRight(30, Espacio) + Guion + UsarShiftMenuContextual + NuevaLinea;
            texto += "modoPortable".PadRight(30, Espacio) + Guion + ModoPortable + NuevaLinea;
            texto += "idTema".PadRight(30, Espacio) + Guion + IdTema + NuevaLinea;


            // Runs from 1 to 30 because the array holds 31 entries with index 0 unused.
            for (var i = 1; i < ColoresFavoritos.Length; i++)
                texto += (Slot + i).PadRight(30, Espacio) + Guion + ColoresFavoritos[i].R + Espacio +
                         ColoresFavoritos[i].G + Espacio + ColoresFavoritos[i].B + NuevaLinea;

            return texto;
        }

        /// <summary>
        ///     <para>Guarda la configuración en el registro</para>
        /// </summary>
        internal static void GuardarConfiguracion()
        {
            // Each value is written as a string; any exception stops the remaining writes and is
            // logged.
            try
            {
                Registro.Escribir(Rama, "colorPrincipal",
                    _colorPrincipal.R + " " + _colorPrincipal.G + " " + _colorPrincipal.B);
                Registro.Escribir(Rama, "colorSecundario",
                    _colorSecundario.R + " " + _colorSecundario.G + " " + _colorSecundario.B);
                Registro.Escribir(Rama, "colorFondo",
                    _colorFondo.R + " " + _colorFondo.G + " " + _colorFondo.B);
                Registro.Escribir(Rama, "colorFondoMuestra",
                    _colorFondoMuestra.R + " " + _colorFondoMuestra.G + " " + _colorFondoMuestra.B);
                Registro.Escribir(Rama, "idPaleta", IdPaleta.ToString());
                // Rotation is stored as the integer from ObtenerIndiceModoRotado, which
                // CargarConfiguracion turns back with IconoPredefinido.ModoRotado.
                Registro.Escribir(Rama, "modoRotado", ObtenerIndiceModoRotado(ModoRotado).ToString());
                Registro.Escribir(Rama, "idIconoPredefinido", IdIconoPredefinido.ToString());
                Registro.Escribir(Rama, "colorIconoInicio",
                    _colorIconoInicio.R + " " + _colorIconoInicio.G + " " + _colorIconoInicio.B);
                Registro.Escribir(Rama, "colorIconoSolapaInicio",
                    _colorIconoSolapaInicio.R + " " + _colorIconoSolapaInicio.G + " " +
                    _colorIconoSolapaInicio.B);
                Registro.Escribir(Rama, "esSolapa", EsSolapa.ToString());
                Registro.Escribir(Rama, "usarShiftMenuContextual", UsarShiftMenuContextual.ToString());
                Registro.Escribir(Rama, "modoPortable", ModoPortable.ToString());
                Registro.Escribir(Rama, "idNotificacion", IdNotificacion.ToString());
                Registro.Escribir(Rama, "idTema", IdTema.ToString());

                for (var i = 1; i <= CantidadColoresFavoritos; i++) //índice 0 no se usa
                    Registro.Escribir(Rama, Slot + i,
                        ColoresFavoritos[i].R + " " + ColoresFavoritos[i].G + " " + ColoresFavoritos[i].B);

                // Logs the method name with no error text once every write has succeeded.
                EscribirErroresLog(GetCurrentMethod()?.Name, null);
            }
            catch (Exception e)
            {
                EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     <para>Carga la configuración desde el registro</para>
        /// </summary>
        internal static void CargarConfiguracion()
        {
            // Reads each key and keeps the current value when it is missing; a parse failure jumps
            // to the catch, so later keys, the favourite colors and the sync folder list stay
            // unloaded.
            try
            {
                var valor = Registro.Leer(Rama, "colorPrincipal");
                if (!(valor is null)) _colorPrincipal = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "colorSecundario");
                if (!(valor is null)) _colorSecundario = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "colorFondo");
                if (!(valor is null)) _colorFondo = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "colorFondoMuestra");
                if (!(valor is null)) _colorFondoMuestra = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "colorIconoInicio");
                if (!(valor is null)) _colorIconoInicio = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "colorIconoSolapaInicio");
                if (!(valor is null)) _colorIconoSolapaInicio = ObtenerColor(valor);

                valor = Registro.Leer(Rama, "idPaleta");
                if (!(valor is null)) IdPaleta = int.Parse(valor);

                valor = Registro.Leer(Rama, "modoRotado");
                if (!(valor is null)) ModoRotado = IconoPredefinido.ModoRotado(int.Parse(valor));

                valor = Registro.Leer(Rama, "idIconoPredefinido");
                if (!(valor is null)) IdIconoPredefinido = int.Parse(valor);

                valor = Registro.Leer(Rama, "esSolapa");
                if (!(valor is null)) EsSolapa = int.Parse(valor);

                valor = Registro.Leer(Rama, "usarShiftMenuContextual");
                if (!(valor is null)) UsarShiftMenuContextual = int.Parse(valor);

                valor = Registro.Leer(Rama, "modoPortable");
                if (!(valor is null)) ModoPortable = int.Parse(valor);

                valor = Registro.Leer(Rama, "idNotificacion");
                if (!(valor is null)) IdNotificacion = long.Parse(valor);

                valor = Registro.Leer(Rama, "idTema");
                if (!(valor is null)) IdTema = int.Parse(valor);

                // "bordeRed" is not written by GuardarConfiguracion; only
                // ConfigurarBordesRedondeados stores it.
                valor = Registro.Leer(Rama, "bordeRed");
                if (!(valor is null)) BordesRedondeados = int.Parse(valor);

                ColoresFavoritos = new Color[CantidadColoresFavoritos + 1]; //empieza en índice 1

                for (var i = 1; i <= CantidadColoresFavoritos; i++)
                {
                    // A missing slot and a stored "0" both become white; any other value must be
                    // three space-separated numbers.
                    valor = Registro.Leer(Rama, Slot + i);
                    if (!(valor is null))
                        ColoresFavoritos[i] = valor == 0.ToString() ? Color.White : ObtenerColor(valor);
                    else
                        ColoresFavoritos[i] = Color.White;
                }

                // The font is fixed here rather than read from the registry.
                Fuente = "Arial";

                // Loads the sync folder list last, so it only runs when every earlier parse
                // succeeded.
                LeerCarpetaSinc();
            }
            catch (Exception e)
            {
                EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     <para>Devuelve un Color con la cadena del color RGB</para>
        /// </summary>
        private static Color ObtenerColor(string valor)
        {
            // Expects three space-separated integers from 0 to 255; "255 213 130" gives an opaque
            // color with R 255, G 213 and B 130. Fewer parts throw an index error, and
            // out-of-range numbers throw from Color.FromArgb.
            var colores = valor.Split(Espacio);
            return Color.FromArgb(int.Parse(colores[0]), int.Parse(colores[1]), int.Parse(colores[2]));
        }

        /// <summary>
        ///     <para>Configura el Shift para el menú contextual</para>
        /// </summary>
        private static void UsarShiftMenu()
        {
            Registro.UsarShiftMenuContextual(UsarShiftMenuContextual == 1);
        }

        /// <summary>
        ///     <para>Verifica en el servidor si existe la última versión</para>
        /// </summary>
        public static Task<bool> BuscarActualizaciones()
        {
            // Runs on a task so the network work does not block the caller; the result is true
            // only when the downloaded number is greater than Version.
            return Task.Factory.StartNew(() =>
            {
                // Offline, the download is skipped, but a version file left from an earlier run is
                // still read below.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    try
                    {
                        using var wc = new WebClient();
                        // Sets TLS 1.2 for the whole process before the download.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        wc.DownloadFile(UrlVersion + ArchivoVersionWeb, CarpetaAplicacion + ArchivoVersionWeb);
                    }
                    catch (Exception e)
                    {
                        EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
                        // A failed download ends the task with false before the usage
                        // registration.
                        return false;
                    }
                }

                // Starts the usage request and continues without waiting for it; that request
                // writes its own errors to the console.
                RegistrarEjecucion();

                if (!ExisteArchivo(CarpetaAplicacion + ArchivoVersionWeb)) return false;

                // The file must hold a bare integer such as 342; it is deleted right after
                // reading, so a later offline check does not reuse it.
                var version = int.Parse(File.ReadAllText(CarpetaAplicacion + ArchivoVersionWeb));
                EliminarArchivo(CarpetaAplicacion + ArchivoVersionWeb);

                return version > Version;
            });
        }

        /// <summary>
        ///     <para>Devuelve el nombre del archivo compilado</para>
        /// </summary>
        public static string NombreArchivo()
        {
            // Builds a key from every setting that changes the icon's look and returns a hash of
            // it as text, so equal settings give the same name.
            var nombre = "#"; //Inicialización por que se usa el emblema solamente

            // Plain colored icon case: primary color, optional secondary color and rotation.
            if (!_archivoImagen && IconoPersonal != EnumSiNo.Si)
            {
                nombre = _colorPrincipal.R + Separador + _colorPrincipal.G + Separador + _colorPrincipal.B;

                // With EsSolapa 1 and both default colors, the name becomes
                // "255-213-130#255-255-255#" followed by the rotation name.
                if (EsSolapa == 1) nombre += Numeral + _colorSecundario.R + Separador + _colorSecundario.G + Separador + _colorSecundario.B;

                nombre += Numeral + ModoRotado;
            }

            // Drops the last four characters, the extension in a name such as "foto.png", leaving
            // "foto" plus the rotation.
            if (_archivoImagen)
                nombre = NombreArchivoImagen.Substring(0, NombreArchivoImagen.Length - 4) + Numeral + ModoRotado;

            // Personal icon case: the file's MD5 replaces the colors, so two icons with the same
            // name but different content give different keys.
            if (IconoPersonal == EnumSiNo.Si)
            {
                nombre = ObtenerMd5(CarpetaAplicacion + CarpetaIcons + Retrobarra + NombreIconoPersonal);
                nombre += Numeral + ModoRotado;
            }

            // Example: icon 1, default colors and no emblems give
            // "1#255-213-130#RotateNoneFlipNone" before hashing.
            nombre = IdIconoPredefinido + Numeral + nombre + NombreEmblemas();

            // The signed hash is made positive so the returned text has no minus sign.
            return Math.Abs(nombre.GetHashCode()).ToString();
        }

        /// <summary>
        ///     <para>Configura el modo portable</para>
        /// </summary>
        private static void ConfigurarModoPortable()
        {
            // Stores only the portable flag, immediately, without waiting for
            // GuardarConfiguracion.
            Registro.Escribir(Rama, "modoPortable", ModoPortable.ToString());
        }

        /// <summary>
        ///     <para>SE DISPARA TODA VEZ QUE SE CAMBIE LA CARPETA DE DESTINO</para>
        /// </summary>
        private static void EventoCambiaCarpetaDestino(EventArgs e)
        {
            // Passes EventArgs.Empty as the sender and the given e, null from the setter, as the
            // event args.
            OnCambiaCarpetaDestino?.Invoke(EventArgs.Empty, e);
        }

        /// <summary>
        ///     <para>Verifica que exista y tenga permisos de escritura</para>
        /// </summary>
        public static bool CarpetaDestinoValida()
        {
            // Null or empty counts as invalid before any disk check.
            if (_carpetaDestino is null || _carpetaDestino == "")
                return false;

            // ExisteCarpeta and PermisosCarpeta must both be true; PermisosCarpeta is not called
            // when the folder is missing.
            return ExisteCarpeta(CarpetaDestino) && PermisosCarpeta(CarpetaDestino);
        }

        /// <summary>
        ///     <para>Muestra el informe de configuración</para>
        /// </summary>
        public static void PanelConfiguracionVer(Form form)
        {
            /*CUSTOMFOLDER*/
            var nombre = new Label
            {
                Text = Cadenas.CustomFolder_NombreAplicacion + " " + VersionComercial,
                Location = new Point(577, 182),
                Size = new Size(120, 20),
                TextAlign = ContentAlignment.MiddleRight,
                ForeColor = ColorTitulo
            };

            /*CONFIGURACION*/
            var titulo = new Label
            {
                Text = Cadenas.Config_Titulo,
                ForeColor = ColorTitulo,
                Height = 20,
                Location = new Point(0, 0),
                TextAlign = ContentAlignment.MiddleLeft,
            };

            /*PAYPAL*/
            var paypal = new PictureBox
            {
                Image = Resources.paypal,
                Size = new Size(93, 28),
                Location = new Point(605, 148),
                SizeMode = PictureBoxSizeMode.StretchImage,
                Cursor = Cursors.Hand
            };
            // Opens the donation page; the same tooltip instance also serves the Instagram icon.
            paypal.Click += AbrirPayPal;
            ToolTipPaypal.SetToolTip(paypal, Cadenas.Config_Paypal);

            // Language list bound to ListaIdiomas, showing the "Valor" text and using "Key" as the
            // value compared with IdiomaActual.
            var listaIdioma = new ComboBox
            {
                BackColor = Color.White,
                FormattingEnabled = true,
                Location = new Point(10, 138),
                Name = "comboBoxIdioma",
                Size = new Size(235, 21),
                Visible = true,
                TabIndex = 0
            };

            var labelIdioma = new Label
            {
                AutoSize = true,
                ForeColor = Color.Black,
                Location = new Point(10, 118),
                Name = "lblIdioma",
                Size = new Size(37, 13),
                TabIndex = 1,
                Text = Cadenas.Config_Idioma
            };

            // Binding the list when the panel is first shown selects its first item, so each time
            // it is shown it selects the current language; only a pick made by the user raises
            // SelectionChangeCommitted.
            listaIdioma.SelectionChangeCommitted += Lista_CambiaIdioma;
            listaIdioma.DataSource = ListaIdiomas;
            listaIdioma.DisplayMember = "Valor";
            listaIdioma.ValueMember = "Key";
            listaIdioma.VisibleChanged += (s, e) => listaIdioma.SelectedValue = IdiomaActual;

            /*INSTAGRAM*/
            var instagram = new PictureBox
            {
                Image = Resources.instagram,
                Size = new Size(16, 16),
                Location = new Point(588, 184),
                SizeMode = PictureBoxSizeMode.StretchImage,
                BorderStyle = BorderStyle.None,
                Cursor = Cursors.Hand
            };
            instagram.Click += AbrirInstagram;
            ToolTipPaypal.SetToolTip(instagram, Cadenas.Config_Instagram);

            /*AGREGO A TODOS LOS CONTROLES*/
            PanelConfiguracion.Controls.Add(instagram);
            PanelConfiguracion.Controls.Add(paypal);
            PanelConfiguracion.Controls.Add(titulo);
            PanelConfiguracion.Controls.Add(nombre);

            /*PANEL*/
            PanelConfiguracion.Visible = false;
            PanelConfiguracion.BorderStyle = BorderStyle.None;
            PanelConfiguracion.Location = new Point(100, 295);
            PanelConfiguracion.Height = 200;
            // The width leaves out the 100 pixels of the panel's left offset; the close button
            // below is placed from this width, so the width must be set first.
            PanelConfiguracion.Width = form.Width - 100;
            PanelConfiguracion.BackColor = Color.WhiteSmoke;

            PanelConfiguracion.Controls.Add(CheckBoxShiftMenuContextual);
            PanelConfiguracion.Controls.Add(CheckBoxModoPortable);
            PanelConfiguracion.Controls.Add(CheckBoxBordesRedondeados);
            PanelConfiguracion.Controls.Add(labelIdioma);
            PanelConfiguracion.Controls.Add(listaIdioma);

            /*USAR SHIFT EN MENÚ CONTEXTUAL*/
            CheckBoxShiftMenuContextual.Text = Cadenas.Config_UsarShitMenu;
            CheckBoxShiftMenuContextual.Size = new Size(680, 28);
            CheckBoxShiftMenuContextual.Location = new Point(10, 30);
            // The checkboxes take their state from the loaded flags, so CargarConfiguracion must
            // run before this method.
            CheckBoxShiftMenuContextual.Checked = UsarShiftMenuContextual == 1;
            // The handler is attached after Checked is set, so the initial value does not trigger
            // a toggle.
            CheckBoxShiftMenuContextual.CheckedChanged += ConfigurarMenuContextual;

            /*USAR MODO PORTABLE*/
            CheckBoxModoPortable.Text = Cadenas.Config_UsarModoPortable;
            CheckBoxModoPortable.Size = new Size(680, 28);
            CheckBoxModoPortable.Location = new Point(10, 58);
            CheckBoxModoPortable.Checked = ModoPortable == 1;
            CheckBoxModoPortable.CheckedChanged += ConfigurarModoPortable;

            /*FORMAS REDONDEADAS*/
            CheckBoxBordesRedondeados.Text = Cadenas.Programa_BordesRedondeados;
            CheckBoxBordesRedondeados.Size = new Size(680, 18);
            CheckBoxBordesRedondeados.Location = new Point(10, 88);
            CheckBoxBordesRedondeados.Checked = BordesRedondeados == 1;
            CheckBoxBordesRedondeados.CheckedChanged += ConfigurarBordesRedondeados;

            /*CERRAR*/
            var cerrar = new PictureBox
            {
                Size = new Size(15, 15),
                BackColor = Color.Transparent,
                BackgroundImage = Resources.carpetaSinPermisos,
                Location = new Point(PanelConfiguracion.Width - 30, 2),
                BackgroundImageLayout = ImageLayout.Zoom,
                TabStop = false,
                SizeMode = PictureBoxSizeMode.StretchImage,
                Cursor = Cursors.Hand,
                Visible = true
            };
            // Two handlers run in order on click: Programa.PresionaBoton, then CerrarPanel, which
            // hides the panel through Toggle.
            cerrar.Click += Programa.PresionaBoton;
            cerrar.Click += CerrarPanel;

            var tool = new ToolTip();
            tool.SetToolTip(cerrar, ToolTip_Cerrar);

            PanelConfiguracion.Controls.Add(cerrar);

            // The panel starts hidden; Toggle shows it.
            form.Controls.Add(PanelConfiguracion);
        }

        /// <summary>
        ///     <para>Configura los bordes redondeados de ventana y demás variables</para>
        /// </summary>
        private static void ConfigurarBordesRedondeados(object sender, EventArgs e)
        {
            // Flips between 0 and 1. When the user ticks the box, Checked is already true, so
            // setting it again raises no second CheckedChanged.
            BordesRedondeados = BordesRedondeados == 1 ? 0 : 1;

            CheckBoxBordesRedondeados.Checked = BordesRedondeados == 1;

            // Stored at once under "bordeRed", the key CargarConfiguracion reads.
            Registro.Escribir(Rama, "bordeRed", BordesRedondeados.ToString());

            OnCambiarBordes?.Invoke(EventArgs.Empty, e);
        }

        /// <summary>
        ///     <para>Configura el Shift para el menú contextual y demás variables</para>
        /// </summary>
        private static void ConfigurarMenuContextual(object sender, EventArgs e)
        {
            // Same flip as the other handlers; the new value goes to Registro through
            // UsarShiftMenu rather than waiting for GuardarConfiguracion.
            UsarShiftMenuContextual = UsarShiftMenuContextual == 1 ? 0 : 1;

            CheckBoxShiftMenuContextual.Checked = UsarShiftMenuContextual == 1;

            UsarShiftMenu();
        }

        /// <summary>
        ///     <para>Configura el Modo Portable y demás variables</para>
        /// </summary>
        private static void ConfigurarModoPortable(object sender, EventArgs e)
        {
            // Flips the flag and writes it at once through the parameterless overload.
            ModoPortable = ModoPortable == 1 ? 0 : 1;

            CheckBoxModoPortable.Checked = ModoPortable == 1;

            ConfigurarModoPortable();
        }

        /// <summary>
        ///     <para>Hace visible / invisible el panel de la configuración del programa</para>
        /// </summary>
        public static void Toggle()
        {
            // Panel visibility and PanelAbierto change together, so listeners of
            // OnAbrirCerrarPaneles see Config when the panel is shown and Ninguno when it is
            // hidden.
            PanelConfiguracion.Visible = !PanelConfiguracion.Visible;
            PanelAbierto = PanelConfiguracion.Visible ? EnumPaneles.Config : EnumPaneles.Ninguno;

            // Puts the panel above the other controls of the form that overlap its area.
            PanelConfiguracion.BringToFront();
        }

        /// <summary>
        ///     <para>SE DISPRA TODA VEZ QUE EL PANEL DE CONFIGURACIÓN SE CIERRA O SE ABRE</para>
        /// </summary>
        private static void EventoAbrirCerrarPaneles(EventArgs e)
        {
            OnAbrirCerrarPaneles?.Invoke(EventArgs.Empty, e);
        }

        /// <summary>
        ///     <para>Resetea los emblemas para que queden sin uso</para>
        /// </summary>
        public static void ResetNombresEmblemas()
        {
            // Clears all ten positions, then the current emblem name and the floating position,
            // and marks emblems as unused.
            for (var i = 0; i < NombresEmblemas.Length; i++)
            {
                NombresEmblemas[i] = null;
                UsoEmblemas = false;
            }

            NombreEmblemaActual = null;
            PosicionEmblemaFlotante = Point.Empty;
        }

        /// <summary>
        ///     <para>Agrega los nombres de los emblemas al array correspondientes con su posición respecto del icono</para>
        /// </summary>
        public static void AgregarNombresEmblemas(int posicion)
        {
            // posicion must be 0 to 9; slot 0 is read by NombreEmblemas only when the sample icon
            // is floating.
            NombresEmblemas[posicion] = NombreEmblemaActual;
            UsoEmblemas = true;
        }

        /// <summary>
        ///     <para>Devuelve una cadena con los nombres de los emblemas</para>
        /// </summary>
        private static string NombreEmblemas()
        {
            // Returns an empty string when no emblem applies, otherwise a fragment prefixed with
            // "#" that NombreArchivo appends.
            var nombre = "";

            // Floating mode uses only slot 0 plus its position, e.g. "0-" + hash + "#12#34#" for
            // an emblem at (12, 34).
            if (IconoMuestra.EsFlotante)
            {
                if (NombresEmblemas[0] != "" && NombresEmblemas[0] != null)
                    nombre += 0 + Separador + ObtenerMd5(CarpetaAplicacion + CarpetaEmblems + Retrobarra + NombresEmblemas[0]) + Numeral +
                              PosicionEmblemaFlotante.X + Numeral + _posicionEmblemaFlotante.Y + Numeral;
            }
            else
            {
                // Fixed mode lists each filled slot from 1 to 9 as index, hash and separator, e.g.
                // slot 3 gives "3-" + hash + "-"; slot 0 is ignored here.
                for (var i = 1; i < NombresEmblemas.Length; i++)
                    if (NombresEmblemas[i] != null)
                        nombre += i + Separador + ObtenerMd5(CarpetaAplicacion + CarpetaEmblems + Retrobarra + NombresEmblemas[i]) + Separador;
            }

            if (nombre != "") nombre = Numeral + nombre;

            return nombre;
        }

        /// <summary>
        ///     <para>Abre la página de PayPal</para>
        /// </summary>
        private static void AbrirPayPal(object sender, EventArgs e)
        {
            NavegarHacia(Paypal);
        }

        /// <summary>
        ///     <para>Consulta si hay notificaciones</para>
        /// </summary>
        public static Task<bool> BuscarNotificaciones()
        {
            // Offline, reports whether a notification file from an earlier download is present.
            return Task.Factory.StartNew(() =>
            {
                if (!NetworkInterface.GetIsNetworkAvailable()) return ExisteArchivo(CarpetaAplicacion + ArchivoPush);

                try
                {
                    using var wc = new WebClient();
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Overwrites any previous notification file; a failure returns false even if
                    // an older file exists.
                    wc.DownloadFile(UrlPush + ArchivoPush, CarpetaAplicacion + ArchivoPush);
                }
                catch (Exception e)
                {
                    EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
                    return false;
                }

                return ExisteArchivo(CarpetaAplicacion + ArchivoPush);
            });
        }

        /// <summary>
        ///     <para>Obtiene el checksum del archivo que se usará</para>
        /// </summary>
        public static string ObtenerMd5(string archivo)
        {
            // Hashes the file's bytes and turns the 16 hash bytes into a string with the system
            // default encoding; the result serves as a name fragment, not as hex text. Throws if
            // the file cannot be opened.
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(archivo))
                {
                    return Encoding.Default.GetString(md5.ComputeHash(stream));
                }
            }
        }

        /// <summary>
        ///     <para>Abre la página de Instagram</para>
        /// </summary>
        private static void AbrirInstagram(object sender, EventArgs e)
        {
            NavegarHacia(UrlInstagram);
        }

        /// <summary>
        ///     <para>Vuelve al primer template cuando llega al fin de la lista</para>
        /// </summary>
        public static int TemaSiguiente()
        {
            var tema = IdTema;
            // From MaximoTema (7) it wraps to 0; from 3 it goes to 4.
            tema = MaximoTema == tema ? 0 : tema + 1;
            IdTema = tema;
            return tema;
        }

        /*CARPETA SINCRONIZADA*/
        private const string XmlRoot = "carpetas";
        private const string XmlFolder = "carpeta";
        private const string XmlItemPath = "camino";
        private const string XmlItemIcon = "icono";
        private const string XmlConfig = "cfsinc.xml";
        private const string XmlVersion = "1.0";
        private const string XmlCodificacion = "UTF-8";

        public static List<string> ListaCarpetas { get; } = new List<string>();

        /// <summary>
        /// In-memory list of synced folders; callers change it, then call AgregarCarpetaSinc,
        /// EliminarCarpetaSinc or ActualizaListaCarpetasSinc to write it out.
        /// </summary>
        public static List<ElementoCarpetaSinc> ListaCarpetasSinc { get; } = new List<ElementoCarpetaSinc>();

        /// <summary>
        ///     <para>Agrega la carpeta a la persistencia</para>
        /// </summary>
        public static void AgregarCarpetaSinc()
        {
            // Writes the list as it stands, so the new folder must already be in
            // ListaCarpetasSinc.
            PersistirCarpetaSinc();
        }

        public static void ActualizaListaCarpetasSinc(ElementoCarpetaSinc carpeta, string nombreIcono)
        {
            ElementoCarpetaSinc carpetaEncontrada = null;
            var existe = false;

            try
            {
                // Matches by exact string equality of Camino; if several entries match, the last
                // one found is updated.
                foreach (var buscarCarpeta in ListaCarpetasSinc.Where(buscar => buscar.Camino.Equals(carpeta.Camino)))
                {
                    carpetaEncontrada = buscarCarpeta;
                    existe = true;
                }

                // With no match, nothing changes and nothing is written.
                if (!existe) return;

                carpetaEncontrada.Icono = nombreIcono;
                PersistirCarpetaSinc();
            }
            catch (Exception e)
            {
                EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     <para>Quita una carpeta de la persistencia</para>
        /// </summary>
        public static void EliminarCarpetaSinc()
        {
            // Writes the list as it stands, so the folder must already be removed from
            // ListaCarpetasSinc.
            PersistirCarpetaSinc();
        }

        /// <summary>
        ///     <para>Guarda el archivo xml</para>
        /// </summary>
        public static void PersistirCarpetaSinc()
        {
            try
            {
                // Rebuilds the whole file from ListaCarpetasSinc, each folder as a "carpeta"
                // element with "camino" and "icono" attributes under a "carpetas" root.
                var xmlDoc = new XmlDocument();

                var decl = xmlDoc.CreateXmlDeclaration(XmlVersion, XmlCodificacion, null);
                xmlDoc.AppendChild(decl);

                var raiz = xmlDoc.CreateElement(XmlRoot);
                xmlDoc.AppendChild(raiz);

                foreach (var carpeta in ListaCarpetasSinc)
                {
                    var elemento = xmlDoc.CreateElement(XmlFolder);

                    var path = xmlDoc.CreateAttribute(XmlItemPath);
                    path.Value = carpeta.Camino;
                    if (elemento.Attributes is null) continue;
                    elemento.Attributes.Append(path);

                    raiz.AppendChild(elemento);

                    var icono = xmlDoc.CreateAttribute(XmlItemIcon);
                    icono.Value = carpeta.Icono;
                    elemento.Attributes.Append(icono);

                    raiz.AppendChild(elemento);
                }

                // Replaces any existing file in the application folder.
                xmlDoc.Save(CarpetaAplicacion + Retrobarra + XmlConfig);
            }
            catch (Exception e)
            {
                EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     <para>Lee el xml y carga la lista de carpetas</para>
        /// </summary>
        public static void LeerCarpetaSinc()
        {
            // With no file, the current list is left untouched; otherwise it is cleared and
            // refilled.
            if (!ExisteArchivo(CarpetaAplicacion + Retrobarra + XmlConfig)) return;

            try
            {
                ListaCarpetasSinc.Clear();

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(CarpetaAplicacion + Retrobarra + XmlConfig);

                var rootElement = xmlDoc.DocumentElement;
                if (rootElement is null) return;

                foreach (XmlNode xnode in rootElement.ChildNodes)
                {
                    if (xnode.Attributes is null) continue;
                    // An element lacking either attribute throws here; the catch keeps the entries
                    // read so far.
                    var path = xnode.Attributes[XmlItemPath].Value;
                    var icono = xnode.Attributes[XmlItemIcon].Value;

                    var elemento = new ElementoCarpetaSinc(path, icono);

                    ListaCarpetasSinc.Add(elemento);
                }
            }
            catch (Exception e)
            {
                EscribirErroresLog(GetCurrentMethod()?.Name, e.ToString());
            }
        }

        /// <summary>
        ///     <para>Guarda la selección del nuevo idioma seleccionado</para>
        /// </summary>
        private static void Lista_CambiaIdioma(object sender, EventArgs e)
        {
            var caja = (ComboBox)sender;

            // Selecting the current language does nothing.
            if (caja.SelectedValue.ToString() == IdiomaActual) return;

            // Stores the code under "lang" before updating IdiomaActual, then shows the notice
            // dialog.
            Registro.Escribir(Rama, RegIdioma, caja.SelectedValue.ToString());
            IdiomaActual = caja.SelectedValue.ToString();

            var m = new Mensaje(Cadenas.Config_CambioIdioma, ColorTitulo, MessageBoxButtons.OK);
            m.ShowDialog();
        }

        /// <summary>
        ///     <para>Registra la ejecución en el servidor</para>
        /// </summary>
        private static async Task RegistrarEjecucion()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Requests the update address plus the usage path and VersionComercial; a
                    // status other than success throws into the catch.
                    var response = await client.GetAsync(UrlVersion + RegistrarUso + VersionComercial);
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception e)
            {
                // Errors go to the console only, not to the error log.
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        ///     <para>Cerrar el panel de configuración</para>
        /// </summary>
        private static void CerrarPanel(object sender, EventArgs e)
        {
            Toggle();
        }

        /// <summary>
        /// Gray used for titles, the version label and the language-change message.
        /// </summary>
        public static System.Drawing.Color ColorTitulo { get; } = System.Drawing.Color.FromArgb(90, 90, 90);
    }
}
