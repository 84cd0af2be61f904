/*
 * Provides a borderless side window where folders are dropped to build Config.ListaCarpetas, each
 * shown as one row in a flow panel, and then applies the current icon to all of them at once.
 * Drops go through ArrastrarObjeto to Cargar, which rejects duplicates, records the path and adds
 * the row. Each change then calls ActualizarMarcador and ActualizarEstado, both virtual so a
 * subclass can count another list. Toggle, Redibujar and Actualizar place and recolor the window
 * next to the form passed in. Key presses become static events that other code subscribes to.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CustomFolder3
{
    internal class Multicarpeta : Form
    {
        private const int Separacion = 9;
        private IContainer _components;
        private PictureBox pbCerrar;
        public PictureBox pbAplicar;
        public PictureBox pbLimpiar;
        public FlowLayoutPanel flowLayoutPanelCarpetas;
        public Label etiquetaMensajeMultiCarpetas;
        public Label etiquetaCantidadCarpetas;
        public Label lblMultiCarpetas;

        public Multicarpeta()
        {
            // Must run first, because every control field used below is null until it creates
            // them.
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            //DobleBuffer
            FormBorderStyle = FormBorderStyle.None;
            Size = new System.Drawing.Size(250, 445);

            MouseDown += ArrastrarVentana;
            KeyPress += AccesosDirectos;

            // Folders are loaded when a drag is dropped on the panel.
            flowLayoutPanelCarpetas.DragEnter += (s, e) => e.Effect = DragDropEffects.Copy;
            // Bound to the virtual ArrastrarObjeto, so an overriding subclass receives the drops.
            // DragDrop fires only because the designer sets AllowDrop and DragEnter above always
            // grants Copy.
            flowLayoutPanelCarpetas.DragDrop += ArrastrarObjeto;
            flowLayoutPanelCarpetas.MouseDown += ArrastrarVentana;
            lblMultiCarpetas.MouseDown += ArrastrarVentana;
            etiquetaMensajeMultiCarpetas.MouseDown += ArrastrarVentana;

            // Replaces the designer's TopDown. With WrapContents and the flow break that Cargar
            // sets on each row, every folder still takes its own line.
            flowLayoutPanelCarpetas.FlowDirection = FlowDirection.LeftToRight;
            flowLayoutPanelCarpetas.AutoScroll = true;
            flowLayoutPanelCarpetas.BorderStyle = BorderStyle.Fixed3D;
            flowLayoutPanelCarpetas.Padding = new Padding(0, 5, 0, 0);
            flowLayoutPanelCarpetas.WrapContents = true;

            etiquetaMensajeMultiCarpetas.Text = Cadenas.MultiCarpeta_MensajeArrastrar;
            etiquetaMensajeMultiCarpetas.ForeColor = Config.ColorTitulo;
            etiquetaMensajeMultiCarpetas.TextAlign = System.Drawing.ContentAlignment.TopLeft;

            Carpeta.OnEliminaCarpeta += ActualizarFlujo;

            // Cancels every close request and hides the window instead, so the same instance can
            // be shown again by Toggle.
            Closing += NoCerrarForm;

            // Handlers run in subscription order, so Programa.PresionaBoton runs before the clear,
            // apply or close action on each button.
            pbLimpiar.Click += Programa.PresionaBoton;
            pbLimpiar.Click += LimpiarMulti;
            pbLimpiar.MouseHover += Programa.OnOver;
            pbLimpiar.MouseLeave += Programa.OnLeave;

            pbAplicar.Click += Programa.PresionaBoton;
            pbAplicar.Click += AplicarMulti;
            pbAplicar.MouseHover += Programa.OnOver;
            pbAplicar.MouseLeave += Programa.OnLeave;

            pbCerrar.Click += Programa.PresionaBoton;
            pbCerrar.Click += BotonCerrarForm;
            pbCerrar.MouseHover += Programa.OnOver;
            pbCerrar.MouseLeave += Programa.OnLeave;

            lblMultiCarpetas.ForeColor = Config.ColorTitulo;

            ToolTip ttTooltip = new ToolTip();
            ttTooltip.SetToolTip(pbCerrar, Cadenas.ToolTip_Cerrar);
            ttTooltip.SetToolTip(pbAplicar, Cadenas.ToolTip_Aplicar);
            ttTooltip.SetToolTip(pbLimpiar, Cadenas.ToolTip_Limpiar);

            // The list ends at y 307 (30 plus 277), leaving room for the counter at 310 and the
            // message at 340.
            flowLayoutPanelCarpetas.Size = new System.Drawing.Size(230, 277);
            etiquetaCantidadCarpetas.Location = new System.Drawing.Point(10, 310);
            etiquetaMensajeMultiCarpetas.Location = new System.Drawing.Point(10, 340);
            lblMultiCarpetas.Text = Cadenas.MultiCarpeta_CarpetasDiseño;

            // These are virtual calls, so in a subclass the overrides run here, before the
            // subclass constructor body.
            ActualizarEstado();
            ActualizarMarcador();
        }

        /// <summary>
        /// Read when the window handle is created; adds one class style bit to the parameters the
        /// base form builds.
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                var parameters = base.CreateParams;
                parameters.ClassStyle |= 0x20000;
                return parameters;
            }
        }

        public void ArrastrarVentana(object sender, MouseEventArgs e)
        {
            // Acts only on the left button. The form, the list panel and two labels all call it on
            // MouseDown.
            if (e.Button != MouseButtons.Left) return;
            OsShell.ReleaseCapture();
            OsShell.SendMessage(Handle, 0xA1, 0x2, 0);
        }

        public void Toggle(Form form)
        {
            try
            {
                var pos = PointToClient(new System.Drawing.Point(form.PointToScreen(Location).X + form.Width + Separacion, form.PointToScreen(Location).Y));
                // Falls back to the left side when the right-hand position plus this width and the
                // 9-pixel gap would pass the primary screen's width. Other monitors are not
                // considered.
                if (pos.X + Width + Separacion > Screen.PrimaryScreen.Bounds.Width)
                    pos = PointToClient(new System.Drawing.Point(form.PointToScreen(Location).X - Width - Separacion, form.PointToScreen(Location).Y));

                Location = pos;
                BackColor = Config.ColorFondo;
                //Si se ha cambiado el fondo se actualiza para mostrar el nuevo.
                BackgroundImage = form.BackgroundImage;
                BackgroundImageLayout = ImageLayout.None;
                // Flips visibility, so calling Toggle twice shows the window and then hides it.
                Visible = !Visible;
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        public void Redibujar(Form form)
        {
            try
            {
                // Same right-hand placement as Toggle, but without the screen-edge check, and it
                // always leaves the window hidden.
                Location = PointToClient(new System.Drawing.Point(form.PointToScreen(Location).X + form.Width + Separacion, form.PointToScreen(Location).Y));
                BackColor = Config.ColorFondo;
                Visible = false;
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        public void Actualizar(Form form = null)
        {
            BackColor = Config.ColorFondo;
            // Without a form only the color is refreshed, and the background image stays as it
            // was.
            if (form == null) return;
            //Si se ha cambiado el fondo se actualiza para mostrar el nuevo.
            BackgroundImage = form.BackgroundImage;
            BackgroundImageLayout = ImageLayout.None;
        }

        public virtual void ArrastrarObjeto(object sender, DragEventArgs ev)
        {
            try
            {
                foreach (var objeto in (string[])ev.Data.GetData(DataFormats.FileDrop))
                {
                    // The first dropped item that is not a folder ends the whole drop: later items
                    // are skipped and ReproducirSonido is not called.
                    if (!Archivos.EsCarpeta(objeto)) return;

                    if (!Archivos.PermisosCarpeta(objeto))
                    {
                        var mensaje = new Mensaje(Cadenas.CustomFolder_SinPermiso, Config.ColorTitulo, MessageBoxButtons.OK);
                        mensaje.ShowDialog();
                        return;
                    }

                    //Establecer nombre
                    Cargar(Path.GetFileName(Path.GetDirectoryName((objeto + "\\"))), objeto);
                }
                Programa.ReproducirSonido();
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        /// <summary>
        /// carpetaNombre comes from ArrastrarObjeto. "C:\Fotos\Viaje" gets a backslash appended,
        /// GetDirectoryName strips it back to "C:\Fotos\Viaje", and GetFileName returns "Viaje".
        /// </summary>
        public void Cargar(string carpetaNombre, string destino)
        {
            try
            {
                // Exact, case-sensitive string match; a repeated path returns before anything is
                // created.
                if (Config.ListaCarpetas.Find(x => x == destino) != null) return;
                var carpeta = new Carpeta(carpetaNombre, destino);

                Config.ListaCarpetas.Add(destino);

                carpeta.Margin = new Padding(0,0,5,0);
                flowLayoutPanelCarpetas.Controls.Add(carpeta.PanelCarpeta);
                flowLayoutPanelCarpetas.SetFlowBreak(carpeta.PanelCarpeta, true);
                ActualizarEstado();
                ActualizarMarcador();
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        /// <summary>
        /// Handler for the static Carpeta.OnEliminaCarpeta, so it runs whenever any folder row
        /// reports its removal. It only recounts and repaints.
        /// </summary>
        public void ActualizarFlujo(object sender, EventArgs e)
        {
            ActualizarMarcador();
            ActualizarEstado();
            flowLayoutPanelCarpetas.Refresh();
        }

        public void LimpiarMulti(object sender, EventArgs ev)
        {
            try
            {
                // Controls are disposed, which removes them, from the front until none remain,
                // avoiding changing the collection while enumerating it.
                while (flowLayoutPanelCarpetas.Controls.Count > 0)
                    flowLayoutPanelCarpetas.Controls[0].Dispose();

                // With the list empty, ActualizarEstado disables both buttons and the counter
                // shows 0.
                Config.ListaCarpetas.Clear();
                ActualizarMarcador();
                ActualizarEstado();
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        /// <summary>
        /// Static, so it works only through Config. AplicaIcono takes its target from
        /// Config.CarpetaDestino, which the loop sets to each listed path in turn, and
        /// Config.AplicarMulti stays true while it runs.
        /// </summary>
        public static void AplicarMulti(object sender, EventArgs e)
        {
            //Guardamos carpeta destino para que no se pierda
            var carpetaDestinoFijo = Config.CarpetaDestino;

            // Returns before any state is changed, so a failed check needs no restore.
            if (!Programa.VerificaIntegridad()) return;
            Config.AplicarMulti = true;
            foreach (var carpeta in Config.ListaCarpetas)
            {
                Config.CarpetaDestino = carpeta;
                Archivos.AplicaIcono();
            }
            var mensaje = new Mensaje(Cadenas.CustomFolder_Aplicado, Config.ColorTitulo, MessageBoxButtons.OK);
            mensaje.ShowDialog();
            Archivos.ActualizarMulti();
            //Restaurar estado
            Config.CarpetaDestino = carpetaDestinoFijo;
            Config.AplicarMulti = false;
        }

        public virtual void ActualizarMarcador()
        {
            etiquetaCantidadCarpetas.ForeColor = Config.ColorTitulo;
            etiquetaCantidadCarpetas.Text = Cadenas.MultiCarpeta_Carpetas + " " + Config.ListaCarpetas.Count;
        }

        /// <summary>
        /// Static, and it reads the window from sender, so it hides whichever form it is attached
        /// to while keeping that instance alive.
        /// </summary>
        public static void NoCerrarForm(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            ((Form)sender).Visible = false;
        }

        public void BotonCerrarForm(object sender, EventArgs e)
        {
            Visible = false;
        }

        public virtual void ActualizarEstado()
        {
            // Apply and clear are enabled together, and only when at least one folder is listed.
            // CambiaEstadoBoton runs after both values are set.
            pbAplicar.Enabled =  Config.ListaCarpetas.Count > 0;
            pbLimpiar.Enabled = pbAplicar.Enabled;
            Programa.CambiaEstadoBoton(pbAplicar);
            Programa.CambiaEstadoBoton(pbLimpiar);
        }

        /// <summary>
        /// Escuchar pulsaciones del usuario
        /// </summary>
        public static void AccesosDirectos(object sender, KeyPressEventArgs e)
        {
            // Letters are compared after char.ToUpper, so 'c' and 'C' both raise
            // EventoCambiaPaleta.
            var c = 'C';
            var v = 'V';
            var f = 'F';
            var z = 'Z';
            var x = 'X';
            var t = 'T';

            // Space toggles the sample color when Config.EsSolapa is 1, and the tab color for any
            // other value.
            if (e.KeyChar == ' ')
            {
                if (Config.EsSolapa ==  1) {
                    ColoresMuestra.ToggleColor(null, null);
                }
                else {
                    ColoresMuestra.ToggleColorTab(null, null);
                }
            }

            if (char.ToUpper(e.KeyChar) == c) EventoCambiaPaleta(null);
            if (char.ToUpper(e.KeyChar) == v) EventoCambiaRotacion(null);
            if (char.ToUpper(e.KeyChar) == f) EventoAbreCarpetasRgb(null);
            if (char.ToUpper(e.KeyChar) == z) EventoTemplateAnterior(null);
            if (char.ToUpper(e.KeyChar) == x) EventoTemplateSiguiente(null);
            if (char.ToUpper(e.KeyChar) == t) EventoTemaSiguiente(null);

            // Marks every key as handled, including keys that match no shortcut.
            e.Handled = true;
        }

        /// <summary>
        /// Each raiser below passes EventArgs.Empty as sender and null as arguments, so subscribers
        /// get nothing from either. The raisers are public except EventoTemaSiguiente, which within
        /// this class only AccesosDirectos calls.
        /// </summary>
        public static event EventHandler OnCambiaPaletaRgb;

        public static void EventoCambiaPaleta(EventArgs e)
        {
            OnCambiaPaletaRgb?.Invoke(EventArgs.Empty, e);
        }

        public static event EventHandler OnCambiaRotacionRgb;

        public static void EventoCambiaRotacion(EventArgs e)
        {
            OnCambiaRotacionRgb?.Invoke(EventArgs.Empty, e);
        }

        public static event EventHandler OnCarpetasRgb;

        public static void EventoAbreCarpetasRgb(EventArgs e)
        {
            OnCarpetasRgb?.Invoke(EventArgs.Empty, e);
        }

        public static event EventHandler OnTemplateAnterior;

        public static void EventoTemplateAnterior(EventArgs e)
        {
            OnTemplateAnterior?.Invoke(EventArgs.Empty, e);
        }

        public static event EventHandler OnTemplateSiguiente;

        public static void EventoTemplateSiguiente(EventArgs e)
        {
            OnTemplateSiguiente?.Invoke(EventArgs.Empty, e);
        }

        public static event EventHandler OnTemaSiguiente;

        private static void EventoTemaSiguiente(EventArgs e)
        {
            OnTemaSiguiente?.Invoke(EventArgs.Empty, e);
        }

        private void Multicarpeta_Load(object sender, EventArgs e) => DoubleBuffered = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null) _components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with designer values, and the constructor then overrides several of
        /// them, such as the list's TopDown flow and the title text, so changes meant to stick
        /// belong in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Multicarpeta));
            this.flowLayoutPanelCarpetas = new System.Windows.Forms.FlowLayoutPanel();
            this.etiquetaMensajeMultiCarpetas = new System.Windows.Forms.Label();
            this.etiquetaCantidadCarpetas = new System.Windows.Forms.Label();
            this.pbLimpiar = new System.Windows.Forms.PictureBox();
            this.pbAplicar = new System.Windows.Forms.PictureBox();
            this.pbCerrar = new System.Windows.Forms.PictureBox();
            this.lblMultiCarpetas = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLimpiar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAplicar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCerrar)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanelCarpetas
            // 
            this.flowLayoutPanelCarpetas.AllowDrop = true;
            this.flowLayoutPanelCarpetas.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.flowLayoutPanelCarpetas.AutoScroll = true;
            this.flowLayoutPanelCarpetas.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanelCarpetas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.flowLayoutPanelCarpetas.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelCarpetas.Location = new System.Drawing.Point(10, 30);
            this.flowLayoutPanelCarpetas.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelCarpetas.Name = "flowLayoutPanelCarpetas";
            this.flowLayoutPanelCarpetas.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.flowLayoutPanelCarpetas.Size = new System.Drawing.Size(230, 277);
            this.flowLayoutPanelCarpetas.TabIndex = 0;
            this.flowLayoutPanelCarpetas.TabStop = true;
            // 
            // etiquetaMensajeMultiCarpetas
            // 
            this.etiquetaMensajeMultiCarpetas.BackColor = System.Drawing.Color.Transparent;
            this.etiquetaMensajeMultiCarpetas.Location = new System.Drawing.Point(10, 340);
            this.etiquetaMensajeMultiCarpetas.Name = "etiquetaMensajeMultiCarpetas";
            this.etiquetaMensajeMultiCarpetas.Size = new System.Drawing.Size(230, 53);
            this.etiquetaMensajeMultiCarpetas.TabIndex = 2;
            // 
            // etiquetaCantidadCarpetas
            // 
            this.etiquetaCantidadCarpetas.BackColor = System.Drawing.Color.Transparent;
            this.etiquetaCantidadCarpetas.Location = new System.Drawing.Point(10, 310);
            this.etiquetaCantidadCarpetas.Name = "etiquetaCantidadCarpetas";
            this.etiquetaCantidadCarpetas.Size = new System.Drawing.Size(230, 19);
            this.etiquetaCantidadCarpetas.TabIndex = 4;
            this.etiquetaCantidadCarpetas.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLimpiar
            // 
            this.pbLimpiar.BackColor = System.Drawing.Color.Transparent;
            this.pbLimpiar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngLimpiar;
            this.pbLimpiar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbLimpiar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbLimpiar.Location = new System.Drawing.Point(171, 396);
            this.pbLimpiar.Name = "pbLimpiar";
            this.pbLimpiar.Size = new System.Drawing.Size(40, 40);
            this.pbLimpiar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLimpiar.TabIndex = 20;
            this.pbLimpiar.TabStop = false;
            // 
            // pbAplicar
            // 
            this.pbAplicar.BackColor = System.Drawing.Color.Transparent;
            this.pbAplicar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbAplicar.BackgroundImage")));
            this.pbAplicar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbAplicar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbAplicar.Location = new System.Drawing.Point(43, 396);
            this.pbAplicar.Name = "pbAplicar";
            this.pbAplicar.Size = new System.Drawing.Size(40, 40);
            this.pbAplicar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbAplicar.TabIndex = 19;
            this.pbAplicar.TabStop = false;
            // 
            // pbCerrar
            // 
            this.pbCerrar.BackColor = System.Drawing.Color.Transparent;
            this.pbCerrar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngCerrar;
            this.pbCerrar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbCerrar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCerrar.Location = new System.Drawing.Point(222, 4);
            this.pbCerrar.Name = "pbCerrar";
            this.pbCerrar.Size = new System.Drawing.Size(20, 20);
            this.pbCerrar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCerrar.TabIndex = 21;
            this.pbCerrar.TabStop = false;
            // 
            // lblMultiCarpetas
            // 
            this.lblMultiCarpetas.BackColor = System.Drawing.Color.Transparent;
            this.lblMultiCarpetas.Location = new System.Drawing.Point(12, 7);
            this.lblMultiCarpetas.Name = "lblMultiCarpetas";
            this.lblMultiCarpetas.Size = new System.Drawing.Size(198, 16);
            this.lblMultiCarpetas.TabIndex = 22;
            this.lblMultiCarpetas.Text = "Carpetas sincronizadas:";
            //
            // Multicarpeta
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(250, 445);
            this.Controls.Add(this.lblMultiCarpetas);
            this.Controls.Add(this.pbCerrar);
            this.Controls.Add(this.pbLimpiar);
            this.Controls.Add(this.pbAplicar);
            this.Controls.Add(this.etiquetaCantidadCarpetas);
            this.Controls.Add(this.etiquetaMensajeMultiCarpetas);
            this.Controls.Add(this.flowLayoutPanelCarpetas);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Multicarpeta";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Multicarpeta";
            this.Load += new System.EventHandler(this.Multicarpeta_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLimpiar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAplicar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCerrar)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
