/*
 * Builds and runs a panel of custom icons on the main form, plus a language list, an append-only
 * text log and a borderless message dialog. Iconos.PanelIconosCargar must run once with the form.
 * It fills a flow panel from the .ico files in the application's Icons folder and stores their
 * count in Config.CantidadIconosPersonales, which the drop, delete and empty-panel code keep in
 * step. Files dropped on the panel are loaded, PNGs are converted to ICO, and the result is copied
 * into Icons. Left, right and middle clicks on an icon select it, delete it or open the folder.
 * Mensaje is the modal dialog used for the errors and confirmations shown to the user, and Log
 * records each load and removal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CustomFolder3
{
    /// <summary>
    /// All state is static, so there is one icon panel per process, and its controls are created
    /// once and reused by every call.
    /// </summary>
    internal static class Iconos
    {
        /// <summary>
        /// Container shown and hidden by Toggle; it holds the title label, the two small buttons
        /// and FlowIconos.
        /// </summary>
        private static readonly Panel          PanelIconos             = new Panel();
        /// <summary>
        /// Scrolling flow of Icono tiles that is also the drop target; MostrarPanelVacio switches
        /// its back color between the panel color and a translucent tint.
        /// </summary>
        private static readonly FlowLayoutPanel FlowIconos              = new FlowLayoutPanel();
        /// <summary>
        /// Placeholder text kept as a child of FlowIconos; it is visible only while the icon count
        /// is zero.
        /// </summary>
        private static readonly Label          EtiquetaSinIconos       = new Label();
        /// <summary>
        /// Shows the current icon count when the pointer rests on the title label;
        /// ActualizaTooltipIconoTitulo refreshes it after each load, drop or delete.
        /// </summary>
        private static readonly ToolTip        ToolTipEtiquetaTituloIconos = new ToolTip();
        private static readonly Label          EtiquetaTituloIconos    = new Label()
                                                                             {
                                                                                 Text      = Cadenas.Iconos_Titulo,
                                                                                 ForeColor = Config.ColorTitulo,
                                                                                 Height    = 20,
                                                                                 Location  = new Point(0, 0),
                                                                                 TextAlign = ContentAlignment.MiddleLeft,
                                                                                 Width     = 120
                                                                             };
        /// <summary>
        /// Side of each icon tile in pixels; with a margin of 8 on every side, each tile takes 112
        /// pixels of flow width.
        /// </summary>
        private const int DimensionIcono           = 96;
        /// <summary>
        /// Inner padding of each tile. It is referred to as Iconos.Padding so it is not taken for
        /// the Padding type used in the same expression.
        /// </summary>
        private const int Padding                = 0;
        /// <summary>
        /// Prefix of the control names given at start-up, so the tiles read icono0, icono1 and so
        /// on.
        /// </summary>
        private const string Icono                   = "icono";
        private const string LogCargaIcono           = "Cargando icono ";
        private const string LogEliminaIcono         = "Eliminando icono ";
        /// <summary>
        /// Path being handled by the current drop: first the dropped item, then possibly the icon
        /// inside its .cf folder, then for a PNG the temporary ICO file.
        /// </summary>
        private static string _archivo;

        /// <summary>
        /// Call this once, before Toggle. The static controls gain their event handlers here, so a
        /// second call would add each handler again and add the panel to the form twice. Sizes
        /// follow form.Width at the time of the call: a 600-wide form gives a 500-wide panel and
        /// flow.
        /// </summary>
        public static void PanelIconosCargar(Form form)
        {
            // The panel starts hidden; Toggle makes it visible.
            PanelIconos.Visible     = false;

            PanelIconos.Location     = new Point(100, 295);
            PanelIconos.Height       = 200;
            PanelIconos.BackColor    = Config.ColorFondo;
            PanelIconos.Width        = form.Width - 100;
            FlowIconos.Location       = new Point(0, 20);
            FlowIconos.Name           = "flowIconos";
            FlowIconos.Size           = new Size(form.Width - 100, PanelIconos.Height - 10);
            FlowIconos.BackColor      = Config.ColorFondo;
            FlowIconos.AllowDrop      = true;
            // Every drag is accepted as a copy, so any data can be dropped; ArrastrarObjeto then
            // ignores anything that is not a file list.
            FlowIconos.DragEnter     += (s, e) => e.Effect = DragDropEffects.Copy;
            FlowIconos.DragDrop      += ArrastrarObjeto;

            PictureBox agregar = new PictureBox()
                                      {
                                          Size           = new Size(16, 16),
                                          BackColor      = Color.Transparent,
                                          BackgroundImage= CustomFolder3.Properties.Resources.pngAgregar,
                                          Location       = new Point(200, 2),
                                          BackgroundImageLayout = ImageLayout.Stretch,
                                          TabStop        = false,
                                          SizeMode       = PictureBoxSizeMode.StretchImage,
                                          Cursor         = Cursors.Hand
                                      };

            // Close button, placed 30 pixels from the right edge of the panel.
            PictureBox logoTitulo   = new PictureBox()
                                          {
                                              Size           = new Size(15, 15),
                                              BackColor      = Color.Transparent,
                                              BackgroundImage= CustomFolder3.Properties.Resources.carpetaSinPermisos,
                                              Location       = new Point(PanelIconos.Width - 30, 2),
                                              BackgroundImageLayout = ImageLayout.Zoom,
                                              TabStop        = false,
                                              SizeMode       = PictureBoxSizeMode.StretchImage,
                                              Cursor         = Cursors.Hand
                                          };
            ToolTip toolTipAgregar  = new ToolTip();

            toolTipAgregar.SetToolTip(agregar, Cadenas.ToolTip_CarpetaCreados);
            toolTipAgregar.SetToolTip(logoTitulo, Cadenas.ToolTip_Cerrar);

            // Only icons that loaded are counted, so control names stay contiguous and
            // Config.CantidadIconosPersonales matches the tiles actually shown.
            Int32 iconosPersonalesCantidad = 0;

            // Each .ico in the Icons folder becomes one tile; a file that fails is logged and
            // skipped.
            foreach (String archivo in Archivos.CargarArchivosCarpeta(Config.CarpetaAplicacion + "Icons", "*.ico"))
            {
                Boolean error = false;
                Icono iconoPersonal = new Icono(archivo);
                try
                {
                    iconoPersonal.Size         = new Size(DimensionIcono, DimensionIcono);
                    iconoPersonal.Padding      = new Padding(Iconos.Padding);
                    iconoPersonal.BackColor    = Color.Transparent;
                    iconoPersonal.Name         = Iconos.Icono + iconosPersonalesCantidad.ToString();
                    // The Image is built from an in-memory copy of the bytes, so it is not read
                    // from an open stream on the .ico file.
                    iconoPersonal.Image        = Image.FromStream(new MemoryStream(File.ReadAllBytes(archivo)));
                    iconoPersonal.SizeMode     = PictureBoxSizeMode.StretchImage;
                    iconoPersonal.BorderStyle  = BorderStyle.None;
                    iconoPersonal.Margin       = new Padding(8);
                    iconoPersonal.Cursor       = Cursors.Hand;
                }
                catch (Exception exception)
                {
                    Archivos.EscribirErroresLog(System.Reflection.MethodBase.GetCurrentMethod()?.Name,
                                                 exception + " - " + archivo + " - ");
                    error = true;
                }
                // Only a tile that got its image is counted, wired for clicks and added to the
                // flow.
                if (!error)
                {
                    Log.EscribirError(LogCargaIcono, archivo);
                    iconosPersonalesCantidad++;
                    iconoPersonal.MouseDown += UsarIconoPersonal;
                    FlowIconos.Controls.Add(iconoPersonal);
                    FlowIconos.AutoScroll   = true;
                }
            }

            // *****************************************************
            //
            // Etiqueta sin iconos
            //
            EtiquetaSinIconos.Width     = FlowIconos.Width;
            // Filling the flow's width and nearly the panel's height lets the label take the whole
            // visible area when it is the only child.
            EtiquetaSinIconos.Height    = PanelIconos.Height - 5;
            EtiquetaSinIconos.BackColor = Color.Transparent;
            // Added after the loaded icons; tiles dropped later are added after it.
            FlowIconos.Controls.Add(EtiquetaSinIconos);

            EtiquetaSinIconos.TextAlign = ContentAlignment.MiddleCenter;
            EtiquetaSinIconos.Text      = Cadenas.Iconos_SinIconos;
            EtiquetaSinIconos.Padding   = new Padding(5);
            
            // *****************************************************
            PanelIconos.Controls.Add(EtiquetaTituloIconos);
            PanelIconos.Controls.Add(agregar);
            PanelIconos.Controls.Add(logoTitulo);

            // Handlers run in the order they were added, so Programa.PresionaBoton runs before the
            // folder is opened or the panel is closed.
            agregar.Click   += Programa.PresionaBoton;
            agregar.Click   += AbrirCarpetaIconos;
            logoTitulo.Click+= Programa.PresionaBoton;
            logoTitulo.Click+= CerrarPanel;

            // Shared count that ArrastrarObjeto, UsarIconoPersonal and MostrarPanelVacio read and
            // change afterwards.
            Config.CantidadIconosPersonales = iconosPersonalesCantidad;

            PanelIconos.Controls.Add(FlowIconos);
            form.Controls.Add(PanelIconos);
            // The tooltip shows the loaded count, for example "3" after three icons loaded.
            ActualizaTooltipIconoTitulo();
            PanelIconos.Refresh();
        }

        /// <summary>
        /// Handler for the close button; the panel is open when the button is clicked, so Toggle
        /// hides it.
        /// </summary>
        private static void CerrarPanel(Object sender, EventArgs e)
        {
            Toggle();
        }

        /// <summary>
        /// Opens the Art folder under the application folder, which is not the Icons folder that
        /// the middle click opens.
        /// </summary>
        private static void AbrirCarpetaIconos(Object sender, EventArgs e)
        {
            Archivos.AbrirCarpeta(Config.CarpetaAplicacion+"Art");
        }

        /// <summary>
        /// Flips the panel's visibility and records in Config.PanelAbierto which panel is open. The
        /// flow's color is reset to Config.ColorFondo before MostrarPanelVacio runs, so its
        /// lightness test sees the configured color and not a tint left from an earlier opening.
        /// </summary>
        public static void Toggle()
        {

            FlowIconos.BackColor     = Config.ColorFondo;
            PanelIconos.BackColor    = Color.WhiteSmoke;
            PanelIconos.Visible      = !PanelIconos.Visible;
            // Brought to front on every call so other controls on the form do not cover it.
            PanelIconos.BringToFront();
            FlowIconos.AutoScroll    = true;

            if (PanelIconos.Visible)
            {
                Config.PanelAbierto = Config.EnumPaneles.Iconos;
                MostrarPanelVacio();
                return;
            }

            Config.PanelAbierto = Config.EnumPaneles.Ninguno;
        }

        /// <summary>
        /// Handles a drop on the flow and uses only the first dropped path. It accepts ICO and PNG
        /// files. It also accepts a folder with a .cf subfolder, if that folder's desktop.ini names
        /// an icon that exists inside .cf. The image is loaded, a PNG becomes a temporary ICO, and
        /// the result is copied into Icons under the tile's name, unless a file of that name is
        /// already there.
        /// </summary>
        private static void ArrastrarObjeto(Object sender, DragEventArgs ev)
        {
            Boolean error              = false;
            Boolean carpetaConIcono    = false;
            // Anything other than a file list, such as dropped text, ends the handler.
            if (ev.Data.GetData(DataFormats.FileDrop) is not String[] archivos)
            {
                return;
            }
            _archivo                   = archivos[0];
            // A dropped folder keeps this default, so the icon taken from its .cf folder is read
            // as an ICO.
            String extension         = "ICO";
            if (Archivos.EsCarpeta(_archivo)) // controlar que es una carpeta traída al panel
            {
                if (Archivos.EsCarpeta(_archivo + @"\" + @".cf")) // la carpeta es un carpeta Configurable y se selecciona el icono
                {
                    // hay que sacar el icono del directorio destino (donde se arrastró la carpeta)
                    if (!Archivos.ExisteArchivo(_archivo + @"\" + @"desktop.ini"))
                    {
                        return;
                    }
                    // The value returned for desktop.ini is used as a file name inside .cf; if
                    // that file is missing, the drop ends quietly.
                    String iconoCarpetaConfigurable = Archivos.ConfiguracionIconoClonado(
                                                                                         _archivo + @"\" + @"desktop.ini");
                    if (!Archivos.ExisteArchivo(_archivo + @"\" + @".cf\" + iconoCarpetaConfigurable))
                    {
                        return;
                    }
                    _archivo = _archivo + @"\" + @".cf\" + iconoCarpetaConfigurable;
                    // Marks that the new icon is to be selected at the end, as if it had been
                    // left-clicked.
                    carpetaConIcono = true;
                }
            }
            else
            {
                // Takes the last three characters, upper-cased: "C:\x\Logo.Png" gives "PNG". A
                // four-letter extension such as .jpeg gives "PEG" and is refused below.
                extension                         = _archivo.Substring(_archivo.Length - 3, 3).ToUpper();
            }
            // Both checks must hold to refuse, so only ICO and PNG go on.
            if ((extension != "ICO") && (extension!= "PNG"))
            {
                return;
            }

            // The name is always built with ico, even for a PNG, because the PNG is saved as an
            // ICO before it is copied. "C:\x\logo.png" becomes "C:\x\logo.ico".
            Icono iconoPersonal                 = new Icono(_archivo.Substring(0, _archivo.Length - 3) + "ico");

            try
            {
                iconoPersonal.Size         = new Size(DimensionIcono, DimensionIcono);
                iconoPersonal.Padding      = new Padding(Iconos.Padding);
                iconoPersonal.BackColor    = Color.Transparent;
                // A PNG goes through Imagenes.ValidarImagen with 256 by 256 before use, while an
                // ICO is loaded as it is. Any failure here lands in the catch and shows the error
                // dialog.
                iconoPersonal.Image        = extension == "PNG"
                                                 ? Imagenes.ValidarImagen(
                                                                          Image.FromStream(
                                                                                           new MemoryStream(
                                                                                                            File
                                                                                                               .ReadAllBytes(
                                                                                                                             _archivo))),
                                                                          256, 256)
                                                 : Image.FromStream(new MemoryStream(File.ReadAllBytes(_archivo)));
                iconoPersonal.SizeMode     = PictureBoxSizeMode.StretchImage;
                iconoPersonal.BorderStyle  = BorderStyle.None;
                iconoPersonal.Margin       = new Padding(8);
                iconoPersonal.Cursor       = Cursors.Hand;

                // The sound plays once the image has loaded, before the PNG conversion.
                Programa.ReproducirSonido();

                //Salvar los iconos PNG como ICO
                if (extension == "PNG")
                {
                    // From here _archivo points at the new ICO in a temporary file, so an ICO of
                    // the same name beside the PNG is left alone. The copy below therefore copies
                    // the converted file, and the later delete removes that temporary file, not
                    // the original PNG.
                    _archivo = Path.GetTempFileName();
                    Imagenes.ConvertirAIcono(iconoPersonal.Image, _archivo);
                }
            }
            catch (Exception exception)
            {
                // Logs the method name, the exception and the path, then shows an error dialog,
                // and the handler stops below.
                Archivos.EscribirErroresLog(System.Reflection.MethodBase.GetCurrentMethod()?.Name,
                                             exception + " - " + _archivo + " - ");
                error       = true;

                Mensaje mensajeError = new Mensaje(Cadenas.Iconos_ErrorArchivoIcono, Config.ColorTitulo, MessageBoxButtons.OK);
                mensajeError.ShowDialog();
            }
            if (error)
            {
                return;
            }

            // Solo controlar que no exista el mismo fichero, porque con la cache las imágenes podrian ser diferntes del caché con el mismo nombre
            if (Archivos.ExisteArchivo(Config.CarpetaAplicacion + "Icons\\" + iconoPersonal.Nombre))
            {
                // The tile was never added, so it is disposed here and nothing is copied.
                Mensaje existenteIcono = new Mensaje(Cadenas.Iconos_IconoExistente, Config.ColorTitulo, MessageBoxButtons.OK);
                existenteIcono.ShowDialog();
                iconoPersonal.Dispose();
                return;
            }
            // The handler is wired only after the duplicate check, so a refused tile never gets
            // one.
            iconoPersonal.MouseDown += UsarIconoPersonal;

            // Going from zero to one icon hides the placeholder; at higher counts it is already
            // hidden.
            if (Config.CantidadIconosPersonales == 0)
            {
                EtiquetaSinIconos.Visible = false;
            }

            Config.CantidadIconosPersonales++;
            Log.EscribirError(LogCargaIcono, Config.CarpetaAplicacion + @"Icons\" + iconoPersonal.Nombre);
            // Removes the translucent empty-panel tint, if one was set.
            FlowIconos.BackColor    = PanelIconos.BackColor;
            
            FlowIconos.Controls.Add(iconoPersonal);

            // The copy has to come before the selection below, because UsarIconoPersonal refuses a
            // tile whose file is not in Icons. For a PNG the temporary ICO is deleted afterwards,
            // leaving only the copy in Icons.
            Archivos.CopiarArchivo(_archivo, Config.CarpetaAplicacion + @"Icons\" + iconoPersonal.Nombre);
            if (extension == "PNG")
            {
                Archivos.EliminarArchivo(_archivo);
            }
            ActualizaTooltipIconoTitulo();
            
            if (carpetaConIcono)
            {
                // A synthetic left click, with one click at position zero, runs the same selection
                // path as a real click.
                UsarIconoPersonal(iconoPersonal, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
        }

        /// <summary>
        /// With no icons, shows the placeholder over a tint; otherwise it restores the panel color
        /// and hides the placeholder. The tint is translucent gray when every channel is at least
        /// 245, and translucent white otherwise. WhiteSmoke (245,245,245) gets gray, and a dark
        /// background gets white.
        /// </summary>
        private static void MostrarPanelVacio()
        {
            FlowIconos.AutoScroll = true;
            if (Config.CantidadIconosPersonales == 0)
            {
                // Scrolling is turned off while only the placeholder is shown.
                FlowIconos.AutoScroll = false;
                if (FlowIconos.BackColor.R >= 245 && FlowIconos.BackColor.G >= 245 && FlowIconos.BackColor.B >= 245)
                {
                    FlowIconos.BackColor = Color.FromArgb(65, 190, 190, 190);
                }
                else
                {
                    FlowIconos.BackColor = Color.FromArgb(65, 255, 255, 255);
                }

                EtiquetaSinIconos.Show();
                return;
            }

            FlowIconos.BackColor = PanelIconos.BackColor;
            EtiquetaSinIconos.Hide();
        }

        /// <summary>
        /// Mouse handler shared by every tile; the sender is always an Icono, because only Icono
        /// tiles and the synthetic click use it. Left selects, right asks to delete and middle
        /// opens the Icons folder; other buttons do nothing.
        /// </summary>
        private static void UsarIconoPersonal(Object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // The check uses the tile's name in Icons and not the loaded image, so a tile
                    // whose file was removed outside the program shows an error.
                    if (!Archivos.ExisteArchivo(Config.CarpetaAplicacion + @"Icons\" + ((Icono) sender).Nombre))
                    {
                        Mensaje muestraIcono = new Mensaje(Cadenas.Programa_ErrorArchivoImagen, Config.ColorTitulo, MessageBoxButtons.OK);
                        muestraIcono.ShowDialog();
                        return;
                    }

                    // The image goes to both the preview and IconoMuestra.ImagenIcono before
                    // BackupImagen runs; Config then records that a personal icon is chosen and
                    // its file name.
                    IconoMuestra.Imagen.Image        = ((Icono) sender).Image;
                    IconoMuestra.ImagenIcono         = ((Icono) sender).Image;
                    IconoMuestra.BackupImagen();
                    Config.IconoPersonal     = Config.EnumSiNo.Si;
                    Config.NombreIconoPersonal = ((Icono) sender).Nombre;
                    return;
                case MouseButtons.Right:
                    if (!Archivos.ExisteArchivo(Config.CarpetaAplicacion + @"Icons\" + ((Icono) sender).Nombre))
                    {
                        Mensaje muestraIcono = new Mensaje(Cadenas.Programa_ErrorArchivoImagen, Config.ColorTitulo, MessageBoxButtons.OK);
                        muestraIcono.ShowDialog();
                        return;
                    }

                    Mensaje mensajeBorrar = new Mensaje(Cadenas.Iconos_EliminarIcono, Config.ColorTitulo, MessageBoxButtons.YesNo);
                    mensajeBorrar.ShowDialog();
                    // Any result other than Yes, including a click on the dialog background, keeps
                    // the icon.
                    if (mensajeBorrar.DialogResult == DialogResult.Yes)
                    {
                        Icono icono = (Icono) sender;
                        // The tile is hidden and disposed first; its Nombre is still read
                        // afterwards for the delete and the log.
                        icono.Visible = false;
                        icono.Dispose();
                        Archivos.EliminarArchivo(Config.CarpetaAplicacion+ @"Icons\"+ icono.Nombre);
                        
                        // When the count reaches zero, MostrarPanelVacio brings back the
                        // placeholder and the tint.
                        Config.CantidadIconosPersonales--;
                        Log.EscribirError(LogEliminaIcono, Config.CarpetaAplicacion + @"Icons\" + icono.Nombre);
                        MostrarPanelVacio();
                        ActualizaTooltipIconoTitulo();
                    }

                    break;

                case MouseButtons.Middle:
                    // The folder is checked first, so a missing folder gives a message and no open
                    // attempt.
                    if (!Archivos.ExisteCarpeta(Config.CarpetaAplicacion + "Icons"))
                    {
                        Mensaje muestraObjeto = new Mensaje(Cadenas.Programa_ErrorCarpetaDestino, Config.ColorTitulo, MessageBoxButtons.OK);
                        muestraObjeto.ShowDialog();
                        return;
                    }

                    Archivos.AbrirCarpeta(Config.CarpetaAplicacion+ @"Icons");
                    break;
            }
        }
        
        /// <summary>
        /// The tooltip text is the count as a plain number.
        /// </summary>
        private static void ActualizaTooltipIconoTitulo()
        {
            ToolTipEtiquetaTituloIconos.SetToolTip(EtiquetaTituloIconos, Config.CantidadIconosPersonales.ToString());
        }
    }

    /// <summary>
    /// Language codes paired with each language's name written in that language.
    /// </summary>
    static class Idiomas
    {
        public static readonly List<Clave> ListaIdiomas = new List<Clave>()
                 {
                     new Clave() {Key = "es", Valor               = "Español"},
                     new Clave() {Key = "en", Valor               = "English"},
                     new Clave() {Key = "fr", Valor               = "Français"},
                     new Clave() {Key = "de", Valor               = "Deutsch"},
                     new Clave() {Key = "it", Valor               = "Italiano"},
                     new Clave() {Key = "pt", Valor               = "Português"},
                     new Clave() {Key = "ru", Valor               = "Pусский"},
                     new Clave() {Key = "ko", Valor               = "한국어"},
                     new Clave() {Key = "zh", Valor               = "中文"},
                     new Clave() {Key = "nl", Valor               = "Nederlands"},
                 };

        /// <summary>
        /// A separate instance holding the same values as the "en" entry of ListaIdiomas.
        /// </summary>
        public static readonly Clave IdiomaPorDefecto = new Clave() {Key = "en", Valor = "English" };
    }

    internal static class Log
    {
        /// <summary>
        /// The log path is the folder of the running assembly, taken from its CodeBase URI as a
        /// local path and joined with the log file name from Cadenas. It is computed once, when Log
        /// is first used.
        /// </summary>
        internal static readonly String ArchivoLog =
            Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) +
            @"\" + Cadenas.Log_NombreArchivo;


        /// <summary>
        /// Each entry is followed by a blank line, which separates the entries in the file.
        /// </summary>
        private static void EscribirLog(String mensaje, TextWriter w)
        {
            w.WriteLine(mensaje);
            w.WriteLine();
        }

        /// <summary>
        /// Opens the file for appending, writes one entry and closes it, so every call goes to
        /// disk. The entry is the local time, " =&gt; ", then cadena, then " - " and error only
        /// when error is not null. ("Cargando icono ", "C:\a.ico") gives "&lt;time&gt; =&gt;
        /// Cargando icono  - C:\a.ico".
        /// </summary>
        public static void EscribirError(String cadena, String error)
        {
            using (StreamWriter w = File.AppendText(ArchivoLog))
            {
                EscribirLog(DateTime.Now + " => " + cadena + (error != null ? " - " : null) + error, w);
            }
        }
    }

    /// <summary>
    /// Borderless modal dialog with a banner, a message and OK or Yes/No buttons; the caller reads
    /// DialogResult after ShowDialog returns.
    /// </summary>
    public sealed class Mensaje : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMensajeTexto;
        private System.Windows.Forms.Panel panelResaltado;
        private System.Windows.Forms.Panel panelLineaInferior;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Panel panelLineaSuperior;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelBotones;


        /// <summary>
        /// Builds the designer controls, then colors them and adds the buttons for tipo. Only OK
        /// and YesNo add buttons; any other value leaves the button strip empty, and a click still
        /// closes the dialog.
        /// </summary>
        public Mensaje(String cadena, Color colorMensaje, MessageBoxButtons tipo = MessageBoxButtons.OK)
        {
            InitializeComponent();

            DoubleBuffered  = true;
            // Double buffering, with all painting done in WM_PAINT, reduces flicker while the
            // dialog draws.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            lblMensajeTexto.ForeColor   = colorMensaje;
            lblMensajeTexto.Text      = cadena;
            // Escape closes the dialog from the form, the label or the OK button.
            KeyPress              += EscapeSalir;
            lblMensajeTexto.KeyPress += EscapeSalir;

            BackColor              = Color.FromArgb(245,245,245);
            panelResaltado.BackColor   = Color.White;
            pictureBoxLogo.BackColor   = Color.White;
            pictureBoxLogo.MouseDown  += ArrastrarVentana;

            panelLineaSuperior.BackColor   = Color.FromArgb(214, 214, 214);
            panelLineaInferior.BackColor   = Color.DarkGray;

            Button botonOK       = new Button();
            Button botonSi       = new Button();
            Button botonNo       = new Button();

            botonOK.KeyPress  += EscapeSalir;

            // A click on the button strip or the form, or a mouse press on the form, closes the
            // dialog without setting DialogResult.
            flowLayoutPanelBotones.Click += ClicSalir;
            Click += ClicSalir;
            MouseDown += ClicSalir;

            // Runs after InitializeComponent, so the region uses the final 435 by 210 size.
            CambioBordes();

            switch (tipo)
            {
                case MessageBoxButtons.OK:
                    // 
                    // botonOK
                    // 
                    botonOK.Name     = "botonOK";
                    botonOK.Size     = new Size(97, 25);
                    botonOK.TabIndex = 0;
                    botonOK.UseVisualStyleBackColor = true;
                    botonOK.Click += BotonOkClick;
                    botonOK.Text  = Cadenas.Mensaje_CadenaAceptar;

                    //
                    // flowLayoutPanelBotones
                    //
                    flowLayoutPanelBotones.Controls.Add(botonOK);
                    break;
                
                // No is added before Yes. In the right-to-left flow the first control is
                // rightmost, so No sits on the right with Yes to its left. No has TabIndex 0 and
                // comes first in tab order.
                case MessageBoxButtons.YesNo:
                    //
                    //botonSi
                    //
                    botonSi.Name               = "botonYes";
                    botonSi.Size               = new Size(97, 25);
                    botonSi.TabIndex           = 1;
                    botonSi.UseVisualStyleBackColor = true;
                    botonSi.Click                += BotonYes;
                    botonSi.Text               = Cadenas.Mensaje_CadenaSi;

                    //
                    //botonNo
                    //
                    botonNo.Name     = "botonNo";
                    botonNo.Size     = new Size(97, 25);
                    botonNo.TabIndex = 0;
                    botonNo.UseVisualStyleBackColor = true;
                    botonNo.Click += BotonNo;
                    botonNo.Text  = Cadenas.Mensaje_CadenaNo;

                    //
                    // flowLayoutPanelBotones
                    //
                    flowLayoutPanelBotones.Controls.Add(botonNo);
                    flowLayoutPanelBotones.Controls.Add(botonSi);
                    break;
            }
        } // Mensaje


        /// <summary>
        /// ORs 0x20000, the Win32 drop-shadow class style, into the window class, so the borderless
        /// window draws a shadow.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cpm = base.CreateParams;
                cpm.ClassStyle |= 0x20000;
                return cpm;
            }
        }

        /// <summary>
        /// A left press on the banner starts a window move. Mouse capture is released and the
        /// window is sent a left-button-down on its caption (0xA1 with 2), so the system drags it
        /// as it would by a title bar.
        /// </summary>
        private void ArrastrarVentana(Object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Cursor  = new Cursor(CustomFolder3.Properties.Resources.cursorChico.Handle);
            OsShell.ReleaseCapture();
            OsShell.SendMessage(Handle, 0xA1, 2, 0);
            // The drag cursor is shown during the move and reset when SendMessage returns.
            Cursor    = Cursors.Default;
        }

        private void ClicSalir(Object sender, EventArgs e)
        {
            OcultarDialogo();
        }

        private void BotonOkClick(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            OcultarDialogo();
        }

        private void BotonYes(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            OcultarDialogo();
        }

        private void BotonNo(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            OcultarDialogo();
        }

        /// <summary>
        /// Every exit except Escape ends here. The button handlers set DialogResult before calling
        /// this, which tells the caller which button was used.
        /// </summary>
        private void OcultarDialogo()
        {
            Hide();
            Dispose();
        }

        /// <summary>
        /// Wired to the form's Click in InitializeComponent; like ClicSalir, it closes without
        /// setting a result.
        /// </summary>
        private void Mensaje_Click(Object sender, EventArgs e)
        {
            OcultarDialogo();
        }
        
        /// <summary>
        /// Wired to the label's Click, so clicking the message also closes the dialog.
        /// </summary>
        private void MensajeTexto_Click(Object sender, EventArgs e)
        {
            OcultarDialogo();
        }

        private void EscapeSalir(Object sender, KeyPressEventArgs e)
        {
            // Keys.Escape is 27, so this is the escape character '\x1B'.
            Char chr = Convert.ToChar(Keys.Escape);
            if (e.KeyChar != chr)
            {
                return;
            }

            // Escape closes without choosing a button, so a Yes/No caller does not get Yes.
            Close();
            e.Handled = true;
        }

        /// <summary>
        /// Clips the window to a rounded rectangle built from four quarter arcs, taken top-left,
        /// top-right, bottom-right and bottom-left, and closed into one figure. With rounding on,
        /// the diameter of 18 puts the top-right arc at x = 435 - 18 = 417. With rounding off, a
        /// diameter of 1 gives square corners.
        /// </summary>
        private void CambioBordes()
        {
            Int32 diameter     = Config.BordesRedondeados == 1 ? 18 : 1;
            Rectangle bounds     = new Rectangle(0, 0, Width, Height);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(bounds.X, bounds.Y, diameter, diameter, 180, 90);
            path.AddArc(bounds.X + bounds.Width - diameter, bounds.Y, diameter, diameter, 270, 90);
            path.AddArc(bounds.X + bounds.Width - diameter, bounds.Y + bounds.Height - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - diameter, diameter, diameter, 90, 90);
            path.CloseAllFigures();

            Region      = new Region(path);
            path.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog: the banner at the top, a one-pixel strip at y 42, the message label
        /// from y 81, another strip at y 168, and the white button strip from y 170 to the bottom
        /// of the 435 by 210 client area.
        /// </summary>
        private void InitializeComponent()
        {

            this.lblMensajeTexto               = new System.Windows.Forms.Label();
            this.panelResaltado             = new System.Windows.Forms.Panel();
            this.flowLayoutPanelBotones         = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLineaInferior         = new System.Windows.Forms.Panel();
            this.pictureBoxLogo            = new System.Windows.Forms.PictureBox();
            this.panelLineaSuperior         = new System.Windows.Forms.Panel();

            this.panelResaltado.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMensajeTexto
            // 
            this.lblMensajeTexto.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMensajeTexto.Location = new System.Drawing.Point(10, 81);
            this.lblMensajeTexto.Name     = "lblMensajeTexto";
            this.lblMensajeTexto.Size     = new System.Drawing.Size(415, 77);
            this.lblMensajeTexto.TabIndex = 1;
            this.lblMensajeTexto.Text     = "etiquetaMensaje";
            this.lblMensajeTexto.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMensajeTexto.Click += new System.EventHandler(this.MensajeTexto_Click);
            // 
            // panelResaltado
            // 
            this.panelResaltado.BackColor = System.Drawing.Color.White;
            this.panelResaltado.Controls.Add(this.flowLayoutPanelBotones);
            this.panelResaltado.Location = new System.Drawing.Point(0, 170);
            this.panelResaltado.Name     = "panelResaltado";
            this.panelResaltado.Size     = new System.Drawing.Size(435, 40);
            this.panelResaltado.TabIndex = 2;
            // 
            // flowLayoutPanelBotones
            // 
            this.flowLayoutPanelBotones.BackColor
                 = System.Drawing.Color.Transparent;
            this.flowLayoutPanelBotones.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelBotones.Location = new System.Drawing.Point(3, 1);
            this.flowLayoutPanelBotones.Name     = "flowLayoutPanelBotones";
            this.flowLayoutPanelBotones.Padding  = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.flowLayoutPanelBotones.Size     = new System.Drawing.Size(429, 39);
            this.flowLayoutPanelBotones.TabIndex = 0;
            // 
            // panelLineaInferior
            // 
            this.panelLineaInferior.BackColor = System.Drawing.Color.Silver;
            this.panelLineaInferior.Location = new System.Drawing.Point(0, 168);
            this.panelLineaInferior.Name     = "panelLineaInferior";
            this.panelLineaInferior.Size     = new System.Drawing.Size(435, 1);
            this.panelLineaInferior.TabIndex = 3;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackColor = System.Drawing.Color.White;
            this.pictureBoxLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxLogo.Image = CustomFolder3.Properties.Resources.BannerH;
            this.pictureBoxLogo.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(435, 42);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 4;
            this.pictureBoxLogo.TabStop = false;
            // 
            // panelLineaSuperior
            // 
            this.panelLineaSuperior.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelLineaSuperior.Location = new System.Drawing.Point(0, 42);
            this.panelLineaSuperior.Name = "panelLineaSuperior";
            this.panelLineaSuperior.Size = new System.Drawing.Size(435, 1);
            this.panelLineaSuperior.TabIndex = 4;

            // 
            // Mensaje
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode             = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor               = System.Drawing.Color.White;
            this.ClientSize              = new System.Drawing.Size(435, 210);
            this.ControlBox              = false;
            this.Controls.Add(panelLineaSuperior);
            this.Controls.Add(pictureBoxLogo);
            this.Controls.Add(panelLineaInferior);
            this.Controls.Add(this.panelResaltado);
            this.Controls.Add(this.lblMensajeTexto);
            this.DoubleBuffered          = true;
            this.FormBorderStyle         = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox             = false;
            this.MinimizeBox             = false;
            this.Name                    = "Mensaje";
            this.ShowIcon                = false;
            this.ShowInTaskbar           = false;
            this.StartPosition           = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text                    = "Mensaje";
            this.Click += new System.EventHandler(this.Mensaje_Click);
            this.panelResaltado.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
