/*
 * MainForm is the borderless main window of the folder-icon tool, and most of its work is handed
 * to static helpers such as Programa, Config, ColoresMuestra, IconoMuestra and Multicarpeta. The
 * constructor builds the controls, starts the update check and the cloud timer, then Inicializar
 * loads the saved Config into the helpers and AsignaMetodosEventos wires every event to a handler
 * here. Config is the shared state: handlers read flags such as EsSolapa, PanelAbierto and
 * IconoPersonal and write back colours, palette, style and theme. Order matters: _paletaEnUso must
 * exist before events are wired. The two folder panels are only created in Shown handlers, so
 * handlers that refresh them need the form to have been shown first.
 */
namespace CustomFolder3
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;
	using CustomFolder3.Properties;

	/// <summary>
	/// Sealed borderless form. Window dragging, the rounded Region and the context menu are all
	/// done by hand, because the border style is None.
	/// </summary>
	public sealed class MainForm : Form
	{
		/// <summary>
		/// Created in MostrarCarpetasNube when the form is first shown, so it is null before then.
		/// The background-colour handlers and TemaSiguiente call Actualizar on it.
		/// </summary>
		MultiCarpetaSinc _carpetasNube;
		/// <summary>
		/// Built once in Inicializar from Config.ColoresFavoritos. Its four events are subscribed
		/// only once, in AsignaMetodosEventos.
		/// </summary>
		ColoresPersonales _coloresPersonales;
		/// <summary>
		/// Created in MostrarMultiCarpeta when the form is shown. Until then AbrirCarpetas,
		/// CarpetasRgb and the background handlers would dereference null.
		/// </summary>
		Multicarpeta _multicarpetas;
		/// <summary>
		/// Palette control now on screen. It is replaced whenever the palette changes, so its four
		/// event handlers must be detached from the old instance and attached to the new one each
		/// time.
		/// </summary>
		ColoresPaleta _paletaEnUso;

		#region Interface components

		System.ComponentModel.IContainer components;
		
		private PictureBox pictureBoxBanner;
		private LinkLabel linkLabelUpdate;
		private Label etiquetaVersion;
		private PictureBox pbAplicar;
		private PictureBox pbEmblemas;
		private PictureBox pbConfig;
		private PictureBox pbReset;
		private PictureBox pbCerrar;
		private PictureBox pbCarpetas;
		private PictureBox pbPaletas;
		private PictureBox pbRotar;
		private PictureBox pbFlotantes;
		private PictureBox pbIconos;
		private PictureBox pbActualizar;
		private PictureBox pbWeb;
		private PictureBox pbErrorCarpeta;
		private PictureBox pbIzquierda;
		private PictureBox pbDerecha;
		private PictureBox pbPanelGrande;
		private PictureBox pbPanel;
		private PictureBox pbAyuda;
		private Timer timerCloud;
		private ContextMenuStrip contextMenuPrincipal;
		private ToolStripMenuItem menuFolderSinc;
		private ToolStripMenuItem menuUserGuide;
		private ToolStripMenuItem menuWebSite;
		private PictureBox pbGaleria;
		private PictureBox pbSkin;
		#endregion

		/// <summary>
		/// InitializeComponent has to run first because every later step touches the controls. The
		/// WinForms timer ticks on the UI thread, so the first tick cannot run before Inicializar
		/// returns.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			
			DoubleBuffered = true;
			Programa.BuscarActualizaciones(linkLabelUpdate);
			// Along with DoubleBuffered, these styles make painting go through an off-screen
			// buffer. This limits flicker when the background image and many transparent picture
			// boxes are redrawn.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			timerCloud.Start();
			Inicializar();
		}
		/// <summary>
		/// Read by WinForms when the window handle is created. The two flags are OR-ed onto the
		/// base values, so the styles Form already sets are kept.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x00020000; // CS_DROPSHADOW
				cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
				return cp;
			}
		}

		/// <summary>
		/// Applies the saved configuration in dependency order. The built-in icon is chosen before
		/// asking whether it admits a secondary colour, and the palette is chosen before its
		/// control is built. Every helper control exists before AsignaMetodosEventos subscribes to
		/// it.
		/// </summary>
		void Inicializar()
		{
			Archivos.EscribirErroresLog(Cadenas.CustomFolder_NombreAplicacion, null);
			Programa.UsarConfiguracion(this);
			Programa.RegistrarCustomFolder();
			Programa.UsarIconoPredefinido(Config.IdIconoPredefinido);
			// Sets the background theme image early, so the controls built below are drawn over
			// the right background.
			TemaActual();
			Config.AdmiteColorSecundario = IconoPredefinido.AdmiteColorSecundario();
			// When the current built-in icon has no secondary colour, ToggleColor is called with
			// null arguments. SeteaIconoPredeterminado makes the same call after a style change.
			if (!Config.AdmiteColorSecundario)
			{
				ColoresMuestra.ToggleColor(null, null);
			}
			IconoMuestra.SetToolTipNombreIcono(Config.NombreTemplateIcono);
			Programa.PaletaActual = Config.IdPaleta;
			// Must be assigned before AsignaMetodosEventos, which subscribes to _paletaEnUso's
			// events.
			_paletaEnUso = Programa.UsarColoresPaleta(this, Paletas.DevolverPaleta(Programa.PaletaActual));
			Programa.UsarIconoMuestra(this);
			Programa.UsarColoresRueda(this);
			Programa.UsarColoresMuestra(this);
			_coloresPersonales = Programa.UsarColoresPersonales(this, Config.ColoresFavoritos);
			Programa.UsarIconos(this);
			Programa.UsarEmblemas(this);
			
			ActualizaSegunConfig();
			// The second colour is the tab colour only in tab mode. For example, with EsSolapa 0
			// the icon gets ColorPrincipal twice and comes out in one colour.
			Programa.CambiaColorIcono(Config.ColorPrincipal, Config.EsSolapa == 1 ? Config.ColorSecundario : Config.ColorPrincipal);
			AsignaMetodosEventos();

			// An empty or null destination skips this block, so Apply and Reset keep the disabled
			// state set in InitializeComponent.
			if (Config.CarpetaDestino != null && Config.CarpetaDestino != "")
			{
				MostrarIconoCarpetaSinPermisos();
				pbAplicar.Enabled = Programa.CarpetaDestinoValida();
				pbReset.Enabled = pbAplicar.Enabled;
			}

			// Runs after both Enabled values are final, so the button appearance matches whichever
			// branch was taken above.
			Programa.CambiaEstadoBoton(pbAplicar);
			Programa.CambiaEstadoBoton(pbReset);

			etiquetaVersion.ForeColor = Config.ColorTitulo;
			etiquetaVersion.Text = Config.VersionComercial;
			ColoresMuestra.CargarColorRgbValor();
			pbRotar.Enabled = IconoPredefinido.RotarEnabled;
			// The banner and both panels cover much of the form and receive mouse-down themselves,
			// so each one needs the drag handler too. The form's own MouseDown drag is wired in
			// InitializeComponent.
			pictureBoxBanner.MouseDown += ArrastrarVentana;
			pbPanel.MouseDown += ArrastrarVentana;
			pbPanelGrande.MouseDown += ArrastrarVentana;
			Programa.CambiaEstadoBoton(pbRotar);
			Programa.BuscarPush();
			menuFolderSinc.Text = Cadenas.Menu_FolderSinc;
			menuUserGuide.Text = Cadenas.Menu_GuiaUsuario;
			// Called last, so the clipping Region is built from the final Width and Height. It
			// also runs again whenever Config raises OnCambiarBordes.
			CambioBordes(null, null);
		}
		/// <summary>
		/// Must run only once. Every line adds a delegate, so a second call would make each action
		/// fire twice.
		/// </summary>
		void AsignaMetodosEventos()
		{
			// Ligo respuesta de usuario con funciones.
			ColoresRueda.OnCambiaColorRueda += SeleccionaColorRueda;
			ColoresRueda.OnCambiaColorRuedaFondo += SeleccionaColorFondoColoresRueda;
			ColoresRueda.OnCambiaColorRuedaTab += SeleccionaColorMuestraTab;
			ColoresRueda.OnCambiaColorRuedaMuestraFondo += SeleccionaColorMuestraFondoColoresRueda;
			_coloresPersonales.OnSeleccionaColor += SeleccionaColorPersonal;
			_coloresPersonales.OnSeleccionaColorTab += SeleccionaColorPersonalTab;
			_coloresPersonales.OnSeleccionaColorFondo += SeleccionaColorFondoColoresPersonales;
			_coloresPersonales.OnSeleccionaColorMuestraFondo += SeleccionaColorMuestraFondoColoresPersonales;
			ColoresMuestra.OnCambiaColorRgb += SeleccionaColorRgb;
			ColoresMuestra.OnCambiaRotacionRgb += RotarRgb;
			ColoresMuestra.OnCambiaPaletaRgb += PaletaRgb;
			ColoresMuestra.OnAlternarColorTab += AlternaColorTab;
			ColoresMuestra.OnCarpetasRgb += CarpetasRgb;
			ColoresMuestra.OnTemplateAnterior += TemplateAnterior;
			ColoresMuestra.OnTemplateSiguiente += TemplateSiguiente;
			ColoresMuestra.OnTemaSiguiente += TemaSiguiente;
			// Multicarpeta raises the same shortcut events as ColoresMuestra, and they go to the
			// same handlers, so either panel can rotate, change palette, open folders or switch
			// template and theme.
			Multicarpeta.OnCambiaRotacionRgb += RotarRgb;
			Multicarpeta.OnCambiaPaletaRgb += PaletaRgb;
			Multicarpeta.OnCarpetasRgb += CarpetasRgb;
			Multicarpeta.OnTemplateAnterior += TemplateAnterior;
			Multicarpeta.OnTemplateSiguiente += TemplateSiguiente;
			Multicarpeta.OnTemaSiguiente += TemaSiguiente;
			_paletaEnUso.OnSeleccionaColor += SeleccionaColorPaleta;
			_paletaEnUso.OnSeleccionaColorTab += SeleccionaColorPaletaTab;
			_paletaEnUso.OnSeleccionaColorFondo += SeleccionaColorFondoColoresPaleta;
			_paletaEnUso.OnSeleccionaColorMuestraFondo += SeleccionaColorMuestraFondoColoresPaleta;
			IconoMuestra.OnDragDrop += ArrastrarObjeto;
			FormClosing += CerrarFormulario;
			Deactivate += FormLostFocus;
			GotFocus += FormGotFocus;
			linkLabelUpdate.VisitedLinkColor = Color.Gray;
			linkLabelUpdate.BackColor = Color.Transparent;
			linkLabelUpdate.LinkClicked += Programa.ActualizacionAutomatica;
			Config.OnCambiaCarpetaDestino += CambioCarpetaDestino;
			Config.OnAbrirCerrarPaneles += AbrirCerrarPaneles;
			Config.OnCambiarBordes += CambioBordes;
			// Both Shown handlers create the folder panels. They run in subscription order, so
			// _multicarpetas exists before _carpetasNube.
			Shown += MostrarMultiCarpeta;
			Shown += MostrarCarpetasNube;
			
			// The panel is moved to (78,4) before its children are re-parented, so the subtraction
			// uses the new X. Child positions go from form coordinates to panel coordinates. For
			// example, pbAplicar at X 168 becomes 168 − 78 − 14 = 76 with Y 7, and pbEmblemas at
			// 275 becomes 197 with Y 8 + 3 = 11.
			pbPanelGrande.Location = new Point(78, 4);
			pbAplicar.Location = new Point(pbAplicar.Location.X - pbPanelGrande.Location.X - 14, 7);
			pbEmblemas.Location = new Point(pbEmblemas.Location.X - pbPanelGrande.Location.X, pbEmblemas.Location.Y + 3);
			pbFlotantes.Location = new Point(pbFlotantes.Location.X - pbPanelGrande.Location.X, pbFlotantes.Location.Y + 3);
			pbIconos.Location = new Point(pbIconos.Location.X - pbPanelGrande.Location.X, pbIconos.Location.Y + 3);
			pbDerecha.Location = new Point(pbDerecha.Location.X - pbPanelGrande.Location.X - 8, pbDerecha.Location.Y + 3);
			pbIzquierda.Location = new Point(pbIzquierda.Location.X - pbPanelGrande.Location.X - 8, pbIzquierda.Location.Y + 3);
			pbPanelGrande.Controls.Add(pbAplicar);
			pbPanelGrande.Controls.Add(pbEmblemas);
			pbPanelGrande.Controls.Add(pbFlotantes);
			pbPanelGrande.Controls.Add(pbIconos);
			pbPanelGrande.Controls.Add(pbDerecha);
			pbPanelGrande.Controls.Add(pbIzquierda);

			// pbPanel keeps its designer location of (396, −8). pbRotar at (509, 15) therefore
			// becomes (113, 22), and Y gets +7 to make up for the panel's negative top.
			pbRotar.Location = new Point(pbRotar.Location.X - pbPanel.Location.X, pbRotar.Location.Y + 7);
			pbReset.Location = new Point(pbReset.Location.X - pbPanel.Location.X, pbReset.Location.Y + 7);
			pbCarpetas.Location = new Point(pbCarpetas.Location.X - pbPanel.Location.X, pbCarpetas.Location.Y + 7);
			pbPaletas.Location = new Point(pbPaletas.Location.X - pbPanel.Location.X, pbPaletas.Location.Y + 7);
			pbPanel.Controls.Add(pbRotar);
			pbPanel.Controls.Add(pbReset);
			pbPanel.Controls.Add(pbCarpetas);
			pbPanel.Controls.Add(pbPaletas);

			// The form already has ArrastrarVentana on MouseDown. That handler returns unless the
			// left button is pressed, and this one only reacts to the right button, so the two do
			// not clash.
			MouseDown += MenuContextual;

			// Delegates run in the order they were added. Here Programa.PresionaBoton runs before
			// each button's own action, which is added further down. For pbSkin and pbGaleria, the
			// Click handler set in InitializeComponent was added earlier, so it runs first.
			pbSkin.Click += Programa.PresionaBoton;
			pbAplicar.MouseHover += OnOver;
			pbAplicar.MouseLeave += OnLeave;
			pbAplicar.Click += Programa.PresionaBoton;
			pbCarpetas.MouseHover += OnOver;
			pbCarpetas.MouseLeave += OnLeave;
			pbCarpetas.Click += Programa.PresionaBoton;
			pbCerrar.MouseHover += OnOver;
			pbCerrar.MouseLeave += OnLeave;
			pbCerrar.Click += Programa.PresionaBoton;
			pbConfig.MouseHover += OnOver;
			pbConfig.MouseLeave += OnLeave;
			pbConfig.Click += Programa.PresionaBoton;
			pbAyuda.MouseHover += OnOver;
			pbAyuda.MouseLeave += OnLeave;
			pbAyuda.Click += Programa.PresionaBoton;
			pbEmblemas.MouseHover += OnOver;
			pbEmblemas.MouseLeave += OnLeave;
			pbEmblemas.Click += Programa.PresionaBoton;
			pbFlotantes.MouseHover += OnOver;
			pbFlotantes.MouseLeave += OnLeave;
			pbFlotantes.Click += Programa.PresionaBoton;
			pbPaletas.MouseHover += OnOver;
			pbPaletas.MouseLeave += OnLeave;
			pbPaletas.Click += Programa.PresionaBoton;
			pbReset.MouseHover += OnOver;
			pbReset.MouseLeave += OnLeave;
			pbReset.Click += Programa.PresionaBoton;
			pbRotar.MouseHover += OnOver;
			pbRotar.MouseLeave += OnLeave;
			pbRotar.Click += Programa.PresionaBoton;
			pbIconos.MouseHover += OnOver;
			pbIconos.MouseLeave += OnLeave;
			pbIconos.Click += Programa.PresionaBoton;
			pbActualizar.MouseHover += OnOver;
			pbActualizar.MouseLeave += OnLeave;
			pbActualizar.Click += Programa.PresionaBoton;
			pbWeb.MouseHover += OnOver;
			pbWeb.MouseLeave += OnLeave;
			pbWeb.Click += Programa.PresionaBoton;
			pbDerecha.MouseHover += OnOver;
			pbDerecha.MouseLeave += OnLeave;
			pbDerecha.Click += Programa.PresionaBoton;
			pbIzquierda.MouseHover += OnOver;
			pbIzquierda.MouseLeave += OnLeave;
			pbIzquierda.Click += Programa.PresionaBoton;
			pbGaleria.MouseHover += OnOver;
			pbGaleria.MouseLeave += OnLeave;
			pbGaleria.Click += Programa.PresionaBoton;
			
			pbConfig.Click += Programa.PresionaBoton;
			pbAplicar.Click += AplicarIcono;
			pbCarpetas.Click += AbrirCarpetas;
			pbCerrar.Click += CerrarAplicacion;
			pbConfig.Click += AbrirConfiguracion;
			pbEmblemas.Click += AbrirEmblemas;
			pbFlotantes.Click += AbrirEmblemaFlotante;
			pbPaletas.Click += CambiarPaleta;
			pbReset.Click += RestaurarIcono;
			pbRotar.Click += RotarImagen;
			pbIconos.Click += AbrirIconos;
			pbActualizar.Click += BuscarActualizaciones;
			pbWeb.Click += AbrirWeb;
			pbDerecha.Click += EstiloSiguiente;
			pbIzquierda.Click += EstiloAnterior;
			pbAyuda.Click += AbrirTutorial;

			// One ToolTip serves every button. It is created locally and is not added to
			// components.
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip(pbAplicar, Cadenas.ToolTip_Aplicar);
			toolTip.SetToolTip(pbCarpetas, Cadenas.ToolTip_Carpetas);
			toolTip.SetToolTip(pbCerrar, Cadenas.ToolTip_Cerrar);
			toolTip.SetToolTip(pbConfig, Cadenas.ToolTip_Config);
			toolTip.SetToolTip(pbEmblemas, Cadenas.ToolTip_Emblemas);
			toolTip.SetToolTip(pbFlotantes, Cadenas.ToolTip_Flotante);
			toolTip.SetToolTip(pbPaletas, Cadenas.ToolTip_Paletas);
			toolTip.SetToolTip(pbReset, Cadenas.ToolTip_Reset);
			toolTip.SetToolTip(pbRotar, Cadenas.ToolTip_Rotar);
			toolTip.SetToolTip(pbIconos, Cadenas.ToolTip_Iconos);
			toolTip.SetToolTip(pbActualizar, Cadenas.ToolTip_BuscarActualizaciones);
			toolTip.SetToolTip(pbWeb, Cadenas.ToolTip_Web);
			toolTip.SetToolTip(pbIzquierda, Cadenas.ToolTip_IconoAnterior);
			toolTip.SetToolTip(pbDerecha, Cadenas.ToolTip_IconoSiguiente);
			toolTip.SetToolTip(pbAyuda, Cadenas.ToolTip_Ayuda);
			toolTip.SetToolTip(pbGaleria, Cadenas.ToolTip_Galeria);
			toolTip.SetToolTip(pbSkin, Cadenas.Tooltip_EsquemaColores);
		}

		/// <summary>
		/// The "Tab" variants always pass true, so the picked colour goes to the tab. The plain
		/// variants pass EsSolapa == 1 and only target the tab in tab mode.
		/// </summary>
		void SeleccionaColorPersonalTab(object sender, EventArgs e)
		{
			Programa.SeleccionaColorPersonal(true, _coloresPersonales);
		}
		static void SeleccionaColorMuestraTab(object sender, EventArgs e)
		{
			Programa.SeleccionaColorRueda(true);
		}
		static void SeleccionaColorRueda(object sender, EventArgs e)
		{
			Programa.SeleccionaColorRueda(Config.EsSolapa == 1);
		}
		void SeleccionaColorPaleta(object sender, EventArgs e)
		{
			Programa.SeleccionaColorPaleta(_paletaEnUso, Config.EsSolapa == 1);
		}
		void SeleccionaColorPaletaTab(object sender, EventArgs e)
		{
			Programa.SeleccionaColorPaleta(_paletaEnUso, true);
		}
		void SeleccionaColorPersonal(object sender, EventArgs e)
		{
			Programa.SeleccionaColorPersonal(Config.EsSolapa == 1, _coloresPersonales);
		}
		void SeleccionaColorRgb(object sender, EventArgs e)
		{
			Programa.SeleccionaColorRgb(Config.EsSolapa == 1, _coloresPersonales);
		}
		static void RotarImagen(object sender, EventArgs e)
		{
			Programa.RotarImagen(Config.EsSolapa == 1);
		}
		/// <summary>
		/// Refresh forces OnPaint, which redraws the destination folder and updates the sample's
		/// tooltip after a drop.
		/// </summary>
		void ArrastrarObjeto(object sender, EventArgs e)
		{
			Programa.ArrastrarObjeto(IconoMuestra.Archivo);
			Refresh();
		}

		/// <summary>
		/// Only left-button presses move the window. Mouse capture is released before the message
		/// is sent to the form's own handle. The resource cursor is shown while the call runs and
		/// the default cursor is set back once it returns.
		/// </summary>
		private void ArrastrarVentana(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			Cursor = new Cursor(Resources.cursor.Handle);
			OsShell.ReleaseCapture();
			OsShell.SendMessage(Handle, 0xa1, 2, 0);
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Cycles to the next palette. The wrap test reads Paletas.IdPaletaActual, while the
		/// increment starts from Programa.PaletaActual. With five palettes, a current id of 5 wraps
		/// to 1 and an id of 3 becomes 4.
		/// </summary>
		void CambiarPaleta(object sender, EventArgs e)
		{
			int nuevaPaleta = Programa.PaletaActual;
			_paletaEnUso.OnSeleccionaColor -= SeleccionaColorPaleta;
			_paletaEnUso.OnSeleccionaColorTab -= SeleccionaColorPaletaTab;
			_paletaEnUso.OnSeleccionaColorFondo -= SeleccionaColorFondoColoresPaleta;
			_paletaEnUso.OnSeleccionaColorMuestraFondo -= SeleccionaColorMuestraFondoColoresPaleta;
			// The old control is unsubscribed and hidden before its replacement is built, so only
			// one palette shows and stale instances raise nothing here.
			_paletaEnUso.Hide();
			if (Paletas.IdPaletaActual == Paletas.CantidadPaletas())
			{
				nuevaPaleta = 1;
			}
			else
			{
				nuevaPaleta = nuevaPaleta + 1;
			}
			Programa.PaletaActual = nuevaPaleta;
			_paletaEnUso = Programa.UsarColoresPaleta(this, Paletas.DevolverPaleta(nuevaPaleta));
			_paletaEnUso.OnSeleccionaColor += SeleccionaColorPaleta;
			_paletaEnUso.OnSeleccionaColorTab += SeleccionaColorPaletaTab;
			_paletaEnUso.OnSeleccionaColorFondo += SeleccionaColorFondoColoresPaleta;
			_paletaEnUso.OnSeleccionaColorMuestraFondo += SeleccionaColorMuestraFondoColoresPaleta;

			// Persisted, so the next launch starts on this palette, since Inicializar reads
			// Config.IdPaleta.
			Config.IdPaleta = nuevaPaleta;
		}
		/// <summary>
		/// The Fondo handlers pass true and recolour the form background, then refresh both folder
		/// panels to match. The MuestraFondo handlers pass false and recolour only the sample area.
		/// </summary>
		void SeleccionaColorMuestraFondoColoresPersonales(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, false, _coloresPersonales.Color);
		}
		void SeleccionaColorFondoColoresPersonales(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, true, _coloresPersonales.Color);
			_multicarpetas.Actualizar(null);
			_carpetasNube.Actualizar(null);
		}
		void SeleccionaColorFondoColoresPaleta(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, true, _paletaEnUso.Color);
			_multicarpetas.Actualizar(null);
			_carpetasNube.Actualizar(null);
		}
		void SeleccionaColorMuestraFondoColoresPaleta(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, false, _paletaEnUso.Color);
		}
		void SeleccionaColorFondoColoresRueda(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, true, ColoresRueda.Color);
			_multicarpetas.Actualizar(null);
			_carpetasNube.Actualizar(null);
		}
		void SeleccionaColorMuestraFondoColoresRueda(object sender, EventArgs e)
		{
			Programa.CambiarColorGui(this, false, ColoresRueda.Color);
		}
		/// <summary>
		/// Called once from Inicializar. It syncs the colour indicator, the rotation mode and the
		/// form background with Config.
		/// </summary>
		void ActualizaSegunConfig()
		{
			SeteaIndicadorColor();
			Programa.ModoRotado = Config.ModoRotado;
			BackColor = Config.ColorFondo;
		}
		/// <summary>
		/// Saves the configuration on every close, including closes that go through
		/// CerrarAplicacion.
		/// </summary>
		void CerrarFormulario(object sender, FormClosingEventArgs e)
		{
			Config.GuardarConfiguracion();
			Dispose();
		}
		/// <summary>
		/// base.OnPaint is not called, so handlers attached to this form's Paint event are not
		/// raised. Drawing is limited to the destination folder, and the sample's tooltip is
		/// refreshed on each paint.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Programa.DibujarCarpetaDestino(e);
			IconoMuestra.SetToolTipIcono(Config.CarpetaDestino);
		}
		void AbrirConfiguracion(object sender, EventArgs e)
		{
			Config.Toggle();
		}
		/// <summary>
		/// Stops silently when the integrity check fails. Otherwise it applies the sample icon in
		/// single-folder mode, closes whichever emblem panel is open and restores the sample image.
		/// Finally it clears the emblem-in-use flag so the next apply starts plain.
		/// </summary>
		static void AplicarIcono(object sender, EventArgs e)
		{
			if (!Programa.VerificaIntegridad())
			{
				return;
			}
			// CambioCarpetaDestino returns early while AplicarMulti is true, so clearing it here
			// lets later destination changes update the buttons again.
			Config.AplicarMulti = false;
			Programa.UsarIconoMuestra();
			IconoMuestra.MensajeAplicado();
			Config.ResetNombresEmblemas();
			switch (Config.PanelAbierto)
			{
				case Config.EnumPaneles.Emblemas:
					IconoMuestra.CerrarEmblemas();
					Emblemas.Toggle();
					IconoMuestra.RestablecerImagen();
					break;
				case Config.EnumPaneles.Flotante:
					IconoMuestra.OcultarEmblemaFlotante();
					IconoMuestra.CerrarEmblemas();
					Emblemas.ToggleFlotante();
					IconoMuestra.RestablecerImagen();
					break;
			}
			if (Config.UsoEmblemas)
			{
				IconoMuestra.RestablecerImagen();
			}
			Config.UsoEmblemas = false;
		}
		static void RestaurarIcono(object sender, EventArgs e)
		{
			Programa.RestaurarIcono();
		}
		/// <summary>
		/// Ignored while a multi-folder apply is running. The handler detaches itself while it
		/// works, so Config changes or the modal dialog below cannot re-enter it, and then it
		/// reattaches.
		/// </summary>
		void CambioCarpetaDestino(object sender, EventArgs e)
		{
			if (Config.AplicarMulti)
			{
				return;
			}
			Config.OnCambiaCarpetaDestino -= CambioCarpetaDestino;
			// With permissions, Apply and Reset follow Config.CarpetaDestinoValida. Without them,
			// the warning is shown and both buttons stay disabled until a valid destination is
			// picked.
			if (Programa.CarpetaDestinoPermisos())
			{
				Config.CarpetaInvalida = false;
				MostrarIconoCarpetaSinPermisos();
				pbAplicar.Enabled = Config.CarpetaDestinoValida();
				Programa.CambiaEstadoBoton(pbAplicar);
				pbReset.Enabled = pbAplicar.Enabled;
				Programa.CambiaEstadoBoton(pbReset);
			}
			else
			{
				Config.CarpetaInvalida = true;
				Mensaje dialogo = new Mensaje(Cadenas.CustomFolder_SinPermiso, Config.ColorTitulo, MessageBoxButtons.OK);
				dialogo.ShowDialog();
				MostrarIconoCarpetaSinPermisos();
				pbAplicar.Enabled = false;
				Programa.CambiaEstadoBoton(pbAplicar);
				pbReset.Enabled = false;
				Programa.CambiaEstadoBoton(pbReset);
			}
			Config.OnCambiaCarpetaDestino += CambioCarpetaDestino;
		}
		static void AbrirIconos(object sender, EventArgs e)
		{
			Iconos.Toggle();
		}
		/// <summary>
		/// Keeps button states in step with the panel now open. Each panel leaves only its own
		/// button enabled and stops RGB edits by detaching SeleccionaColorRgb. Ninguno re-enables
		/// everything except Rotate, which depends on RotarEnabled. It reattaches the RGB handler
		/// only when no personal icon is in use.
		/// </summary>
		void AbrirCerrarPaneles(object sender, EventArgs e)
		{
			switch (Config.PanelAbierto)
			{
				case Config.EnumPaneles.Ninguno:
					pbConfig.Enabled = true;
					pbIconos.Enabled = true;
					pbEmblemas.Enabled = true;
					pbPaletas.Enabled = true;
					pbFlotantes.Enabled = true;
					pbIzquierda.Enabled = true;
					pbDerecha.Enabled = true;

					ColoresMuestra.AlternarEdicionRgb(true);
					ColoresMuestra.ColorR.Focus();
					if (IconoPredefinido.RotarEnabled)
					{
						pbRotar.Enabled = true;
					}
					if (Config.IconoPersonal == Config.EnumSiNo.No)
					{
						ColoresMuestra.OnCambiaColorRgb += SeleccionaColorRgb;
					}
					break;
				case Config.EnumPaneles.Config:
					pbConfig.Enabled = true;
					pbIconos.Enabled = false;
					pbEmblemas.Enabled = false;
					pbFlotantes.Enabled = false;
					pbRotar.Enabled = false;
					pbIzquierda.Enabled = false;
					pbPaletas.Enabled = false;
					pbDerecha.Enabled = false;

					ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
					ColoresMuestra.AlternarEdicionRgb(false);
					break;
				case Config.EnumPaneles.Iconos:
					pbConfig.Enabled = false;
					pbIconos.Enabled = true;
					pbEmblemas.Enabled = false;
					pbFlotantes.Enabled = false;
					pbRotar.Enabled = false;
					pbPaletas.Enabled = false;
					pbIzquierda.Enabled = false;
					pbDerecha.Enabled = false;

					ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
					ColoresMuestra.AlternarEdicionRgb(false);
					break;
				case Config.EnumPaneles.Emblemas:
					pbConfig.Enabled = false;
					pbIconos.Enabled = false;
					pbFlotantes.Enabled = false;
					pbEmblemas.Enabled = true;
					pbRotar.Enabled = false;
					pbPaletas.Enabled = false;
					pbIzquierda.Enabled = false;
					pbDerecha.Enabled = false;

					ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
					ColoresMuestra.AlternarEdicionRgb(false);
					break;
				case Config.EnumPaneles.Flotante:
					pbConfig.Enabled = false;
					pbIconos.Enabled = false;
					pbFlotantes.Enabled = true;
					pbEmblemas.Enabled = false;
					pbRotar.Enabled = false;
					pbIzquierda.Enabled = false;
					pbDerecha.Enabled = false;
					pbPaletas.Enabled = false;

					ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
					ColoresMuestra.AlternarEdicionRgb(false);
					break;
			}
			// Runs for all eight buttons whatever the case, so their look always matches the
			// Enabled values just set.
			Programa.CambiaEstadoBoton(pbConfig);
			Programa.CambiaEstadoBoton(pbIconos);
			Programa.CambiaEstadoBoton(pbFlotantes);
			Programa.CambiaEstadoBoton(pbEmblemas);
			Programa.CambiaEstadoBoton(pbRotar);
			Programa.CambiaEstadoBoton(pbPaletas);
			Programa.CambiaEstadoBoton(pbIzquierda);
			Programa.CambiaEstadoBoton(pbDerecha);
		}
		static void AbrirEmblemas(object sender, EventArgs e)
		{
			// EsFlotante is set before the toggle, so the emblem panel opens in the right mode.
			IconoMuestra.EsFlotante = false;
			Emblemas.Toggle();
		}
		static void AbrirEmblemaFlotante(object sender, EventArgs e)
		{
			IconoMuestra.EsFlotante = true;
			Emblemas.ToggleFlotante();
		}
		void AbrirCarpetas(object sender, EventArgs e)
		{
			Programa.AbrirMultiCarpeta(_multicarpetas, this);
		}
		void MostrarMultiCarpeta(object sender, EventArgs e)
		{
			_multicarpetas = Programa.UsarMultiCarpeta();
			_multicarpetas.Redibujar(this);
		}
		/// <summary>
		/// Close raises FormClosing, and with it CerrarFormulario, before Application.Exit. Any
		/// exception is logged under this method's name instead of propagating.
		/// </summary>
		void CerrarAplicacion(object sender, EventArgs ev)
		{
			try
			{
				Close();
				Application.Exit();
			}
			catch (Exception e)
			{
				Log.EscribirError(System.Reflection.MethodBase.GetCurrentMethod()?.Name, e.ToString());
			}
		}
		static void AlternaColorTab(object sender, EventArgs e)
		{
			Programa.CambiaColorIcono(Config.ColorPrincipal, Config.EsSolapa == 1 ? Config.ColorSecundario : Config.ColorPrincipal);
		}
		/// <summary>
		/// The check address is the configured base URL with the current version appended.
		/// </summary>
		static void BuscarActualizaciones(object sender, EventArgs e)
		{
			Programa.NavegarHacia(Config.UrlCheckVersion + Config.Version);
		}
		static void AbrirWeb(object sender, EventArgs e)
		{
			Programa.NavegarHacia(Config.Url);
		}
		/// <summary>
		/// Mirrors FormGotFocus with the same two conditions, so attach and detach counts stay
		/// balanced even when both conditions hold. Removing a delegate that is not subscribed does
		/// nothing.
		/// </summary>
		void FormLostFocus(object sender, EventArgs e)
		{
			if (Config.IconoPersonal == Config.EnumSiNo.Si)
			{
				ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
			}
			if (Config.ArchivoImagen)
			{
				ColoresMuestra.OnCambiaColorRgb -= SeleccionaColorRgb;
			}
		}
		void FormGotFocus(object sender, EventArgs e)
		{
			if (Config.IconoPersonal == Config.EnumSiNo.Si)
			{
				ColoresMuestra.OnCambiaColorRgb += SeleccionaColorRgb;
			}
			if (Config.ArchivoImagen)
			{
				ColoresMuestra.OnCambiaColorRgb += SeleccionaColorRgb;
			}
		}
		void MostrarIconoCarpetaSinPermisos()
		{
			pbErrorCarpeta.Visible = Config.CarpetaInvalida;
		}
		/// <summary>
		/// Changing the style also changes whether a secondary colour is allowed, so that flag is
		/// recomputed before SeteaIconoPredeterminado uses it.
		/// </summary>
		void EstiloSiguiente(object sender, EventArgs e)
		{
			IconoPredefinido.Estilo = Programa.EstiloSiguiente(IconoPredefinido.Estilo);
			Config.AdmiteColorSecundario = IconoPredefinido.AdmiteColorSecundario();
			SeteaIconoPredeterminado();
		}
		void EstiloAnterior(object sender, EventArgs e)
		{
			IconoPredefinido.Estilo = Programa.EstiloAnterior(IconoPredefinido.Estilo);
			Config.AdmiteColorSecundario = IconoPredefinido.AdmiteColorSecundario();
			SeteaIconoPredeterminado();
		}
		/// <summary>
		/// Saves the new style, redraws the built-in icon and only then copies it into the sample.
		/// It then resets the rotation mode and button, and recolours using the same tab-mode
		/// colour rule as at startup. Last, it updates the tooltip and colour indicator.
		/// </summary>
		void SeteaIconoPredeterminado()
		{
			Config.IdIconoPredefinido = IconoPredefinido.Estilo;
			Config.ModoRotado = IconoPredefinido.ObtenerModoInicial();
			IconoPredefinido.Redibujar();
			IconoMuestra.ImagenIcono = IconoPredefinido.Icono;
			IconoMuestra.Color = Config.ColorFondoMuestra;
			IconoMuestra.Redibujar();
			pbRotar.Enabled = IconoPredefinido.RotarEnabled;
			Config.ModoRotado = IconoPredefinido.ObtenerModoInicial();
			Programa.ModoRotado = Config.ModoRotado;
			Programa.CambiaEstadoBoton(pbRotar);
			Programa.ReseteaImagenes();
			Programa.CambiaColorIcono(Config.ColorPrincipal, Config.EsSolapa == 1 ? Config.ColorSecundario : Config.ColorPrincipal);
			IconoMuestra.SetToolTipNombreIcono(Config.NombreTemplateIcono);
			SeteaIndicadorColor();
			if (!Config.AdmiteColorSecundario)
			{
				ColoresMuestra.ToggleColor(null, null);
			}
		}
		/// <summary>
		/// Shortcut from the RGB or multi-folder panels. It does nothing while pbPaletas is
		/// disabled, so an open panel blocks it the same way it blocks the button.
		/// </summary>
		void PaletaRgb(object sender, EventArgs e)
		{
			if (pbPaletas.Enabled)
			{
				CambiarPaleta(null, null);
			}
		}
		/// <summary>
		/// Same guard as PaletaRgb, tied to the Rotate button's Enabled state.
		/// </summary>
		void RotarRgb(object sender, EventArgs e)
		{
			if (pbRotar.Enabled)
			{
				Programa.RotarImagen(Config.EsSolapa == 1);
			}
		}
		void CarpetasRgb(object sender, EventArgs e)
		{
			Programa.AbrirMultiCarpeta(_multicarpetas, this);
		}
		/// <summary>
		/// In tab mode the tab colour indicator is selected; otherwise the main colour indicator
		/// is.
		/// </summary>
		static void SeteaIndicadorColor()
		{
			if (Config.EsSolapa == 1)
			{
				ColoresMuestra.ToggleColorTab(null, null);
				return;
			}
			ColoresMuestra.ToggleColor(null, null);
		}
		
		static void AbrirTutorial(object sender, EventArgs e)
		{
			Programa.NavegarHacia(Config.UrlTutorial);
		}

		void TemplateAnterior(object sender, EventArgs e)
		{
			EstiloAnterior(sender, e);
		}

		void TemplateSiguiente(object sender, EventArgs e)
		{
			EstiloSiguiente(sender, e);
		}

		/// <summary>
		/// A theme id of 0 removes the background. Any other id loads the resource named "Theme"
		/// plus the id; for example, 3 loads "Theme3". Unlike the colour handlers, both folder
		/// panels are refreshed with this form passed in.
		/// </summary>
		void TemaSiguiente(object sender, EventArgs e)
		{
			int tema = Config.TemaSiguiente();
			BackgroundImage = tema == 0 ? null : (Image)Resources.ResourceManager.GetObject("Theme" + tema);
			_multicarpetas.Actualizar(this);
			_carpetasNube.Actualizar(this);
			Refresh();
		}

		/// <summary>
		/// Applies the saved Config.IdTema with the same 0-means-none rule, without advancing the
		/// theme.
		/// </summary>
		void TemaActual()
		{
			BackgroundImage = Config.IdTema == 0 ? null : (Image)Resources.ResourceManager.GetObject("Theme" + Config.IdTema);
			Refresh();
		}

		void AbrirCarpetasNube(object sender, EventArgs e)
		{
			Programa.AbrirMultiCarpetaSinc(_carpetasNube, this);
		}
		/// <summary>
		/// Builds the sync panel, then loads every saved entry of Config.ListaCarpetasSinc into it,
		/// using each entry's path and icon.
		/// </summary>
		void MostrarCarpetasNube(object sender, EventArgs e)
		{
			_carpetasNube = Programa.UsarMultiCarpetaSinc();
			_carpetasNube.Redibujar(this);
			foreach (ElementoCarpetaSinc o in Config.ListaCarpetasSinc)
			{
				_carpetasNube.CargarNube(o.Camino, o.Icono);
			}
		}
		/// <summary>
		/// Runs every 6000 ms and does nothing when ModoPortable is 0. Otherwise it refreshes the
		/// cloud-folder icons.
		/// </summary>
		void TimerCloud(object sender, EventArgs e)
		{
			if (Config.ModoPortable == 0)
			{
				return;
			}
			Programa.ActualizaIconosCarpetasCloud();
		}

		private void MenuContextual(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// e.Location is in client coordinates, so it is converted to screen coordinates to
				// open the menu under the cursor.
				contextMenuPrincipal.Show(PointToScreen(e.Location));
			}
		}

		void MenuGuiaUsuario(object sender, EventArgs e)
		{
			Programa.NavegarHacia(Config.UrlTutorial);
		}

		void MenuWebSite(object sender, EventArgs e)
		{
			Programa.NavegarHacia(Config.Url);
		}

		void AbrirGaleria(object sender, EventArgs e)
		{
			Galeria.Pagina(Config.CarpetaAplicacion);
		}

		static void OnOver(object sender, EventArgs e)
		{
			Programa.OnOver(sender, e);
		}

		static void OnLeave(object sender, EventArgs e)
		{
			Programa.OnLeave(sender, e);
		}

		/// <summary>
		/// BordesRedondeados 1 gives an 18 px corner square and any other value gives 1 px, which
		/// is almost square. Four arcs go clockwise from the top-left at 180°. On an 800 × 500
		/// form, the top-right arc's box starts at x = 782. The path is disposed once the Region
		/// has been built from it.
		/// </summary>
		void CambioBordes(object sender, EventArgs e)
		{
			int cornerEdge = Config.BordesRedondeados == 1 ? 18 : 1;
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			GraphicsPath graphPath = new GraphicsPath();
			graphPath.AddArc(rect.X, rect.Y, cornerEdge, cornerEdge, 180, 90);
			graphPath.AddArc(rect.X + rect.Width - cornerEdge, rect.Y, cornerEdge, cornerEdge, 270, 90);
			graphPath.AddArc(rect.X + rect.Width - cornerEdge, rect.Y + rect.Height - cornerEdge, cornerEdge, cornerEdge, 0, 90);
			graphPath.AddArc(rect.X, rect.Y + rect.Height - cornerEdge, cornerEdge, cornerEdge, 90, 90);
			graphPath.CloseAllFigures();
			Region = new Region(graphPath);
			graphPath.Dispose();
		}

		/// <summary>
		/// Presets 1 to 6 each write background, sample, main and tab colours, plus palette, tab
		/// mode, built-in icon and rotation mode. Theme is set to 0. Any other number changes none
		/// of these, but the rest of the method still runs. Open panels are closed through their
		/// own toggles before the new look is applied, and the result is saved.
		/// </summary>
		public void EstablecerPreset(int preset)
		{
			switch (preset)
			{
				case 1:
					Config.ColorFondo = Color.FromArgb(222, 222, 222);
					Config.ColorFondoMuestra = Color.FromArgb(211, 211, 211);
					Config.ColorPrincipal = Color.FromArgb(173, 173, 173);
					Config.ColorSecundario = Color.FromArgb(255, 162, 170);
					Config.IdPaleta = 5;
					Config.IdTema = 0;
					Config.EsSolapa = 1;
					Config.IdIconoPredefinido = 1;
					Config.ModoRotado = IconoPredefinido.ModoRotado(1);
					break;
				case 2:
					Config.ColorFondo = Color.FromArgb(255, 255, 255);
					Config.ColorFondoMuestra = Color.FromArgb(250, 250, 250);
					Config.ColorPrincipal = Color.FromArgb(255, 154, 162);
					Config.ColorSecundario = Color.FromArgb(31, 73, 125);
					Config.IdPaleta = 5;
					Config.IdTema = 0;
					Config.EsSolapa = 1;
					Config.IdIconoPredefinido = 1;
					Config.ModoRotado = IconoPredefinido.ModoRotado(1);
					break;
				case 3:
					Config.ColorFondo = Color.FromArgb(246, 220, 214);
					Config.ColorFondoMuestra = Color.FromArgb(251, 195, 188);
					Config.ColorPrincipal = Color.FromArgb(247, 163, 153);
					Config.ColorSecundario = Color.FromArgb(169, 183, 183);
					Config.IdPaleta = 4;
					Config.IdTema = 0;
					Config.EsSolapa = 0;
					Config.IdIconoPredefinido = 1;
					Config.ModoRotado = IconoPredefinido.ModoRotado(1);
					break;
				case 4:
					Config.ColorFondo = Color.FromArgb(255, 214, 125);
					Config.ColorFondoMuestra = Color.FromArgb(255, 140, 133);
					Config.ColorPrincipal = Color.FromArgb(231, 217, 206);
					Config.ColorSecundario = Color.FromArgb(180, 180, 180);
					Config.IdPaleta = 1;
					Config.IdTema = 0;
					Config.EsSolapa = 1;
					Config.IdIconoPredefinido = 2;
					Config.ModoRotado = IconoPredefinido.ModoRotado(1);
					break;
				case 5:
					Config.ColorFondo = Color.FromArgb(217, 217, 217);
					Config.ColorFondoMuestra = Color.FromArgb(215, 215, 215);
					Config.ColorPrincipal = Color.FromArgb(251, 195, 188);
					Config.ColorSecundario = Color.FromArgb(199, 206, 234);
					Config.IdPaleta = 5;
					Config.IdTema = 0;
					Config.EsSolapa = 1;
					Config.IdIconoPredefinido = 2;
					Config.ModoRotado = IconoPredefinido.ModoRotado(1);
					break;
				case 6:
					Config.ColorFondo = Color.FromArgb(255, 226, 112);
					Config.ColorFondoMuestra = Color.FromArgb(75, 75, 75);
					Config.ColorPrincipal = Color.FromArgb(65, 65, 65);
					Config.ColorSecundario = Color.FromArgb(247, 201, 53);
					Config.IdPaleta = 4;
					Config.IdTema = 0;
					Config.EsSolapa = 1;
					Config.IdIconoPredefinido = 5;
					Config.ModoRotado = IconoPredefinido.ModoRotado(0);
					break;
			}

			// Each open panel is closed with its own toggle, the same call that opened it, so the
			// button states are updated again through AbrirCerrarPaneles.
			if (Config.PanelAbierto == Config.EnumPaneles.Config)
			{
				Config.Toggle();
			}
			if (Config.PanelAbierto == Config.EnumPaneles.Emblemas)
			{
				Emblemas.Toggle();
			}
			if (Config.PanelAbierto == Config.EnumPaneles.Flotante)
			{
				Emblemas.ToggleFlotante();
			}
			if (Config.PanelAbierto == Config.EnumPaneles.Iconos)
			{
				Iconos.Toggle();
			}

			// true recolours the form background and false recolours the sample area, the same
			// split the colour-picker handlers use.
			Programa.CambiarColorGui(this, true, Config.ColorFondo);
			Programa.CambiarColorGui(this, false, Config.ColorFondoMuestra);
			Programa.PaletaActual = Config.IdPaleta;
			ColoresMuestra.PanelColor.BackColor = Config.ColorPrincipal;
			// The parameterless overload rebuilds the palette at Programa.PaletaActual without
			// advancing it.
			CambiarPaleta();
			ColoresMuestra.PanelColorTab.BackColor = Config.ColorSecundario;
			SeteaIndicadorColor();
			IconoPredefinido.Estilo = Config.IdIconoPredefinido;
			Programa.ModoRotado = Config.ModoRotado;
			Config.AdmiteColorSecundario = IconoPredefinido.AdmiteColorSecundario();
			// Preset 6 is the only one that uses icon style 5 and rotation mode 0, and it leaves
			// Rotate disabled.
			pbRotar.Enabled = preset != 6;
			Programa.CambiaEstadoBoton(pbRotar);
			// The panel colours were just set from Config. As at startup, the tab colour is used
			// as the second colour only in tab mode; preset 3, with EsSolapa 0, gives a
			// single-colour icon.
			Programa.CambiaColorIcono(ColoresMuestra.PanelColor.BackColor,Config.EsSolapa == 1 ? ColoresMuestra.PanelColorTab.BackColor : ColoresMuestra.PanelColor.BackColor);
			Config.GuardarConfiguracion();
		}

		/// <summary>
		/// Swaps the palette control for the one at Programa.PaletaActual, with the same detach,
		/// hide, rebuild and reattach steps as the click handler, but without moving to the next
		/// id.
		/// </summary>
		void CambiarPaleta()
		{
			_paletaEnUso.OnSeleccionaColor -= SeleccionaColorPaleta;
			_paletaEnUso.OnSeleccionaColorTab -= SeleccionaColorPaletaTab;
			_paletaEnUso.OnSeleccionaColorFondo -= SeleccionaColorFondoColoresPaleta;
			_paletaEnUso.OnSeleccionaColorMuestraFondo -= SeleccionaColorMuestraFondoColoresPaleta;
			_paletaEnUso.Hide();
			_paletaEnUso = Programa.UsarColoresPaleta(this, Paletas.DevolverPaleta(Programa.PaletaActual));
			_paletaEnUso.OnSeleccionaColor += SeleccionaColorPaleta;
			_paletaEnUso.OnSeleccionaColorTab += SeleccionaColorPaletaTab;
			_paletaEnUso.OnSeleccionaColorFondo += SeleccionaColorFondoColoresPaleta;
			_paletaEnUso.OnSeleccionaColorMuestraFondo += SeleccionaColorMuestraFondoColoresPaleta;
			Config.IdPaleta = Programa.PaletaActual;
		}

		/// <summary>
		/// Steps through presets 1 to 6: Skin 6 wraps to 1, and Skin 2 becomes 3. It then applies
		/// that preset and reloads the theme image, since the preset sets IdTema to 0.
		/// </summary>
		void CambiarEsquemaColores(object sender, EventArgs e)
		{
			if (Config.Skin == 6)
			{
				Config.Skin = 1;
			}
			else
			{
				Config.Skin++;
			}
			EstablecerPreset(Config.Skin);
			_multicarpetas.Actualizar(null);
			TemaActual();
		}

		/// <summary>
		/// Disposes the components container, which owns the cloud timer and the context menu, then
		/// the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls at their form-relative positions; AsignaMetodosEventos later moves
		/// the panel children. Besides layout, it wires the timer Tick, the menu items, the gallery
		/// and skin Click events and the form's drag MouseDown. Controls added first sit highest in
		/// z-order, so pbSkin is on top and pictureBoxBanner is at the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.linkLabelUpdate = new System.Windows.Forms.LinkLabel();
			this.etiquetaVersion = new System.Windows.Forms.Label();
			this.pbAyuda = new System.Windows.Forms.PictureBox();
			this.pbRotar = new System.Windows.Forms.PictureBox();
			this.pbPaletas = new System.Windows.Forms.PictureBox();
			this.pbCarpetas = new System.Windows.Forms.PictureBox();
			this.pbReset = new System.Windows.Forms.PictureBox();
			this.pbDerecha = new System.Windows.Forms.PictureBox();
			this.pbIzquierda = new System.Windows.Forms.PictureBox();
			this.pbErrorCarpeta = new System.Windows.Forms.PictureBox();
			this.pbWeb = new System.Windows.Forms.PictureBox();
			this.pbActualizar = new System.Windows.Forms.PictureBox();
			this.pbIconos = new System.Windows.Forms.PictureBox();
			this.pbFlotantes = new System.Windows.Forms.PictureBox();
			this.pbCerrar = new System.Windows.Forms.PictureBox();
			this.pbConfig = new System.Windows.Forms.PictureBox();
			this.pbEmblemas = new System.Windows.Forms.PictureBox();
			this.pbAplicar = new System.Windows.Forms.PictureBox();
			this.pbPanelGrande = new System.Windows.Forms.PictureBox();
			this.pbPanel = new System.Windows.Forms.PictureBox();
			this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
			this.timerCloud = new System.Windows.Forms.Timer(this.components);
			this.contextMenuPrincipal = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuFolderSinc = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUserGuide = new System.Windows.Forms.ToolStripMenuItem();
			this.menuWebSite = new System.Windows.Forms.ToolStripMenuItem();
			this.pbGaleria = new System.Windows.Forms.PictureBox();
			this.pbSkin = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbAyuda)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbRotar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPaletas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCarpetas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbReset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDerecha)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIzquierda)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbErrorCarpeta)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbWeb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbActualizar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIconos)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFlotantes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCerrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbConfig)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbEmblemas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAplicar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPanelGrande)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).BeginInit();
			this.contextMenuPrincipal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbGaleria)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbSkin)).BeginInit();
			this.SuspendLayout();
			// 
			// linkLabelUpdate
			// 
			this.linkLabelUpdate.AutoSize = true;
			this.linkLabelUpdate.Location = new System.Drawing.Point(99, 478);
			this.linkLabelUpdate.Name = "linkLabelUpdate";
			this.linkLabelUpdate.Size = new System.Drawing.Size(74, 13);
			this.linkLabelUpdate.TabIndex = 9;
			this.linkLabelUpdate.TabStop = true;
			this.linkLabelUpdate.Text = "nueva version";
			this.linkLabelUpdate.Visible = false;
			this.linkLabelUpdate.VisitedLinkColor = System.Drawing.Color.Black;
			// 
			// etiquetaVersion
			// 
			this.etiquetaVersion.BackColor = System.Drawing.Color.Transparent;
			this.etiquetaVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.etiquetaVersion.Location = new System.Drawing.Point(32, 388);
			this.etiquetaVersion.Name = "etiquetaVersion";
			this.etiquetaVersion.Size = new System.Drawing.Size(33, 17);
			this.etiquetaVersion.TabIndex = 17;
			this.etiquetaVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pbAyuda
			// 
			this.pbAyuda.BackColor = System.Drawing.Color.Transparent;
			this.pbAyuda.BackgroundImage = global::CustomFolder3.Properties.Resources.pngAyuda;
			this.pbAyuda.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbAyuda.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbAyuda.Location = new System.Drawing.Point(729, 7);
			this.pbAyuda.Name = "pbAyuda";
			this.pbAyuda.Size = new System.Drawing.Size(25, 25);
			this.pbAyuda.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbAyuda.TabIndex = 36;
			this.pbAyuda.TabStop = false;
			// 
			// pbRotar
			// 
			this.pbRotar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngRotar;
			this.pbRotar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbRotar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbRotar.Location = new System.Drawing.Point(509, 15);
			this.pbRotar.Name = "pbRotar";
			this.pbRotar.Size = new System.Drawing.Size(30, 30);
			this.pbRotar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbRotar.TabIndex = 25;
			this.pbRotar.TabStop = false;
			// 
			// pbPaletas
			// 
			this.pbPaletas.BackgroundImage = global::CustomFolder3.Properties.Resources.pngPaletas;
			this.pbPaletas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbPaletas.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbPaletas.Location = new System.Drawing.Point(479, 15);
			this.pbPaletas.Name = "pbPaletas";
			this.pbPaletas.Size = new System.Drawing.Size(30, 30);
			this.pbPaletas.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbPaletas.TabIndex = 24;
			this.pbPaletas.TabStop = false;
			// 
			// pbCarpetas
			// 
			this.pbCarpetas.BackgroundImage = global::CustomFolder3.Properties.Resources.pngCarpetas;
			this.pbCarpetas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbCarpetas.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbCarpetas.Location = new System.Drawing.Point(449, 15);
			this.pbCarpetas.Name = "pbCarpetas";
			this.pbCarpetas.Size = new System.Drawing.Size(30, 30);
			this.pbCarpetas.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbCarpetas.TabIndex = 23;
			this.pbCarpetas.TabStop = false;
			// 
			// pbReset
			// 
			this.pbReset.BackgroundImage = global::CustomFolder3.Properties.Resources.pngReset;
			this.pbReset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbReset.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbReset.Enabled = false;
			this.pbReset.Location = new System.Drawing.Point(539, 15);
			this.pbReset.Name = "pbReset";
			this.pbReset.Size = new System.Drawing.Size(30, 30);
			this.pbReset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbReset.TabIndex = 21;
			this.pbReset.TabStop = false;
			// 
			// pbDerecha
			// 
			this.pbDerecha.BackColor = System.Drawing.Color.Transparent;
			this.pbDerecha.BackgroundImage = global::CustomFolder3.Properties.Resources.pngDerecha;
			this.pbDerecha.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbDerecha.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbDerecha.Location = new System.Drawing.Point(131, 15);
			this.pbDerecha.Name = "pbDerecha";
			this.pbDerecha.Size = new System.Drawing.Size(25, 25);
			this.pbDerecha.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbDerecha.TabIndex = 33;
			this.pbDerecha.TabStop = false;
			// 
			// pbIzquierda
			// 
			this.pbIzquierda.BackColor = System.Drawing.Color.Transparent;
			this.pbIzquierda.BackgroundImage = global::CustomFolder3.Properties.Resources.pngIzquierda;
			this.pbIzquierda.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbIzquierda.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbIzquierda.Location = new System.Drawing.Point(106, 15);
			this.pbIzquierda.Name = "pbIzquierda";
			this.pbIzquierda.Size = new System.Drawing.Size(25, 25);
			this.pbIzquierda.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbIzquierda.TabIndex = 32;
			this.pbIzquierda.TabStop = false;
			// 
			// pbErrorCarpeta
			// 
			this.pbErrorCarpeta.BackColor = System.Drawing.Color.Transparent;
			this.pbErrorCarpeta.BackgroundImage = global::CustomFolder3.Properties.Resources.carpetaSinPermisos;
			this.pbErrorCarpeta.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbErrorCarpeta.Location = new System.Drawing.Point(76, 58);
			this.pbErrorCarpeta.Name = "pbErrorCarpeta";
			this.pbErrorCarpeta.Size = new System.Drawing.Size(20, 20);
			this.pbErrorCarpeta.TabIndex = 31;
			this.pbErrorCarpeta.TabStop = false;
			this.pbErrorCarpeta.Visible = false;
			// 
			// pbWeb
			// 
			this.pbWeb.BackColor = System.Drawing.Color.Transparent;
			this.pbWeb.BackgroundImage = global::CustomFolder3.Properties.Resources.pngWeb;
			this.pbWeb.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbWeb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbWeb.Location = new System.Drawing.Point(648, 7);
			this.pbWeb.Name = "pbWeb";
			this.pbWeb.Size = new System.Drawing.Size(25, 25);
			this.pbWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbWeb.TabIndex = 29;
			this.pbWeb.TabStop = false;
			// 
			// pbActualizar
			// 
			this.pbActualizar.BackColor = System.Drawing.Color.Transparent;
			this.pbActualizar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngActualizar;
			this.pbActualizar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbActualizar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbActualizar.Location = new System.Drawing.Point(675, 7);
			this.pbActualizar.Name = "pbActualizar";
			this.pbActualizar.Size = new System.Drawing.Size(25, 25);
			this.pbActualizar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbActualizar.TabIndex = 28;
			this.pbActualizar.TabStop = false;
			// 
			// pbIconos
			// 
			this.pbIconos.BackColor = System.Drawing.Color.Transparent;
			this.pbIconos.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbIconos.BackgroundImage")));
			this.pbIconos.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbIconos.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbIconos.Location = new System.Drawing.Point(235, 8);
			this.pbIconos.Name = "pbIconos";
			this.pbIconos.Size = new System.Drawing.Size(35, 35);
			this.pbIconos.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbIconos.TabIndex = 27;
			this.pbIconos.TabStop = false;
			// 
			// pbFlotantes
			// 
			this.pbFlotantes.BackColor = System.Drawing.Color.Transparent;
			this.pbFlotantes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbFlotantes.BackgroundImage")));
			this.pbFlotantes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbFlotantes.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbFlotantes.Location = new System.Drawing.Point(316, 8);
			this.pbFlotantes.Name = "pbFlotantes";
			this.pbFlotantes.Size = new System.Drawing.Size(35, 35);
			this.pbFlotantes.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbFlotantes.TabIndex = 26;
			this.pbFlotantes.TabStop = false;
			// 
			// pbCerrar
			// 
			this.pbCerrar.BackColor = System.Drawing.Color.Transparent;
			this.pbCerrar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngCerrar;
			this.pbCerrar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbCerrar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbCerrar.Location = new System.Drawing.Point(769, 4);
			this.pbCerrar.Name = "pbCerrar";
			this.pbCerrar.Size = new System.Drawing.Size(25, 25);
			this.pbCerrar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbCerrar.TabIndex = 22;
			this.pbCerrar.TabStop = false;
			// 
			// pbConfig
			// 
			this.pbConfig.BackColor = System.Drawing.Color.Transparent;
			this.pbConfig.BackgroundImage = global::CustomFolder3.Properties.Resources.pngConfig;
			this.pbConfig.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbConfig.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbConfig.Location = new System.Drawing.Point(702, 7);
			this.pbConfig.Name = "pbConfig";
			this.pbConfig.Size = new System.Drawing.Size(25, 25);
			this.pbConfig.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbConfig.TabIndex = 20;
			this.pbConfig.TabStop = false;
			// 
			// pbEmblemas
			// 
			this.pbEmblemas.BackColor = System.Drawing.Color.Transparent;
			this.pbEmblemas.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbEmblemas.BackgroundImage")));
			this.pbEmblemas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbEmblemas.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbEmblemas.Location = new System.Drawing.Point(275, 8);
			this.pbEmblemas.Name = "pbEmblemas";
			this.pbEmblemas.Size = new System.Drawing.Size(35, 35);
			this.pbEmblemas.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbEmblemas.TabIndex = 19;
			this.pbEmblemas.TabStop = false;
			// 
			// pbAplicar
			// 
			this.pbAplicar.BackColor = System.Drawing.Color.Transparent;
			this.pbAplicar.BackgroundImage = global::CustomFolder3.Properties.Resources.pngAplicar;
			this.pbAplicar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbAplicar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbAplicar.Enabled = false;
			this.pbAplicar.Location = new System.Drawing.Point(168, 8);
			this.pbAplicar.Name = "pbAplicar";
			this.pbAplicar.Size = new System.Drawing.Size(45, 45);
			this.pbAplicar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbAplicar.TabIndex = 18;
			this.pbAplicar.TabStop = false;
			// 
			// pbPanelGrande
			// 
			this.pbPanelGrande.BackColor = System.Drawing.Color.Transparent;
			this.pbPanelGrande.BackgroundImage = global::CustomFolder3.Properties.Resources.pngPanelGrande;
			this.pbPanelGrande.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pbPanelGrande.ErrorImage = null;
			this.pbPanelGrande.Location = new System.Drawing.Point(102, 2);
			this.pbPanelGrande.Name = "pbPanelGrande";
			this.pbPanelGrande.Size = new System.Drawing.Size(297, 66);
			this.pbPanelGrande.TabIndex = 34;
			this.pbPanelGrande.TabStop = false;
			// 
			// pbPanel
			// 
			this.pbPanel.BackColor = System.Drawing.Color.Transparent;
			this.pbPanel.BackgroundImage = global::CustomFolder3.Properties.Resources.pngPanel;
			this.pbPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbPanel.Location = new System.Drawing.Point(396, -8);
			this.pbPanel.Name = "pbPanel";
			this.pbPanel.Size = new System.Drawing.Size(224, 76);
			this.pbPanel.TabIndex = 35;
			this.pbPanel.TabStop = false;
			// 
			// pictureBoxBanner
			// 
			this.pictureBoxBanner.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxBanner.BackgroundImage = global::CustomFolder3.Properties.Resources.BannerV2;
			this.pictureBoxBanner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBoxBanner.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.pictureBoxBanner.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxBanner.Name = "pictureBoxBanner";
			this.pictureBoxBanner.Size = new System.Drawing.Size(100, 390);
			this.pictureBoxBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxBanner.TabIndex = 5;
			this.pictureBoxBanner.TabStop = false;
			// 
			// timerCloud
			// 
			this.timerCloud.Interval = 6000;
			this.timerCloud.Tick += new System.EventHandler(this.TimerCloud);
			// 
			// contextMenuPrincipal
			// 
			this.contextMenuPrincipal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFolderSinc,
            this.menuUserGuide,
            this.menuWebSite});
			this.contextMenuPrincipal.Name = "contextMenuPrincipal";
			this.contextMenuPrincipal.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.contextMenuPrincipal.Size = new System.Drawing.Size(147, 70);
			// 
			// menuFolderSinc
			// 
			this.menuFolderSinc.Image = global::CustomFolder3.Properties.Resources.pngMenuSinc;
			this.menuFolderSinc.Name = "menuFolderSinc";
			this.menuFolderSinc.Size = new System.Drawing.Size(146, 22);
			this.menuFolderSinc.Text = "Folders sinc";
			this.menuFolderSinc.Click += new System.EventHandler(this.AbrirCarpetasNube);
			// 
			// menuUserGuide
			// 
			this.menuUserGuide.Image = global::CustomFolder3.Properties.Resources.pngMenuAyuda;
			this.menuUserGuide.Name = "menuUserGuide";
			this.menuUserGuide.Size = new System.Drawing.Size(146, 22);
			this.menuUserGuide.Text = "User guide";
			this.menuUserGuide.Click += new System.EventHandler(this.MenuGuiaUsuario);
			// 
			// menuWebSite
			// 
			this.menuWebSite.Image = global::CustomFolder3.Properties.Resources.pngMenuWeb;
			this.menuWebSite.Name = "menuWebSite";
			this.menuWebSite.Size = new System.Drawing.Size(146, 22);
			this.menuWebSite.Text = "Northwind Labs";
			this.menuWebSite.Click += new System.EventHandler(this.MenuWebSite);
			// 
			// pbGaleria
			// 
			this.pbGaleria.BackColor = System.Drawing.Color.Transparent;
			this.pbGaleria.BackgroundImage = global::CustomFolder3.Properties.Resources.pngGaleria;
			this.pbGaleria.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbGaleria.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbGaleria.Location = new System.Drawing.Point(748, 35);
			this.pbGaleria.Name = "pbGaleria";
			this.pbGaleria.Size = new System.Drawing.Size(30, 30);
			this.pbGaleria.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbGaleria.TabIndex = 37;
			this.pbGaleria.TabStop = false;
			this.pbGaleria.Click += new System.EventHandler(this.AbrirGaleria);
			// 
			// pbSkin
			// 
			this.pbSkin.BackColor = System.Drawing.Color.Transparent;
			this.pbSkin.BackgroundImage = global::CustomFolder3.Properties.Resources.skin;
			this.pbSkin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbSkin.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbSkin.Location = new System.Drawing.Point(722, 38);
			this.pbSkin.Name = "pbSkin";
			this.pbSkin.Size = new System.Drawing.Size(20, 20);
			this.pbSkin.TabIndex = 39;
			this.pbSkin.TabStop = false;
			this.pbSkin.Click += new System.EventHandler(this.CambiarEsquemaColores);
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.Controls.Add(this.pbSkin);
			this.Controls.Add(this.pbGaleria);
			this.Controls.Add(this.pbAyuda);
			this.Controls.Add(this.pbRotar);
			this.Controls.Add(this.pbPaletas);
			this.Controls.Add(this.pbCarpetas);
			this.Controls.Add(this.pbReset);
			this.Controls.Add(this.pbDerecha);
			this.Controls.Add(this.pbIzquierda);
			this.Controls.Add(this.pbErrorCarpeta);
			this.Controls.Add(this.pbWeb);
			this.Controls.Add(this.pbActualizar);
			this.Controls.Add(this.pbIconos);
			this.Controls.Add(this.pbFlotantes);
			this.Controls.Add(this.pbCerrar);
			this.Controls.Add(this.pbConfig);
			this.Controls.Add(this.pbEmblemas);
			this.Controls.Add(this.pbAplicar);
			this.Controls.Add(this.etiquetaVersion);
			this.Controls.Add(this.linkLabelUpdate);
			this.Controls.Add(this.pbPanelGrande);
			this.Controls.Add(this.pbPanel);
			this.Controls.Add(this.pictureBoxBanner);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CustomFolder";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrastrarVentana);
			((System.ComponentModel.ISupportInitialize)(this.pbAyuda)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbRotar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPaletas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCarpetas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbReset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDerecha)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIzquierda)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbErrorCarpeta)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbWeb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbActualizar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIconos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFlotantes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCerrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbConfig)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbEmblemas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbAplicar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPanelGrande)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).EndInit();
			this.contextMenuPrincipal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbGaleria)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbSkin)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
