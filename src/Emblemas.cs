/*
 * Builds and runs a panel of emblem images taken from the application's Emblems folder.
 * PanelEmblemasVer fills a flow panel once with each PNG that loads. Dropping a PNG onto the panel
 * copies the file into the folder and adds a tile. Mouse buttons on a tile select it, delete it or
 * open the folder. The controls are static and shared, so PanelEmblemasVer must run before Toggle
 * or ToggleFlotante can show the panel. Config.CantidadEmblemas is the count that loading,
 * dropping and deleting keep in step; it decides whether the empty-panel label shows and what the
 * title tooltip reads.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CustomFolder3.Properties;

namespace CustomFolder3
{
    internal static class Emblemas
    {
        /// <summary>
        /// Side in pixels of the square tile each emblem gets, whatever the image's own size.
        /// </summary>
        private const        int        DimensionEmblema      = 64;
        /// <summary>
        /// Width threshold: an image wider than 85 px after ValidarEmblema gets
        /// Resources.EmblemaBig as the tile background, so a 100 px image gets it and an 85 px one
        /// does not.
        /// </summary>
        private const        int        EmblemaGrande         = 85;
        /// <summary>
        /// Inner padding of each tile; `new Padding( Padding )` below reads this int, not the
        /// Padding type.
        /// </summary>
        private const        int        Padding               = 0;
        private const string Emblema               = "emblema";
        private const string LogCargaEmblema       = "Cargando emblema ";
        private const string LogEliminaEmblema     = "Eliminando emblema ";
        /// <summary>
        /// Path of the last file dropped on the panel, kept between the drop handler's steps and
        /// used in its error log.
        /// </summary>
        private static        string _archivo;
        /// <summary>
        /// These controls are created once per process and reused by every method here, so state
        /// such as colours and visibility carries over between toggles.
        /// </summary>
        private static readonly Panel             PanelEmblemas            = new Panel();
        private static readonly FlowLayoutPanel   FlowEmblemas             = new FlowLayoutPanel();
        private static readonly Label             EtiquetaSinEmblemas      = new Label();
        private static readonly ToolTip           ToolTipEtiquetaTituloEmblemas = new ToolTip();
        
        private static readonly Label EtiquetaTituloEmblemas = new Label
        {
            Text      = Cadenas.Emblemas_Titulo,
            ForeColor = Config.ColorTitulo,
            Height    = 20,
            Location  = new Point( 0, 0 ),
            TextAlign = ContentAlignment.MiddleLeft
        };


        /// <summary>
        ///     Panel de emblemas
        /// </summary>
        /// <param name="form">Formulario al que pertenece el panel de emblemas</param>
        public static void PanelEmblemasVer( Form form )
        {
            // Starts hidden; Toggle or ToggleFlotante flips it visible later.
            PanelEmblemas.Visible   = false;
            PanelEmblemas.Location  = new Point( 100, 295 );
            PanelEmblemas.Height    = 200;
            PanelEmblemas.BackColor = Config.ColorFondo;
            // Panel and flow panel sit 100 px from the left, so both are sized to the form width
            // minus 100.
            PanelEmblemas.Width     = form.Width - 100;
            FlowEmblemas.Location   = new Point( 0, 20 );
            FlowEmblemas.Name       = "flowEmblemas";
            // The flow panel starts 20 px down, under the title label, and is 10 px shorter than
            // the panel.
            FlowEmblemas.Size       = new Size( form.Width - 100, PanelEmblemas.Height - 10 );
            FlowEmblemas.BackColor  = Config.ColorFondo;
            FlowEmblemas.AllowDrop  = true;
            // The add runs when a dragged file is dropped on the flow panel.
            FlowEmblemas.DragEnter  += (s, e) => e.Effect = DragDropEffects.Copy;
            // ArrastrarObjeto reads only the first dropped path and accepts only names ending in
            // PNG.
            FlowEmblemas.DragDrop   += ArrastrarObjeto;

            // Close button at the panel's top-right corner; its Click handlers are attached
            // further down, once it is on the panel.
            PictureBox cerrar = new PictureBox
            {
                Size                  = new Size( 15, 15 ),
                BackColor             = Color.Transparent,
                BackgroundImage       = Resources.carpetaSinPermisos,
                Location              = new Point( PanelEmblemas.Width - 30, 2 ),
                BackgroundImageLayout = ImageLayout.Zoom,
                TabStop               = false,
                SizeMode              = PictureBoxSizeMode.StretchImage,
                Cursor                = Cursors.Hand,
                Visible               = true
            };

            ToolTip toolTipEmblemas = new ToolTip();
            toolTipEmblemas.SetToolTip( cerrar, Cadenas.ToolTip_Cerrar );

            // Counts emblems that loaded. It names each tile and becomes Config.CantidadEmblemas
            // at the end.
            int id = 0;

            // Every *.png in the Emblems folder is tried. A file that fails to load is logged and
            // skipped rather than aborting the panel.
            foreach (string archivo in Archivos.CargarArchivosCarpeta( Config.CarpetaAplicacion + "Emblems",
                         "*.png" ))
            {
                bool error = false;
                Emblema emblema = new Emblema( archivo );

                try
                {
                    emblema.Size    = new Size( DimensionEmblema, DimensionEmblema );
                    emblema.Padding = new Padding( Padding );

                    emblema.BackColor = Color.Transparent;

                    // Names run emblema0, emblema1 and so on; a skipped file does not use up a
                    // number.
                    emblema.Name = Emblema + id;

                    Image img;
                    // Reading the bytes first means no image holds the file open, so it can later
                    // be deleted; the clone is a separate Bitmap that stays usable after the
                    // decoded original is disposed.
                    using (Image original = Image.FromStream( new MemoryStream( File.ReadAllBytes( archivo ) ) ))
                        img = (Bitmap)original.Clone();

                    // Scaled as when it was dropped, since the Emblems folder keeps the original.
                    img = Imagenes.ValidarEmblema( img );

                    emblema.Image = img;
                    emblema.BackgroundImageLayout = ImageLayout.Stretch;

                    if (img.Width > EmblemaGrande)
                    {
                        emblema.BackgroundImage = Resources.EmblemaBig;
                    }

                    emblema.SizeMode    = PictureBoxSizeMode.StretchImage;
                    emblema.BorderStyle = BorderStyle.None;
                    emblema.Margin      = new Padding( 8 );
                    emblema.Cursor      = Cursors.Hand;
                }
                catch (Exception ex)
                {
                    // Any exception while building the tile, such as an unreadable image, is
                    // written to the error log with the file path.
                    Archivos.EscribirErroresLog( MethodBase.GetCurrentMethod()?.Name, ex + " - " + archivo + " - " );
                    error = true;
                }

                // A failed file is neither counted nor added, so Config.CantidadEmblemas matches
                // the tiles shown.
                if (error)
                {
                    continue;
                }

                Log.EscribirError( LogCargaEmblema, archivo );

                // Incremented after the name is set, so three good files give emblema0..emblema2
                // and a count of 3.
                ++id;

                // Every tile, loaded or dropped, shares SeleccionaEmblema for left, right and
                // middle clicks.
                emblema.MouseDown += SeleccionaEmblema;
                FlowEmblemas.Controls.Add( emblema );
                FlowEmblemas.AutoScroll = true;
            }


            // The empty-panel label goes after the tiles in the same flow panel; MostrarPanelVacio
            // later shows or hides it from the count.
            EtiquetaSinEmblemas.Width       = FlowEmblemas.Width;
            EtiquetaSinEmblemas.Height      = PanelEmblemas.Height - 5;
            EtiquetaSinEmblemas.BackColor   = Color.Transparent;
            FlowEmblemas.Controls.Add( EtiquetaSinEmblemas );
            EtiquetaSinEmblemas.TextAlign   = ContentAlignment.MiddleCenter;
            EtiquetaSinEmblemas.Text        = Cadenas.Emblemas_SinEmblemas;
            EtiquetaSinEmblemas.Padding     = new Padding( 5 );


            PanelEmblemas.Controls.Add( EtiquetaTituloEmblemas );
            PanelEmblemas.Controls.Add( cerrar );
            // Handlers run in the order added: Programa.PresionaBoton first, then CerrarPanel,
            // which closes the panel.
            cerrar.Click                   += Programa.PresionaBoton;
            cerrar.Click                   += CerrarPanel;
            // Seeds the shared count; ArrastrarObjeto raises it and SeleccionaEmblema lowers it
            // from here.
            Config.CantidadEmblemas        =  id;
            PanelEmblemas.Controls.Add( FlowEmblemas );
            form.Controls.Add( PanelEmblemas );
            PanelEmblemas.Refresh();

            // Sets the title tooltip to the count just stored.
            ActualizaTooltipEmblemaTitulo();
        }


        /// <summary>
        ///     Arrastrar emblemas sobre el panel de emblemas
        /// </summary>
        /// <param name="sender"> Panel </param>
        /// <param name="ev"> Evento </param>
        private static void ArrastrarObjeto( object sender, DragEventArgs ev )
        {
            bool error = false;
            // Only file drops carry a string array here; other drag data gives null and the drop
            // is ignored.
            string[] archivos = ev.Data.GetData( DataFormats.FileDrop ) as string[];
            if (archivos == null || archivos.Length == 0)
            {
                return;
            }

            // Only the first file of a multi-file drop is used.
            _archivo = archivos[0];
            // Compares the last three characters case-insensitively, so a.png and B.PNG pass and
            // a.jpg returns without any message.
            if (_archivo.Substring( _archivo.Length - 3, 3 ).ToUpper() != "PNG")
            {
                return;
            }

            // The tile is built before the duplicate check so that emblema.Nombre can be used to
            // test for an existing file.
            Emblema emblema = new Emblema( _archivo );

            try
            {
                emblema.Size    = new Size( DimensionEmblema, DimensionEmblema );
                emblema.Padding = new Padding( Padding );
                emblema.BackColor = Color.Transparent;

                Image img;
                // Same loading steps as in PanelEmblemasVer, so a dropped emblem looks like one
                // loaded at start-up.
                using (Image original = Image.FromStream( new MemoryStream( File.ReadAllBytes( _archivo ) ) ))
                    img = (Bitmap)original.Clone();

                // Imagenes.ValidarEmblema scales an image over 160 px on either side, and its
                // result replaces img for display.
                img = Imagenes.ValidarEmblema( img );

                emblema.Image = img;
                emblema.BackgroundImageLayout = ImageLayout.Stretch;

                if (img.Width > EmblemaGrande)
                {
                    emblema.BackgroundImage = Resources.EmblemaBig;
                }

                emblema.SizeMode    = PictureBoxSizeMode.StretchImage;
                emblema.BorderStyle = BorderStyle.None;
                emblema.Margin      = new Padding( 8 );
                emblema.Cursor      = Cursors.Hand;

                // The sound plays only once the image has loaded.
                Programa.ReproducirSonido();
            }
            catch (Exception ex)
            {
                // A file that will not load is logged and reported in a dialog, and nothing is
                // copied or counted.
                Archivos.EscribirErroresLog( MethodBase.GetCurrentMethod()?.Name, ex + " - " + _archivo + " - " );
                Mensaje mensaje = new Mensaje( Cadenas.Emblemas_ErrorArchivoEmblema,
                    Config.ColorTitulo, MessageBoxButtons.OK );
                mensaje.ShowDialog();
                error = true;
            }

            if (error)
            {
                return;
            }

            // A file already in Emblems under the same Nombre is refused; the new tile is disposed
            // and the existing copy is left alone.
            if (Archivos.ExisteArchivo( Config.CarpetaAplicacion + "Emblems\\" + emblema.Nombre ))
            {
                Mensaje mensaje = new Mensaje( Cadenas.Emblemas_EmblemaExistente, Config.ColorTitulo,
                    MessageBoxButtons.OK );
                mensaje.ShowDialog();
                emblema.Dispose();
                return;
            }

            emblema.MouseDown += SeleccionaEmblema;

            // Hides the "no emblems" label when the first emblem arrives on an empty panel.
            if (Config.CantidadEmblemas == 0)
            {
                EtiquetaSinEmblemas.Visible = false;
            }

            // Counted only after every check has passed, so refused or failed drops never change
            // the count.
            Config.CantidadEmblemas++;

            Log.EscribirError( LogCargaEmblema, Config.CarpetaAplicacion + "Emblems\\" + emblema.Nombre );

            FlowEmblemas.BackColor = PanelEmblemas.BackColor;
            FlowEmblemas.Controls.Add( emblema );
            // The copy goes into the Emblems folder under Nombre, which is the path the click
            // handler later checks with ExisteArchivo and deletes.
            Archivos.CopiarArchivo( _archivo, Config.CarpetaAplicacion + "Emblems\\" + emblema.Nombre );
            // Refreshes the title tooltip with the new count.
            ActualizaTooltipEmblemaTitulo();
        }


        /// <summary>
        ///     Mostrar panel vacío
        /// </summary>
        private static void MostrarPanelVacio()
        {
            // With emblems present, scrolling stays on and the flow panel takes the panel's
            // background colour.
            FlowEmblemas.AutoScroll = true;
            if (Config.CantidadEmblemas == 0)
            {
                FlowEmblemas.AutoScroll = false;
                // On an empty panel the tint depends on the current background: a near-white one
                // (each channel 245 or more) gets a translucent grey (alpha 65), a darker one gets
                // translucent white, so the empty area stands out either way.
                if (FlowEmblemas.BackColor.R >= 245 && FlowEmblemas.BackColor.G >= 245 && FlowEmblemas.BackColor.B >= 245)
                {
                    FlowEmblemas.BackColor = Color.FromArgb( 65, 190, 190, 190 );
                }
                else
                {
                    FlowEmblemas.BackColor = Color.FromArgb( 65, 255, 255, 255 );
                }

                // Returns here so the empty-state colour is not overwritten below.
                EtiquetaSinEmblemas.Show();
                return;
            }

            FlowEmblemas.BackColor = PanelEmblemas.BackColor;
            EtiquetaSinEmblemas.Hide();
        }


        /// <summary>
        ///     Evento de seleccionar y eliminar emblemas
        /// </summary>
        /// <param name="sender"> Emblema en concreto </param>
        /// <param name="e">      Evento </param>

        private static void SeleccionaEmblema( object sender, MouseEventArgs e )
        {
            // Left selects, right deletes after confirmation, middle opens the folder; other
            // buttons do nothing.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // The tile may still be on screen after its file was removed outside the
                    // program, so the file is checked before it is used.
                    if (!Archivos.ExisteArchivo( Config.CarpetaAplicacion + "Emblems\\" +
                            ( (Emblema)sender ).Nombre ))
                    {
                        Mensaje error = new Mensaje( Cadenas.Programa_ErrorArchivoImagen, Config.ColorTitulo,
                            MessageBoxButtons.OK );
                        error.ShowDialog();
                    }
                    else
                    {
                        // Hands the displayed Bitmap, already passed through ValidarEmblema, to
                        // the preview, and records its name and that emblems are in use.
                        IconoMuestra.EmblemaActual  = (Bitmap)( (Emblema)sender ).Image;
                        Config.NombreEmblemaActual  = ( (Emblema)sender ).Nombre;
                        Config.UsoEmblemas          = true;
                    }

                    break;
                case MouseButtons.Right:
                    if (!Archivos.ExisteArchivo( Config.CarpetaAplicacion + "Emblems\\" +
                            ( (Emblema)sender ).Nombre ))
                    {
                        Mensaje error = new Mensaje( Cadenas.Programa_ErrorArchivoImagen, Config.ColorTitulo,
                            MessageBoxButtons.OK );
                        error.ShowDialog();
                    }
                    else
                    {
                        // Deletion needs an explicit Yes; any other result leaves the tile and the
                        // file in place.
                        Mensaje eliminar = new Mensaje( Cadenas.Emblemas_EliminarEmblema,
                            Config.ColorTitulo, MessageBoxButtons.YesNo );
                        eliminar.ShowDialog();

                        if (eliminar.DialogResult != DialogResult.Yes)
                        {
                            break;
                        }

                        Emblema emblema = (Emblema)sender;
                        // The tile is hidden and disposed before its file is deleted; Nombre is
                        // still read afterwards for the path and the log.
                        emblema.Visible = false;
                        emblema.Dispose();
                        Archivos.EliminarArchivo( Config.CarpetaAplicacion + "Emblems\\" + emblema.Nombre );
                        // Lowers the shared count so MostrarPanelVacio shows the empty label once
                        // it reaches zero.
                        Config.CantidadEmblemas--;

                        Log.EscribirError( LogEliminaEmblema, Config.CarpetaAplicacion + "Emblems\\" + emblema.Nombre );

                        MostrarPanelVacio();
                        ActualizaTooltipEmblemaTitulo();
                    }

                    break;
                case MouseButtons.Middle:
                    // Opens the Emblems folder when it exists, and shows an error dialog
                    // otherwise.
                    if (!Archivos.ExisteCarpeta( Config.CarpetaAplicacion + "Emblems" ))
                    {
                        Mensaje error = new Mensaje( Cadenas.Programa_ErrorCarpetaDestino, Config.ColorTitulo,
                            MessageBoxButtons.OK );
                        error.ShowDialog();
                    }
                    else
                    {
                        Archivos.AbrirCarpeta( Config.CarpetaAplicacion + "Emblems" );
                    }

                    break;
                case MouseButtons.None:
                    break;
                case MouseButtons.XButton1:
                    break;
                case MouseButtons.XButton2:
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        ///     Muestra u oculta el panel de emblemas
        /// </summary>
        public static void Toggle()
        {
            // Colours are reset on every toggle because MostrarPanelVacio may have left a
            // translucent empty-state tint.
            FlowEmblemas.BackColor = Config.ColorFondo;
            PanelEmblemas.BackColor = Color.WhiteSmoke;

            // One call opens the panel and the next closes it; which branch below runs depends on
            // the new visibility.
            PanelEmblemas.Visible = !PanelEmblemas.Visible;
            PanelEmblemas.BringToFront();
            PanelEmblemas.Refresh();
            FlowEmblemas.AutoScroll = true;


            if (PanelEmblemas.Visible)
            {
                // Opening records the panel, clears emblem names, backs up the preview image so
                // closing can restore it, sets the empty state and resets emblem positions.
                Config.PanelAbierto = Config.EnumPaneles.Emblemas;
                Config.ResetNombresEmblemas();
                IconoMuestra.BackupImagen();
                MostrarPanelVacio();
                IconoMuestra.ResetearPosicionesEmblema();
            }
            else
            {
                // Closing undoes the opening steps: no panel is recorded as open, names are
                // cleared, the backed-up image is restored and the preview's emblem state is
                // closed.
                Config.PanelAbierto = Config.EnumPaneles.Ninguno;
                Config.ResetNombresEmblemas();
                IconoMuestra.RestablecerImagen();
                IconoMuestra.CerrarEmblemas();
            }
        }

        /// <summary>
        /// Shows the current emblem count as the title label's tooltip text.
        /// </summary>
        private static void ActualizaTooltipEmblemaTitulo()
        {
            ToolTipEtiquetaTituloEmblemas.SetToolTip( EtiquetaTituloEmblemas, Config.CantidadEmblemas.ToString() );
        }
        
        /// <summary>
        ///     Muestra u oculta el panel de emblemas en modo flotante
        /// </summary>
        public static void ToggleFlotante()
        {
            // Floating-mode twin of Toggle: it also hides the floating emblem and resets names on
            // both open and close, but does not reset emblem positions.
            FlowEmblemas.BackColor = Config.ColorFondo;
            PanelEmblemas.BackColor = Color.WhiteSmoke;

            PanelEmblemas.Visible = !PanelEmblemas.Visible;
            PanelEmblemas.BringToFront();
            PanelEmblemas.Refresh();
            FlowEmblemas.AutoScroll = true;
            Config.ResetNombresEmblemas();
            // Runs before the branch, so the floating emblem is hidden whether the panel opens or
            // closes.
            IconoMuestra.OcultarEmblemaFlotante();

            if (PanelEmblemas.Visible)
            {
                Config.PanelAbierto = Config.EnumPaneles.Flotante;
                IconoMuestra.BackupImagen();
                MostrarPanelVacio();
            }
            else
            {
                Config.PanelAbierto = Config.EnumPaneles.Ninguno;
                // Same close sequence as Toggle, so RestablecerImagen brings back the image saved
                // by BackupImagen on opening.
                Config.ResetNombresEmblemas();
                IconoMuestra.RestablecerImagen();
                IconoMuestra.CerrarEmblemas();
            }
        }

        /// <summary>
        ///     Cerrar panel de emblemas desde el botón de cerrar
        /// </summary>
        /// <param name="sender"> Objeto que llama al evento </param>
        /// <param name="e">      Evento </param>
        private static void CerrarPanel( object sender, EventArgs e )
        {
            // Any PanelAbierto value other than Emblemas, including Ninguno, goes to
            // ToggleFlotante.
            if (Config.PanelAbierto == Config.EnumPaneles.Emblemas)
            {
                Toggle();
            }
            else
            {
                ToggleFlotante();
            }
        }
    }
}
