/*
 * Holds a table of colour palettes and the program's entry point. Paletas.DevolverPaleta builds a
 * palette array by id and records that palette's id, name and grid layout in static properties,
 * which callers read after the call. Main enables visual styles, takes a named mutex so that a
 * second copy only shows a message, and sets the UI culture from the registry or the system
 * language. It then calls Programa.RestablecerLog and acts on the first argument: an uninstall
 * mode, or a folder path stored in both Programa and Config before MainForm opens.
 */
using static CustomFolder3.Idiomas;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace CustomFolder3
{
    internal static class Paletas
    {
        /// <summary>
        /// These five properties describe whichever palette DevolverPaleta built last; being static
        /// and shared, any later call overwrites what earlier callers saw.
        /// </summary>
        public static string NombrePaletaActual { get; private set; }
        public static int IdPaletaActual { get; private set; }
        public static int CantidadPorLinea { get; private set; }
        public static int DimensionColor { get; private set; }
        public static int SeparacionColor { get; private set; }
        /// <summary>
        /// Index 0 is a heading rather than a palette, so entries 1 to 5 line up with the ids
        /// handled in DevolverPaleta's switch.
        /// </summary>
        private static readonly string[] NombresPaletas = { "Paletas", "CustomFolder", "Sea", "Green", "Shades", "Pastel" };

        /// <summary>
        /// Every returned array leaves slot 0 at default(Color), so real colours sit at indexes 1
        /// to Length-1. Id 0 returns null with the name "Paletas". Any id whose index falls outside
        /// NombresPaletas throws at the name lookup below.
        /// </summary>
        public static Color[] DevolverPaleta(int idPaleta)
        {
            Color[] paleta = null;
            // Set before the id is checked, so IdPaletaActual changes even when the name lookup
            // below throws.
            IdPaletaActual = idPaleta;

            switch (idPaleta)
            {
                case 1:
                    // 25 slots hold 24 colours in 1 to 24, which is three rows of CantidadPorLinea
                    // (8).
                    paleta = new Color[25];
                    // The spacing, swatch size and row length are the same in every case; only the
                    // colours and array length differ.
                    SeparacionColor = 20;
                    DimensionColor = 16;
                    CantidadPorLinea = 8;
                    paleta[1] = Color.FromArgb(0, 119, 182);
                    paleta[2] = Color.FromArgb(0, 150, 199);
                    paleta[3] = Color.FromArgb(72, 202, 228);
                    paleta[4] = Color.FromArgb(144, 224, 239);
                    paleta[5] = Color.FromArgb(202, 240, 248);
                    paleta[6] = Color.FromArgb(168, 75, 61);
                    paleta[7] = Color.FromArgb(239, 99, 81);
                    paleta[8] = Color.FromArgb(255, 213, 130);
                    paleta[9] = Color.FromArgb(255, 153, 103);
                    paleta[10] = Color.FromArgb(255, 172, 141);
                    paleta[11] = Color.FromArgb(180, 180, 180);
                    paleta[12] = Color.FromArgb(211, 211, 211);
                    paleta[13] = Color.FromArgb(224, 225, 224);
                    paleta[14] = Color.FromArgb(245, 243, 244);
                    paleta[15] = Color.FromArgb(255, 221, 174);
                    paleta[16] = Color.FromArgb(255, 140, 133);
                    paleta[17] = Color.FromArgb(247, 163, 153);
                    paleta[18] = Color.FromArgb(255, 174, 173);
                    paleta[19] = Color.FromArgb(251, 195, 188);
                    paleta[20] = Color.FromArgb(250, 221, 225);
                    paleta[21] = Color.FromArgb(77, 144, 142);
                    paleta[22] = Color.FromArgb(67, 170, 139);
                    paleta[23] = Color.FromArgb(126, 147, 147);
                    paleta[24] = Color.FromArgb(169, 183, 183);
                    break;
                case 2:
                    // 17 slots give 16 colours, two rows of 8.
                    paleta = new Color[17];
                    SeparacionColor = 20;
                    DimensionColor = 16;
                    CantidadPorLinea = 8;
                    paleta[1] = Color.FromArgb(41, 89, 131);
                    paleta[2] = Color.FromArgb(44, 101, 151);
                    paleta[3] = Color.FromArgb(47, 114, 178);
                    paleta[4] = Color.FromArgb(51, 127, 191);
                    paleta[5] = Color.FromArgb(54, 133, 187);
                    paleta[6] = Color.FromArgb(41, 138, 167);
                    paleta[7] = Color.FromArgb(48, 143, 177);
                    paleta[8] = Color.FromArgb(62, 158, 197);
                    paleta[9] = Color.FromArgb(75, 169, 208);
                    paleta[10] = Color.FromArgb(90, 179, 219);
                    paleta[11] = Color.FromArgb(102, 190, 231);
                    paleta[12] = Color.FromArgb(115, 201, 241);
                    paleta[13] = Color.FromArgb(140, 212, 248);
                    paleta[14] = Color.FromArgb(173, 223, 251);
                    paleta[15] = Color.FromArgb(184, 228, 252);
                    paleta[16] = Color.FromArgb(211, 233, 255);

                    break;
                case 3:
                    paleta = new Color[17];
                    SeparacionColor = 20;
                    DimensionColor = 16;
                    CantidadPorLinea = 8;
                    paleta[1] = Color.FromArgb(41, 111, 89);
                    paleta[2] = Color.FromArgb(44, 121, 101);
                    paleta[3] = Color.FromArgb(47, 131, 114);
                    paleta[4] = Color.FromArgb(51, 141, 127);
                    paleta[5] = Color.FromArgb(54, 151, 133);
                    paleta[6] = Color.FromArgb(57, 161, 138);
                    paleta[7] = Color.FromArgb(61, 171, 143);
                    paleta[8] = Color.FromArgb(67, 181, 158);
                    paleta[9] = Color.FromArgb(75, 208, 169);
                    paleta[10] = Color.FromArgb(90, 219, 179);
                    paleta[11] = Color.FromArgb(102, 231, 190);
                    paleta[12] = Color.FromArgb(115, 241, 201);
                    paleta[13] = Color.FromArgb(140, 248, 212);
                    paleta[14] = Color.FromArgb(173, 251, 223);
                    paleta[15] = Color.FromArgb(184, 252, 228);
                    paleta[16] = Color.FromArgb(211, 255, 233);
                    break;
                case 4:
                    SeparacionColor = 20;
                    DimensionColor = 16;
                    CantidadPorLinea = 8;
                    paleta = new Color[25];
                    // Builds a grey ramp instead of listing colours: slot i gets 7*i+82, so slot 1
                    // is 89 and slot 24 is 250. That keeps every channel inside 0 to 255.
                    for (var i = 1; i < paleta.Length; i++)
                    {
                        int gris = (i * 7) + 82;
                        paleta[i] = Color.FromArgb(gris, gris, gris);
                    }

                    break;
                case 5:
                    SeparacionColor = 20;
                    DimensionColor = 16;
                    CantidadPorLinea = 8;
                    // 9 slots give 8 colours, exactly one row of 8.
                    paleta = new Color[9];
                    paleta[1] = Color.FromArgb(255, 154, 162);
                    paleta[2] = Color.FromArgb(255, 183, 178);
                    paleta[3] = Color.FromArgb(255, 218, 193);
                    paleta[4] = Color.FromArgb(226, 240, 203);
                    paleta[5] = Color.FromArgb(181, 234, 215);
                    paleta[6] = Color.FromArgb(199, 206, 234);
                    paleta[7] = Color.FromArgb(208, 237, 251);
                    paleta[8] = Color.FromArgb(231, 217, 206);
                    break;
            }

            // Looked up after the switch, so id 0 also gets a name ("Paletas") even though its
            // palette is null.
            NombrePaletaActual = NombresPaletas[idPaleta];

            return paleta;
        }

        /// <summary>
        /// Subtracts the heading at index 0: six names give 5 palettes, matching ids 1 to 5.
        /// </summary>
        public static int CantidadPaletas()
        {
            return NombresPaletas.Length - 1;
        }
    }
    static class Program
    {
        /// <summary>
        /// Created with initiallyOwned true when Program's statics initialise. In the first process
        /// the main thread already owns it, so the WaitOne below returns true at once. In another
        /// process the name already exists, ownership is not granted, and the zero-timeout wait
        /// returns false. The static field keeps the mutex alive for the life of the process.
        /// </summary>
        private static readonly Mutex Mutex = new Mutex(true, "{8F6F0AC4-B9A1-45fd-A8DF-74F04E6BDE8F}");
        /// <summary>
        /// Compared against the upper-cased first argument, so "-u" and "-us" match as well.
        /// </summary>
        private const string ParamDesinstalar = "-U";
        private const string ParamDesinstalarSilent = "-US";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (Mutex.WaitOne(TimeSpan.Zero, true))
            {
                // Runs before any form or message is built, so resource strings come out in the
                // chosen UI culture.
                Idioma();
                Programa.RestablecerLog();

                if (args.Length > 0)
                {
                    switch (args[0].ToUpper())
                    {
                        case ParamDesinstalar:
                            // The argument 1 selects the normal uninstall and 2 the silent one;
                            // both leave without starting MainForm here.
                            Programa.DesinstalarMenu(1);
                            break;
                        case ParamDesinstalarSilent:
                            Programa.DesinstalarMenu(2);
                            break;
                        default:
                            // Any first argument that is not an uninstall switch is taken as a
                            // folder path; arguments after the first are ignored.
                            Programa.CarpetaDestino = args[0];
                            // Appending a backslash makes GetDirectoryName return the folder
                            // itself, so GetFileName gives its last segment. For example
                            // "C:\Fotos\Viaje" becomes "C:\Fotos\Viaje\", then "C:\Fotos\Viaje",
                            // then "Viaje".
                            Programa.NombreCarpetaDestino = Path.GetFileName(Path.GetDirectoryName(args[0] + @"\"));
                            // The same path and name are also stored on Config, so code reading
                            // either class sees the target folder.
                            Config.CarpetaDestino = args[0];
                            Config.NombreCarpetaDestino = Path.GetFileName(Path.GetDirectoryName(args[0] + @"\"));
                            Application.Run(new MainForm());
                            break;
                    }
                }
                else
                    Application.Run(new MainForm());
            }
            else
            {
                // A second instance only shows this dialog and returns without starting a message
                // loop.
                var mensaje = new Mensaje(Cadenas.Program_ExisteInstancia, Config.ColorTitulo, MessageBoxButtons.OK);
                mensaje.ShowDialog();
            }
        }

        private static void Idioma()
        {
            // A saved "lang" value wins; when it is missing, the two-letter code of the thread's
            // current culture is used, such as "es" for Spanish.
            var idioma = Registro.Leer(@"SOFTWARE\CustomFolder", "lang") ?? Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            // Nine codes are accepted as they stand, and each sets the UI culture from that code.
            switch (idioma)
            {
                case "es":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "fr":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "de":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "it":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "pt":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "ru":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "ko":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "zh":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                case "nl":
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(idioma);
                    break;
                // Any other code, such as "ja", falls back to IdiomaPorDefecto.Key, and idioma is
                // replaced too so that only a supported code is stored below.
                default:
                    Thread.CurrentThread.CurrentUICulture =
                        System.Globalization.CultureInfo.CreateSpecificCulture(Idiomas.IdiomaPorDefecto.Key);
                    idioma = Idiomas.IdiomaPorDefecto.Key;
                    break;
            }
            Config.IdiomaActual = idioma;
            // Writing the resolved code back means later launches read it from the registry
            // instead of the system culture.
            Registro.Escribir(@"SOFTWARE\CustomFolder", "lang", idioma);
        }
    }
}
