/*
 * Connects the program's forms to the shared static components that preview, colour and save a
 * folder icon. A colour chosen from the wheel, a palette, the personal swatches or the RGB fields
 * goes into the ColoresMuestra panels, then to CambiaColorIcono, which paints resource masks and
 * writes the result into IconoMuestra. A dropped folder or picture instead fills ImagenFondo and
 * ArchivoImagen and is drawn by CambiaImagenIcono. Every colour selection clears those two fields,
 * so RotarImagen can tell which way to redraw. The chosen colours, style, rotation and destination
 * are copied into Config as they change. The rest covers update checks, push notifications,
 * synced-folder icon refresh and small button effects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CustomFolder3.Properties;

namespace CustomFolder3
{
    /// <summary>
    /// Holds no instances; all of its state lives in static properties that every form shares.
    /// </summary>
    internal static class Programa
    {
        internal static void RegistrarCustomFolder()
        {
            // Passes the application folder so the registry context-menu entry can point at this
            // install.
            Registro.CrearMenuContextualCustomFolder(Config.CarpetaAplicacion);
        }

        #region Vars
        /// <summary>
        /// Suffix for the first resource of a style. With style 3 the lookups become "Mascara3_1",
        /// "Fondo3_1" and "Final3_1".
        /// </summary>
        private const string Primaria = "_1";
        /// <summary>
        /// Suffix for the second resource of a style, used for the mask and background that pair
        /// with the "_1" ones.
        /// </summary>
        private const string Secundaria = "_2";

        /// <summary>
        /// Prefix of the mask resources that are tinted or filled with a picture.
        /// </summary>
        private const string Mascara = "Mascara";

        /// <summary>
        /// Prefix of the background resources passed to the folder assembly.
        /// </summary>
        private const string Fondo = "Fondo";

        /// <summary>
        /// Prefix of the last layer resource; only the "_1" variant is looked up.
        /// </summary>
        private const string Final = "Final";

        /// <summary>
        /// Log heading written when synced folders get new icons.
        /// </summary>
        private const string LogCargaSinc = "Carpetas sincronizadas actualizadas";

        /// <summary>
        /// Refilled from the push file on each successful check in BuscarPush.
        /// </summary>
        private static List<Notificacion> ListaNotificaciones { get; } = new List<Notificacion>();

        #endregion
        #region props
        /// <summary>
        /// Last path segment of CarpetaDestino, shown by DibujarCarpetaDestino.
        /// </summary>
        public static string NombreCarpetaDestino { get; set; }

        /// <summary>
        /// Name or path of the dropped picture; null means the preview is drawn from colours, and
        /// RotarImagen branches on this.
        /// </summary>
        private static string ArchivoImagen { get; set; }

        /// <summary>
        /// Validated, unrotated dropped picture; CambiaImagenIcono rotates a copy, so repeated
        /// rotations start from this image.
        /// </summary>
        private static Image ImagenFondo { get; set; }

        public static int PaletaActual { get; set; }

        /// <summary>
        /// Rotation of the preview in memory; RotarImagen keeps it equal to Config.ModoRotado.
        /// </summary>
        public static RotateFlipType ModoRotado { get; set; }

        /// <summary>
        /// Full path of the folder that was dropped.
        /// </summary>
        public static string CarpetaDestino { get; set; }
        #endregion

        #region public

        /// <summary>
        /// Sizes the preview panel to the form's width, adds it at (0, 95) and shows the current
        /// predefined icon at 192 pixels.
        /// </summary>
        public static void UsarIconoMuestra(Form form)
        {
            IconoMuestra.Ancho = form.Width;
            IconoMuestra.Alto = 200;
            IconoMuestra.Color = Config.ColorFondoMuestra;
            form.Controls.Add(IconoMuestra.PanelFondo);
            IconoMuestra.UbicacionPanel = new Point(0, 95);
            IconoMuestra.DimensionIcono = 192;
            IconoMuestra.ImagenIcono = IconoPredefinido.Icono;

            // Redraws only after all the values above are set, so the first paint uses the final
            // size and image.
            IconoMuestra.Redibujar();
        }

        public static Multicarpeta UsarMultiCarpeta()
        {
            // Each call returns a new instance; the caller keeps it and passes it to
            // AbrirMultiCarpeta.
            return new Multicarpeta();
        }

        /// <summary>
        /// Stores the style both in the live icon and in Config, so the choice persists and later
        /// resource lookups use it.
        /// </summary>
        public static void UsarIconoPredefinido(int estilo)
        {
            IconoPredefinido.Estilo = estilo;

            Config.IdIconoPredefinido = estilo;

            IconoPredefinido.Redibujar();
        }

        /// <summary>
        /// Adds the wheel image to the form, centres it horizontally at a width of 320 and
        /// initialises it before the first redraw.
        /// </summary>
        public static void UsarColoresRueda(Form form)
        {
            form.Controls.Add(ColoresRueda.Imagen);
            ColoresRueda.Color = Color.WhiteSmoke;
            ColoresRueda.CentrarHorizontal(form.Width, 320);
            ColoresRueda.Inicializar();
            ColoresRueda.ColorFondo = Color.Transparent;
            ColoresRueda.Redibujar();
        }

        /// <summary>
        /// Border, size and position are set before Inicializar, and the labels, tooltips and
        /// colours after it, on the controls it prepares.
        /// </summary>
        public static void UsarColoresMuestra(Form form)
        {
            ColoresMuestra.PanelColor.BorderStyle = BorderStyle.FixedSingle;
            ColoresMuestra.PanelColorTab.BorderStyle = BorderStyle.FixedSingle;
            ColoresMuestra.PanelMuestra.BackColor = Color.Transparent;
            ColoresMuestra.PanelMuestraDimensiones = new Size(135, 170);
            ColoresMuestra.PanelMuestraUbicacion = new Point(100, 320);
            ColoresMuestra.ColorError = Color.FromArgb(255, 213, 130);

            form.Controls.Add(ColoresMuestra.PanelMuestra);
            ColoresMuestra.Inicializar();
            ColoresMuestra.EtiquetaColorB.ForeColor = Config.ColorTitulo;
            ColoresMuestra.EtiquetaColorG.ForeColor = Config.ColorTitulo;
            ColoresMuestra.EtiquetaColorR.ForeColor = Config.ColorTitulo;
            ColoresMuestra.SetToolTip(ColoresMuestra.ToolTipColorR, ColoresMuestra.ColorR,
                Cadenas.Programa_MuestraToolTipRojo);
            ColoresMuestra.SetToolTip(ColoresMuestra.ToolTipColorG, ColoresMuestra.ColorG,
                Cadenas.Programa_MuestraToolTipVerde);
            ColoresMuestra.SetToolTip(ColoresMuestra.ToolTipColorB, ColoresMuestra.ColorB,
                Cadenas.Programa_MuestraToolTipAzul);
            ColoresMuestra.CadenaRojo = Cadenas.Programa_MuestraEtiquetaColorRojo;
            ColoresMuestra.CadenaVerde = Cadenas.Programa_MuestraEtiquetaColorVerde;
            ColoresMuestra.CadenaAzul = Cadenas.Programa_MuestraEtiquetaColorAzul;
            ColoresMuestra.PanelColor.BackColor = Config.ColorPrincipal;
            ColoresMuestra.PanelColorTab.BackColor = Config.ColorSecundario;
            // Paints the preview with the saved colours, so the icon shown at startup matches
            // Config.
            CambiaColorIcono(Config.ColorPrincipal, Config.ColorSecundario);

            ColoresMuestra.Redibujar();
        }

        /// <summary>
        /// Builds a palette control from the Paletas layout values, places it at (570, 310) and
        /// returns it so the caller can read its selected Color.
        /// </summary>
        public static ColoresPaleta UsarColoresPaleta(Form form, Color[] colores)
        {
            var paleta = new ColoresPaleta(colores,
                Paletas.CantidadPorLinea,
                Paletas.SeparacionColor,
                Paletas.DimensionColor,
                Paletas.NombrePaletaActual)
            { Visible = true, Location = new Point(570, 310), Size = new Size(203, 100), BorderStyle = BorderStyle.None };

            form.Controls.Add(paleta);
            // The tooltip shows the palette's label followed by the current palette name.
            paleta.ToolTipNombrePaleta.SetToolTip(paleta, Cadenas.Programa_PaletaNombre + " " + Paletas.NombrePaletaActual);
            // Draws the palette above any control that overlaps its area.
            paleta.BringToFront();
            return paleta;
        }

        public static ColoresPersonales UsarColoresPersonales(Form form, Color[] coloresFavoritos)
        {
            // Colores is set in the initializer so CargarColores below has the favourite colours
            // to lay out.
            var coloresPersonales = new ColoresPersonales(30, 10, 16, 13)
            { Visible = true, Location = new Point(573, 400), Size = new Size(200, 75), BorderStyle = BorderStyle.None, Colores = coloresFavoritos };

            form.Controls.Add(coloresPersonales);
            coloresPersonales.CargarColores();
            return coloresPersonales;
        }

        /// <summary>
        /// The selected palette colour goes either to the tab or to the whole folder, depending on
        /// esColorSolapa.
        /// </summary>
        public static void SeleccionaColorPaleta(ColoresPaleta paleta, bool esColorSolapa)
        {
            // Dropping the picture state switches the preview back to colour mode; RotarImagen
            // relies on ArchivoImagen being null here.
            ImagenFondo = null;
            ArchivoImagen = null;
            if (esColorSolapa)
            {
                ColoresMuestra.PanelColorTab.BackColor = paleta.Color;
                ColoresMuestra.PanelColorTab.Refresh();
                // Only the tab changes; the folder keeps the colour already in PanelColor.
                CambiaColorIcono(ColoresMuestra.PanelColor.BackColor, ColoresMuestra.PanelColorTab.BackColor);
            }
            else
            {
                // For the folder, the RGB boxes show the new colour, and the icon is painted with
                // that one colour for both folder and tab.
                ColoresMuestra.PanelColor.BackColor = paleta.Color;
                ColoresMuestra.ColorR.Text = paleta.Color.R.ToString();
                ColoresMuestra.ColorG.Text = paleta.Color.G.ToString();
                ColoresMuestra.ColorB.Text = paleta.Color.B.ToString();
                CambiaColorIcono(paleta.Color, paleta.Color);
            }

            // Config receives whatever both panels now hold, so the saved colours match the
            // swatches rather than the icon when they differ.
            Config.ColorPrincipal = ColoresMuestra.PanelColor.BackColor;
            Config.ColorSecundario = ColoresMuestra.PanelColorTab.BackColor;
            ColoresMuestra.CargarColorRgbValor();
        }

        /// <summary>
        /// Paints the current style's masks with the two colours and shows the result; it also
        /// marks the icon as neither personal nor picture-based.
        /// </summary>
        public static void CambiaColorIcono(Color colorCarpeta, Color colorTab)
        {
            Config.IconoPersonal = Config.EnumSiNo.No;
            Config.ArchivoImagen = false;

            // Resource names come from the prefixes, IconoPredefinido.Estilo and a suffix. Style 2
            // reads Mascara2_1, Mascara2_2, Fondo2_1, Fondo2_2 and Final2_1.
            var icono = Imagenes.PintarIcono(colorCarpeta, colorTab,
                ModoRotado,
                (Bitmap)Resources.ResourceManager.GetObject(Mascara + IconoPredefinido.Estilo + Primaria),
                (Bitmap)Resources.ResourceManager.GetObject(Mascara + IconoPredefinido.Estilo + Secundaria),
                (Bitmap)Resources.ResourceManager.GetObject(Fondo + IconoPredefinido.Estilo + Primaria),
                (Bitmap)Resources.ResourceManager.GetObject(Fondo + IconoPredefinido.Estilo + Secundaria),
                (Bitmap)Resources.ResourceManager.GetObject(Final + IconoPredefinido.Estilo + Primaria));
            IconoMuestra.Imagen.Image = icono;
            IconoMuestra.Imagen.Refresh();
            // Keeps ImagenIcono pointing at the same bitmap the PictureBox shows before
            // BackupImagen saves it.
            IconoMuestra.ImagenIcono = IconoMuestra.Imagen.Image;
            IconoMuestra.BackupImagen();
        }

        /// <summary>
        /// Same flow as the palette selection, but reads ColoresRueda.Color and fills the RGB boxes
        /// for the tab as well as for the folder.
        /// </summary>
        public static void SeleccionaColorRueda(bool esColorSolapa)
        {
            ImagenFondo = null;
            ArchivoImagen = null;
            ColoresMuestra.ColorR.Text = ColoresRueda.Color.R.ToString();
            ColoresMuestra.ColorG.Text = ColoresRueda.Color.G.ToString();
            ColoresMuestra.ColorB.Text = ColoresRueda.Color.B.ToString();

            if (esColorSolapa)
            {
                ColoresMuestra.PanelColorTab.BackColor = ColoresRueda.Color;
                ColoresMuestra.PanelColorTab.Refresh();
                CambiaColorIcono(ColoresMuestra.PanelColor.BackColor, ColoresMuestra.PanelColorTab.BackColor);
            }
            else
            {
                ColoresMuestra.PanelColor.BackColor = ColoresRueda.Color;
                // Refreshes the swatch at once so it repaints before the slower icon rendering
                // below.
                ColoresMuestra.PanelColor.Refresh();
                CambiaColorIcono(ColoresRueda.Color, ColoresRueda.Color);
            }

            // The boxes were written before the branch; they are repainted only now, after the
            // icon has been redrawn.
            ColoresMuestra.ColorR.Refresh();
            ColoresMuestra.ColorG.Refresh();
            ColoresMuestra.ColorB.Refresh();
            Config.ColorPrincipal = ColoresMuestra.PanelColor.BackColor;
            Config.ColorSecundario = ColoresMuestra.PanelColorTab.BackColor;
        }

        /// <summary>
        /// Same flow for a personal swatch; the RGB boxes always show the swatch colour, even when
        /// only the tab changed.
        /// </summary>
        public static void SeleccionaColorPersonal(bool esColorSolapa, ColoresPersonales coloresPersonales)
        {
            ImagenFondo = null;
            ArchivoImagen = null;
            if (esColorSolapa)
            {
                ColoresMuestra.PanelColorTab.BackColor = coloresPersonales.Color;
                ColoresMuestra.PanelColorTab.Refresh();
                CambiaColorIcono(ColoresMuestra.PanelColor.BackColor, ColoresMuestra.PanelColorTab.BackColor);
            }
            else
            {
                ColoresMuestra.PanelColor.BackColor = coloresPersonales.Color;
                CambiaColorIcono(coloresPersonales.Color, coloresPersonales.Color);
            }

            ColoresMuestra.ColorR.Text = coloresPersonales.Color.R.ToString();
            ColoresMuestra.ColorG.Text = coloresPersonales.Color.G.ToString();
            ColoresMuestra.ColorB.Text = coloresPersonales.Color.B.ToString();
            Config.ColorPrincipal = ColoresMuestra.PanelColor.BackColor;
            Config.ColorSecundario = ColoresMuestra.PanelColorTab.BackColor;
        }

        /// <summary>
        /// Applies the colour typed in the RGB fields; only the tab swatch is set here, while the
        /// folder branch reads PanelColor as it stands.
        /// </summary>
        public static void SeleccionaColorRgb(bool esColorSolapa, ColoresPersonales coloresPersonales)
        {
            ImagenFondo = null;
            ArchivoImagen = null;
            if (esColorSolapa)
            {
                ColoresMuestra.PanelColorTab.BackColor = ColoresMuestra.GetColorActual();
            }

            // The personal-colours control also takes the typed colour, whether it went to the
            // folder or to the tab.
            coloresPersonales.Color = ColoresMuestra.GetColorActual();
            // Without the tab flag the icon is single-coloured, using the folder colour for both
            // parts.
            CambiaColorIcono(ColoresMuestra.PanelColor.BackColor, esColorSolapa ? ColoresMuestra.PanelColorTab.BackColor : ColoresMuestra.PanelColor.BackColor);
            Config.ColorPrincipal = ColoresMuestra.PanelColor.BackColor;
            Config.ColorSecundario = ColoresMuestra.PanelColorTab.BackColor;
        }

        /// <summary>
        /// Moves to the next rotation mode and redraws the preview with the picture or with
        /// colours, whichever is active.
        /// </summary>
        public static void RotarImagen(bool esColorSolapa)
        {
            // The new mode is saved even when the early return below skips the redraw.
            Config.ModoRotado = IconoPredefinido.ObtenerModoRotadoSiguiente(ModoRotado);
            ModoRotado = Config.ModoRotado;

            // A personal icon is not redrawn here, so rotating leaves its preview unchanged.
            if (Config.IconoPersonal == Config.EnumSiNo.Si)
            {
                return;
            }

            // ArchivoImagen is null whenever a colour was chosen last, because every colour path
            // clears it.
            if (ArchivoImagen == null)
            {
                CambiaColorIcono(ColoresMuestra.PanelColor.BackColor,
                    esColorSolapa ? ColoresMuestra.PanelColorTab.BackColor : ColoresMuestra.PanelColor.BackColor);
            }
            else
            {
                CambiaImagenIcono(ImagenFondo);
            }
        }

        /// <summary>
        /// A dropped folder becomes the destination and may supply its folder.jpg as the picture; a
        /// dropped file is used as the picture if its name ends in "jpg".
        /// </summary>
        internal static void ArrastrarObjeto(string archivo)
        {
            if (Archivos.EsCarpeta(archivo))
            {
                #region carpetas

                try
                {
                    CarpetaDestino = archivo;
                    // Appending a backslash and taking the directory name strips the path back to
                    // the folder itself. "C:\Music\Rock" becomes "C:\Music\Rock\", then
                    // "C:\Music\Rock", and GetFileName gives "Rock".
                    NombreCarpetaDestino = Path.GetFileName(Path.GetDirectoryName(CarpetaDestino + "\\"));
                    Config.CarpetaDestino = CarpetaDestino;
                    Config.NombreCarpetaDestino = NombreCarpetaDestino;
                    ReproducirSonido();
                }
                catch (Exception ex)
                {
                    Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
                }

                // A folder without folder.jpg is only set as the destination, leaving the current
                // icon as it is.
                if (!Archivos.ExisteArchivo(archivo + "\\folder.jpg"))
                {
                    return;
                }

                try
                {
                    // The tick count makes the stored name differ on each drop of a folder.jpg.
                    Config.NombreArchivoImagen = "folder.jpg" + Environment.TickCount;
                    // Reading the bytes into a MemoryStream first means the Image does not hold
                    // the file open. ValidarImagen gets 256 by 256 as its size arguments, and a
                    // null result stops the load without an error message.
                    var imagen = Imagenes.ValidarImagen(Image.FromStream(new MemoryStream(File.ReadAllBytes(archivo + "\\folder.jpg"))), 256, 256);
                    if (imagen == null)
                    {
                        return;
                    }
                    // Set together only once the picture loaded, so RotarImagen never finds a
                    // name without its picture.
                    ImagenFondo = imagen;
                    ArchivoImagen = archivo + "\\folder.jpg";
                    CambiaImagenIcono(ImagenFondo);
                    ReproducirSonido();
                }
                catch (Exception ex)
                {
                    Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
                    var mensaje = new Mensaje(Cadenas.Programa_ErrorCarpetaMusica, Config.ColorTitulo, MessageBoxButtons.OK);
                    mensaje.ShowDialog();
                }

                #endregion
            }
            else
            {
                #region archivos

                // The same trailing-backslash step, used on a file path, gives the file's own
                // name. "C:\Pics\sea.JPG" gives "sea.JPG", which passes the case-insensitive
                // check, while "sea.png" returns here.
                var nombreImagen = Path.GetFileName(Path.GetDirectoryName(archivo + "\\"));
                if (nombreImagen != null && !nombreImagen.EndsWith("JPG", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                try
                {
                    // Loaded the same way as folder.jpg; a failed decode or read lands in the
                    // catch, which logs it and shows the picture error message.
                    var imagen = Imagenes.ValidarImagen(Image.FromStream(new MemoryStream(File.ReadAllBytes(archivo))), 256, 256);
                    if (imagen == null)
                    {
                        return;
                    }
                    ImagenFondo = imagen;
                    ArchivoImagen = nombreImagen;
                    Config.ArchivoImagen = true;
                    // The picture is named after the value that Config.ObtenerMd5 returns for the
                    // path, not after the file itself.
                    Config.NombreArchivoImagen = Config.ObtenerMd5(archivo);
                    CambiaImagenIcono(ImagenFondo);
                    ReproducirSonido();
                }
                catch (Exception ex)
                {
                    Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
                    var mensaje = new Mensaje(Cadenas.Programa_ErrorArchivoImagen, Config.ColorTitulo, MessageBoxButtons.OK);
                    mensaje.ShowDialog();
                }

                #endregion
            }
        }

        /// <summary>
        /// Fills the current style's two masks with the dropped picture and assembles the folder at
        /// the current rotation.
        /// </summary>
        private static void CambiaImagenIcono(ICloneable imagenIcono)
        {
            Config.IconoPersonal = Config.EnumSiNo.No;
            Config.ArchivoImagen = true;

            // Rotation below works on this copy, so ImagenFondo stays unrotated for the next call.
            var imagenIconoMemoria = (Bitmap)imagenIcono.Clone();
            // Style 4 combines the picture with a copy of itself, resized to
            // DimensionesImagenArrastrada and placed at UbicacionImagenArrastrada.
            if (Config.IdIconoPredefinido == 4)
            {
                imagenIconoMemoria = Imagenes.Combinar((Image)imagenIcono,
                    Imagenes.ValidarImagen((Image)imagenIcono, Config.DimensionesImagenArrastrada.Width, Config.DimensionesImagenArrastrada.Height),
                    Config.UbicacionImagenArrastrada);
            }

            // The "_2" mask becomes the back layer and the "_1" mask the front layer, each filled
            // with the same picture.
            Image imagenIconoBg = (Bitmap)Resources.ResourceManager.GetObject(Mascara + IconoPredefinido.Estilo + Secundaria);
            Image imagenIconoFg = (Bitmap)Resources.ResourceManager.GetObject(Mascara + IconoPredefinido.Estilo + Primaria);
            // Any mode outside the four cases, such as a mirrored one, leaves the picture
            // unrotated.
            var flip = RotateFlipType.RotateNoneFlipNone;
            // The picture is turned against the folder: a 90-degree mode rotates it by 270
            // degrees, and a 270-degree mode by 90. This reads Config.ModoRotado while
            // ArmarCarpeta gets ModoRotado, and RotarImagen keeps the two equal.
            switch (Config.ModoRotado)
            {
                case RotateFlipType.RotateNoneFlipNone:
                    flip = RotateFlipType.RotateNoneFlipNone;
                    break;
                case RotateFlipType.Rotate90FlipNone:
                    flip = RotateFlipType.Rotate270FlipNone;
                    break;
                case RotateFlipType.Rotate180FlipNone:
                    flip = RotateFlipType.Rotate180FlipNone;
                    break;
                case RotateFlipType.Rotate270FlipNone:
                    flip = RotateFlipType.Rotate90FlipNone;
                    break;
            }

            imagenIconoMemoria.RotateFlip(flip);
            imagenIconoBg = Imagenes.PintarConImagen((Bitmap)imagenIconoBg, imagenIconoMemoria);
            imagenIconoFg = Imagenes.PintarConImagen((Bitmap)imagenIconoFg, imagenIconoMemoria);
            // The folder itself is assembled with ModoRotado, while the picture inside it got the
            // opposite turn.
            var icono = Imagenes.ArmarCarpeta(imagenIconoBg,
                imagenIconoFg,
                ModoRotado,
                (Bitmap)Resources.ResourceManager.GetObject(Fondo + IconoPredefinido.Estilo + Primaria),
                (Bitmap)Resources.ResourceManager.GetObject(Fondo + IconoPredefinido.Estilo + Secundaria),
                (Bitmap)Resources.ResourceManager.GetObject(Final + IconoPredefinido.Estilo + Primaria));
            IconoMuestra.Imagen.Image = icono;
            IconoMuestra.ImagenIcono = IconoMuestra.Imagen.Image;
            IconoMuestra.Imagen.Refresh();
        }

        /// <summary>
        /// One colour picker serves two targets: the whole form's background, or the panel behind
        /// the preview icon. Each is saved to Config.
        /// </summary>
        public static void CambiarColorGui(Form form, bool esFondo, Color color)
        {
            if (esFondo)
            {
                form.BackColor = color;
                Config.ColorFondo = color;
            }
            else
            {
                IconoMuestra.PanelFondo.BackColor = color;
                Config.ColorFondoMuestra = color;
            }
        }

        internal static void UsarConfiguracion(Form form)
        {
            // Loads the configuration first, because the panel and the folder paths below read
            // from it.
            Config.CargarConfiguracion();
            Config.PanelConfiguracionVer(form);
            // CarpetaAplicacion is joined with no separator added, so it must end with one;
            // VerificaIntegridad builds its Icons and Emblems paths the same way.
            Archivos.CrearCarpeta(Config.CarpetaAplicacion + "Art");
            Archivos.CrearCarpeta(Config.CarpetaAplicacion + "Icons");
            Archivos.CrearCarpeta(Config.CarpetaAplicacion + "Emblems");
        }

        internal static void RestablecerLog()
        {
            var tamanoLog = Archivos.Tamano(Log.ArchivoLog);
            // 1048576 bytes is 1 MiB; a larger log is deleted and not trimmed.
            if (tamanoLog > 1048576)
            {
                Archivos.EliminarLog();
            }
        }

        /// <summary>
        /// Draws the destination folder's name in capitals as outlined text filled with a ring
        /// pattern.
        /// </summary>
        internal static void DibujarCarpetaDestino(PaintEventArgs e)
        {
            var carpetaDestino = NombreCarpetaDestino;
            if (CarpetaDestino != null)
            {
                // Names over 25 characters keep their first 25 and get "(...)": a 30-character
                // name is shown as 25 characters plus "(...)".
                carpetaDestino = carpetaDestino.Length > 25
                    ? carpetaDestino.Substring(0, 25) + "(...)"
                    : carpetaDestino;
            }
            else
            {
                // With no destination, an empty string is drawn, so the outline and rings are
                // clipped to nothing.
                carpetaDestino = "";
            }

            carpetaDestino = carpetaDestino.ToUpper();
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            var path = new GraphicsPath();
            using var familia = new FontFamily(Config.Fuente);
            // Font style 1 is Bold, and 32 is the em size; the text starts at (92, 60).
            path.AddString(
                carpetaDestino, familia, 1, 32,
                new Point(92, 60), new StringFormat());
            e.Graphics.DrawPath(Pens.DarkSlateGray, path);
            var region = new Region(path);
            // Clipping to the glyph outline keeps the circles drawn below inside the letters.
            e.Graphics.Clip = region;
            using var degradado = new LinearGradientBrush(new Point(1, 1), new Point(55, 55),
                    Color.FromArgb(125, 121, 123), Color.FromArgb(47, 79, 79));
            using var pen = new Pen(degradado);
            // Draws 238 concentric circles, with i running from 3 to 1188 in steps of 5. Integer
            // halving gives radii from 1 to 594 pixels, so rings about 2 or 3 pixels apart cover
            // the text.
            for (var i = 3; i < 1190; i += 5)
            {
                // The centre uses IconoMuestra.Ancho for both x and y, with no height value
                // involved.
                var x = IconoMuestra.Ancho / 2;
                var y = IconoMuestra.Ancho / 2;
                var anchoAlto = i / 2;
                e.Graphics.DrawEllipse(pen, x - anchoAlto, y - anchoAlto, (anchoAlto + anchoAlto), (anchoAlto + anchoAlto));
            }

            // Resets the smoothing mode changed above.
            e.Graphics.SmoothingMode = SmoothingMode.None;
            region.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// async void: the caller cannot await it, and the link becomes visible only when the check
        /// returns true.
        /// </summary>
        internal static async void BuscarActualizaciones(LinkLabel linkLabel)
        {
            linkLabel.Text = Cadenas.Programa_ActualizarAplicacionMensaje;
            linkLabel.Visible = await Config.BuscarActualizaciones();
        }

        /// <summary>
        /// Rebuilds ListaNotificaciones from the downloaded push file, deletes the file and shows
        /// the notifications that apply.
        /// </summary>
        internal static async void BuscarPush()
        {
            try
            {
                if (await Config.BuscarNotificaciones())
                {
                    ListaNotificaciones.Clear();
                    // Each line is one notification with 13 fields separated by '*': id, start
                    // day, end day, then the messages in English, Spanish, French, Italian,
                    // Portuguese, Russian, German, Korean, Dutch and Chinese.
                    var lineas = File.ReadAllLines(Config.CarpetaAplicacion + Config.ArchivoPush);
                    foreach (var linea in lineas)
                    {
                        var lineaSplit = linea.Split('*');
                        // A line with fewer than 13 fields or a non-numeric id or day throws. The
                        // outer catch then logs it, so the file is not deleted and nothing is
                        // shown.
                        var n = new Notificacion
                        {
                            Id = int.Parse(lineaSplit[0]),
                            Desde = long.Parse(lineaSplit[1]),
                            Hasta = long.Parse(lineaSplit[2]),
                            MensajeEn = lineaSplit[3],
                            MensajeEs = lineaSplit[4],
                            MensajeFr = lineaSplit[5],
                            MensajeIt = lineaSplit[6],
                            MensajePt = lineaSplit[7],
                            MensajeRu = lineaSplit[8],
                            MensajeDe = lineaSplit[9],
                            MensajeKo = lineaSplit[10],
                            MensajeNl = lineaSplit[11],
                            MensajeZh = lineaSplit[12]
                        };
                        ListaNotificaciones.Add(n);
                    }

                    //Eliminar cache
                    Archivos.EliminarArchivo(Config.CarpetaAplicacion + Config.ArchivoPush);

                    //Mostrar
                    if (ListaNotificaciones.Count > 0)
                    {
                        // Only called when at least one line was parsed; an empty file just gets
                        // deleted.
                        ProcesarNotificaciones(ListaNotificaciones);
                    }
                }
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        /// <summary>
        /// Link-click handler; clicking the update link opens the version page.
        /// </summary>
        internal static void ActualizacionAutomatica(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ActualizacionManual();
        }

        private static void ActualizacionManual()
        {
            try
            {
                // The address is UrlCheckVersion with the current version appended, opened through
                // the shell; a failure to launch is only logged.
                System.Diagnostics.Process.Start(Config.UrlCheckVersion + Config.Version);
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        internal static void UsarIconoMuestra()
        {
            Archivos.AplicaIcono();
        }

        internal static void RestaurarIcono()
        {
            Archivos.RestaurarCarpeta();
        }

        internal static bool CarpetaDestinoPermisos()
        {
            return Archivos.PermisosCarpeta(Config.CarpetaDestino);
        }

        internal static void UsarIconos(Form form)
        {
            Iconos.PanelIconosCargar(form);
        }

        internal static void UsarEmblemas(Form form)
        {
            Emblemas.PanelEmblemasVer(form);
        }

        public static bool CarpetaDestinoValida()
        {
            if (Config.CarpetaDestinoValida())
            {
                return true;
            }

            Config.CarpetaDestino = "";
            Config.NombreCarpetaDestino = "";
            return false;
        }

        public static void DesinstalarMenu(int modo)
        {
            Registro.DesinstalarPortable();

            if (modo != 1)
            {
                return;
            }

            var m = new Mensaje(Cadenas.Programa_DesinstalarPortable.Replace("\\n", "\n"), Config.ColorTitulo,
                MessageBoxButtons.OK);
            m.ShowDialog();
        }

        public static void AbrirMultiCarpeta(Multicarpeta multicarpeta, Form form)
        {
            multicarpeta.Toggle(form);
        }

        public static void NavegarHacia(string url)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        /// <summary>
        /// Gives a press effect by growing the picture box 2 pixels in each direction for 200 ms.
        /// </summary>
        public static void PresionaBoton(object sender, EventArgs e)
        {
            const int aumento = 2;
            var boton = (PictureBox)sender;
            var tamano = boton.Size;
            // Refresh paints the larger size now, because Sleep blocks the UI thread and no other
            // repaint would happen before the size is restored.
            boton.Size = new Size(tamano.Width + aumento, tamano.Height + aumento);
            boton.Refresh();
            Thread.Sleep(200);
            boton.Size = tamano;
        }

        internal static void CambiaEstadoBoton(PictureBox pb)
        {
            // A disabled box shows the pngDisabled overlay; an enabled one shows no image.
            pb.Image = pb.Enabled ? null : Resources.pngDisabled;
            pb.Refresh();
        }

        internal static void ReproducirSonido()
        {
            try
            {
                var player = new SoundPlayer(Resources.drag);
                player.Play();
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        public static int EstiloAnterior(int actual)
        {
            // Styles wrap within 1..Config.Templates: with 5 templates, the style before 1 is 5.
            return actual == 1 ? Config.Templates : actual - 1;
        }

        public static int EstiloSiguiente(int actual)
        {
            // With 5 templates, the style after 5 is 1.
            return actual == Config.Templates ? 1 : actual + 1;
        }

        private static void ProcesarNotificaciones(IEnumerable<Notificacion> lista)
        {
            // Today as a yyyyMMdd number, so day ranges compare as plain longs.
            var fecha = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
            try
            {
                foreach (var n in lista)
                {
                    // Shown only if its id is newer than the last one shown and today falls within
                    // Desde..Hasta, both days included.
                    if (n.Id > Config.IdNotificacion && fecha >= n.Desde && !(fecha > n.Hasta))
                    {
                        // The id is stored before the message is shown, so each notification
                        // appears once. A later line with a lower id than one already shown in
                        // this run is skipped.
                        Config.IdNotificacion = n.Id;
                        var mensaje = ObtenerMensajeIdioma(n);

                        // A null message stops the loop, so later notifications in the list are
                        // not shown.
                        if (mensaje == null)
                        {
                            return;
                        }

                        var m = new Mensaje(mensaje, Config.ColorTitulo, MessageBoxButtons.OK);
                        m.ShowDialog();
                    }
                }
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        /// <summary>
        /// Picks the message in the current UI language; unknown languages and null messages fall
        /// back to English.
        /// </summary>
        private static string ObtenerMensajeIdioma(Notificacion notificacion)
        {
            string mensaje = null;
            try
            {
                switch (Config.IdiomaActual)
                {
                    case "es":
                        mensaje = notificacion.MensajeEs;
                        break;
                    case "fr":
                        mensaje = notificacion.MensajeFr;
                        break;
                    case "de":
                        mensaje = notificacion.MensajeDe;
                        break;
                    case "it":
                        mensaje = notificacion.MensajeIt;
                        break;
                    case "pt":
                        mensaje = notificacion.MensajePt;
                        break;
                    case "ru":
                        mensaje = notificacion.MensajeRu;
                        break;
                    case "ko":
                        mensaje = notificacion.MensajeKo;
                        break;
                    case "zh":
                        mensaje = notificacion.MensajeZh;
                        break;
                    case "nl":
                        mensaje = notificacion.MensajeNl;
                        break;
                    default:
                        mensaje = notificacion.MensajeEn;
                        break;
                }

                // Returns null only when the English text is null too, or when an exception was
                // logged.
                mensaje = mensaje ?? notificacion.MensajeEn;
            }

            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }

            return mensaje;
        }

        /// <summary>
        /// Returns the preview to colour mode for the next RotarImagen.
        /// </summary>
        public static void ReseteaImagenes()
        {
            ImagenFondo = null;
            ArchivoImagen = null;
        }

        /// <summary>
        /// Checks that the personal icon and each named emblem file still exist, warns once if any
        /// is missing and returns whether all are present.
        /// </summary>
        public static bool VerificaIntegridad()
        {
            var falta = false;
            if (Config.NombreIconoPersonal != null)
            {
                // The icon check runs first; if that file is missing, the emblem loop below is
                // skipped.
                falta = !Archivos.ExisteArchivo(Config.CarpetaAplicacion + @"Icons\" + Config.NombreIconoPersonal);
            }

            if (!falta)
            {
                // Checks the first 10 emblem slots; null slots are skipped, and the loop stops at
                // the first missing file.
                for (var i = 0; i < 10; i++)
                {
                    if (Config.NombresEmblemas[i] != null)
                    {
                        falta = !Archivos.ExisteArchivo(Config.CarpetaAplicacion + @"Emblems\" + Config.NombresEmblemas[i]);
                    }

                    if (falta)
                    {
                        break;
                    }
                }
            }

            if (falta)
            {
                var mensaje = new Mensaje(Cadenas.Programa_ErrorImagenEliminada, Config.ColorTitulo, MessageBoxButtons.OK);
                mensaje.ShowDialog();
            }

            return !falta;
        }

        public static void AbrirMultiCarpetaSinc(MultiCarpetaSinc multiCarpetaSinc, Form form)
        {
            multiCarpetaSinc.Toggle(form);
        }

        public static MultiCarpetaSinc UsarMultiCarpetaSinc()
        {
            return new MultiCarpetaSinc();
        }

        /// <summary>
        /// For each synced folder that exists and has the needed permissions, compares the icon
        /// named in its .cf file with the stored one. On a change it refreshes the folder, updates
        /// the stored name and lists the folder in one message and log entry.
        /// </summary>
        internal static void ActualizaIconosCarpetasCloud()
        {
            var carpetasActualizadas = "";
            var hayIconosActualizados = false;
            try
            {
                if (Config.ListaCarpetasSinc.Count > 0)
                {
                    foreach (var itemCarpetaSinc in Config.ListaCarpetasSinc)
                    {
                        if (Archivos.ExisteCarpeta(itemCarpetaSinc.Camino)
                            && Archivos.PermisosCarpeta(itemCarpetaSinc.Camino))
                        {
                            var icono = Archivos.ObtieneIconoCloud(itemCarpetaSinc.Camino + @"\.cf");
                            var nombreIcono = Archivos.DevolverNombreArchivo(icono);
                            // A null name, meaning no icon was found, is never treated as a
                            // change.
                            if (nombreIcono != null && nombreIcono != itemCarpetaSinc.Icono)
                            {
                                Archivos.ActualizaIconoCloud(itemCarpetaSinc.Camino);
                                // The folder's own name follows the last backslash or slash:
                                // "D:\Sync\Photos" gives "Photos". With neither, the -1
                                // position yields the whole path.
                                var posicion = itemCarpetaSinc.Camino.LastIndexOfAny(new[] { '\\', '/' });

                                Config.ActualizaListaCarpetasSinc(itemCarpetaSinc, nombreIcono);
                                carpetasActualizadas += itemCarpetaSinc.Camino.Substring(posicion + 1, itemCarpetaSinc.Camino.Length - posicion - 1) + Environment.NewLine;
                                hayIconosActualizados = true;
                            }
                        }
                    }

                    // The message and log entry are written once for the whole batch, not per
                    // folder.
                    if (hayIconosActualizados)
                    {
                        var mensaje = new Mensaje(Cadenas.MultiCarpetaSinc_aviso + Environment.NewLine + Environment.NewLine + carpetasActualizadas, Config.ColorTitulo, MessageBoxButtons.OK);
                        mensaje.ShowDialog();
                        Log.EscribirError(LogCargaSinc, Environment.NewLine + carpetasActualizadas);
                    }
                }
            }
            catch (Exception ex) { Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString()); }
        }

        public static void OnOver(object sender, EventArgs e)
        {
            // Hover shows the onOver image; OnLeave clears it.
            var pb = (PictureBox)sender;
            pb.Image = Resources.onOver;
        }

        public static void OnLeave(object sender, EventArgs e)
        {
            var pb = (PictureBox)sender;
            // A disabled box keeps its image, so the disabled overlay from CambiaEstadoBoton
            // survives the mouse leaving.
            if (pb.Enabled)
            {
                pb.Image = null;
            }
        }

        #endregion
    }
}
