/*
 * Builds and wires a panel with three masked text boxes for red, green and blue, two clickable
 * swatches (a wide main one and a narrow tab one) and a small indicator image that marks which
 * swatch is being edited. Config.EsSolapa is the shared state that chooses that swatch: the fields
 * are filled from it, and written back to it when a field loses focus, after which
 * OnCambiaColorRgb is raised. Inicializar must run once to set layout and handlers; Redibujar then
 * places the controls inside PanelMuestra, using the position, size and label strings the caller
 * set beforehand. Typing in the fields lets digits through and turns space and some letters into
 * swatch toggles or public events for other parts of the program.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CustomFolder3.Properties;

#endregion

namespace CustomFolder3;

/// <summary>
/// Clase que controla la sección de muestra de color en RGB
/// </summary>
internal static class ColoresMuestra
{
    /// <summary>
    /// Dimensiones del panel de la sección de muestra de color en RGB
    /// </summary>
    private static readonly Size PanelColorDimensiones = new(100, 49);
    /// <summary>
    /// The tab swatch is 30 wide at x = 0, so it ends at x = 30, just left of the main swatch,
    /// which starts at x = 33 and is 100 wide.
    /// </summary>
    private static readonly Size PanelColorTabDimensiones = new(30, 49);

    /// <summary>
    /// Ubicación del panel de la sección de muestra de color en RGB
    /// </summary>
    private static readonly Point PanelColorUbicacion = new(33, 10);
    private static readonly Point PanelColorTabUbicacion = new(0, 10);
    /// <summary>
    /// Read only by Redibujar, so these must be set before it is called.
    /// </summary>
    public static Size PanelMuestraDimensiones { get; set; }
    public static Point PanelMuestraUbicacion { get; set; }

    /// <summary>
    /// Copied into the labels only in Redibujar; a change made afterwards shows up at the next
    /// Redibujar.
    /// </summary>
    public static string CadenaRojo { get; set; }
    public static string CadenaVerde { get; set; }
    public static string CadenaAzul { get; set; }

    /// <summary>
    /// X positions of the indicator: 12 falls over the tab swatch (0 to 30) and 80 over the main
    /// swatch (33 to 133); UbicarIndicador picks one from Config.EsSolapa.
    /// </summary>
    private static readonly Point IndicadorColorTab = new(12, 0);
    private static readonly Point IndicadorColor = new(80, 0);

    private const char Espacio = ' ';
    /// <summary>
    /// Each position accepts one digit, so a field holds at most three digits and values up to 999
    /// can be typed, which is why CargarColorRgbPanel clamps to 255.
    /// </summary>
    private const string Mascara = "000";
    /// <summary>
    /// Width applied to the three fields in Redibujar.
    /// </summary>
    private const int AnchoColorRgb = 65;
    /// <summary>
    /// Inicializa los controles del panel para color RGB
    /// </summary>
    public static void Inicializar()
    {
        PanelColorRgb.Size = new Size(100, 90);
        PanelColorRgb.Location = new Point(33, 55);

        EtiquetaColorR.Location = new Point(20, 12);
        EtiquetaColorG.Location = new Point(20, 37);
        EtiquetaColorB.Location = new Point(20, 62);

        EtiquetaColorR.Width = 12;
        EtiquetaColorG.Width = 12;
        EtiquetaColorB.Width = 12;

        ColorR.Location = new Point(35, 10);
        ColorG.Location = new Point(35, 35);
        ColorB.Location = new Point(35, 60);

        ColorR.MaxLength = 3;
        ColorG.MaxLength = 3;
        ColorB.MaxLength = 3;

        // Only the red field gets the KeyDown handler, so the Ctrl+F1 shortcut works only while
        // that field has focus.
        ColorR.KeyPress += IngresarEnteros;
        ColorR.KeyDown += MostrarConfig;
        ColorG.KeyPress += IngresarEnteros;
        ColorB.KeyPress += IngresarEnteros;


        // The swatch is updated when a field loses focus, not on each keystroke.
        ColorR.LostFocus += CargarColorRgbPanel;
        ColorG.LostFocus += CargarColorRgbPanel;
        ColorB.LostFocus += CargarColorRgbPanel;

        // Selecting all on focus lets a typed value replace the old one.
        ColorR.GotFocus += SeleccionarCampo;
        ColorG.GotFocus += SeleccionarCampo;
        ColorB.GotFocus += SeleccionarCampo;

        // Blank prompt positions show as spaces; a typed space never reaches the mask because
        // IngresarEnteros handles it first.
        ColorR.PromptChar = Espacio;
        ColorG.PromptChar = Espacio;
        ColorB.PromptChar = Espacio;

        ColorR.Mask = Mascara;
        ColorG.Mask = Mascara;
        ColorB.Mask = Mascara;

        ColorR.TextAlign = HorizontalAlignment.Center;
        ColorG.TextAlign = HorizontalAlignment.Center;
        ColorB.TextAlign = HorizontalAlignment.Center;
        // Clicking a swatch makes it the edit target, the same as pressing space.
        PanelColorTab.Click += ToggleColorTab;
        PanelColor.Click += ToggleColor;

        Indicador.Image = Resources.indicador;
        Indicador.SizeMode = PictureBoxSizeMode.StretchImage;
        Indicador.Size = new Size(6, 6);
        // Places the indicator and fills the fields from the swatch chosen by the current
        // Config.EsSolapa.
        UbicarIndicador();
        CargarColorRgbValor();
    }
    private static void MostrarConfig(object sender, KeyEventArgs e)
    {
        switch (e.Modifiers)
        {
            // Ctrl+F1 appends the current configuration text to the log through Log.EscribirError.
            case Keys.Control when e.KeyCode == Keys.F1:
                Log.EscribirError(Environment.NewLine, Environment.NewLine + Config.ObtenerConfiguracion());
                break;
            case Keys.Return:
                SendKeys.Send("{TAB}");
                break;
        }
    }
    /// <summary>
    /// Dibuja el panel con colores en formato RGB
    /// </summary>
    public static void Redibujar()
    {
        ColorR.Width = AnchoColorRgb;
        ColorG.Width = AnchoColorRgb;
        ColorB.Width = AnchoColorRgb;
        PanelColorRgb.Controls.Add(EtiquetaColorR);
        PanelColorRgb.Controls.Add(EtiquetaColorG);
        PanelColorRgb.Controls.Add(EtiquetaColorB);
        PanelColorRgb.Controls.Add(ColorR);
        PanelColorRgb.Controls.Add(ColorG);
        PanelColorRgb.Controls.Add(ColorB);

        PanelMuestra.Location = PanelMuestraUbicacion;
        PanelMuestra.Size = PanelMuestraDimensiones;
        PanelMuestra.Controls.Add(PanelColor);
        PanelMuestra.Controls.Add(PanelColorTab);
        PanelMuestra.Controls.Add(PanelColorRgb);
        PanelMuestra.Controls.Add(Indicador);
        PanelColor.Size = PanelColorDimensiones;
        PanelColor.Location = PanelColorUbicacion;
        PanelColorTab.Size = PanelColorTabDimensiones;
        PanelColorTab.Location = PanelColorTabUbicacion;
        EtiquetaColorR.Text = CadenaRojo;
        EtiquetaColorG.Text = CadenaVerde;
        EtiquetaColorB.Text = CadenaAzul;
        // Refreshes the fields from the swatch, then focuses the red field, which triggers
        // SeleccionarCampo and selects its text.
        CargarColorRgbValor();
        ColorR.Focus();
    }
    /// <summary>
    /// Permite únicamente el ingreso de caracteres numéricos en los campos de color RGB y <see cref="Keys.Return"/> tecla de tabulador
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private static void IngresarEnteros(object sender, KeyPressEventArgs e)
    {
        char cambiarPaleta = 'C';
        char cambiarRotacion = 'V';
        char abrirCarpetasRgb = 'F';
        // Keys.Return is 13, the same code as the carriage return character that Enter produces in
        // KeyPress.
        short keyNuevaLinea = Convert.ToInt16(Keys.Return);
        char keyTab = Convert.ToChar(Keys.Tab);
        char KeyTemplateAnterior = 'Z';
        char KeyTemplateSiguiente = 'X';
        char KeyTemaSiguiente = 'T';

        // Enter is turned into a Tab, so focus moves to the next control and the field's LostFocus
        // validation runs.
        if (e.KeyChar == keyNuevaLinea)
        {
            SendKeys.Send(keyTab.ToString());
            e.Handled = true;
            return;
        }
        // Backspace and other control characters, as well as digits, are left for the mask to
        // handle.
        if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
        {
            return;
        }

        // Space switches the edit target: when the tab swatch is active it returns to the main
        // one, otherwise it tries the tab swatch, and ToggleColorTab does nothing if a secondary
        // color is not supported.
        if (e.KeyChar == Espacio)
        {
            if (Config.EsSolapa == 1)
            {
                ToggleColor(null,null);
            }
            else
            {
                ToggleColorTab(null,null);
            }
            e.Handled = true;
            return;
        }

        // Letters are compared after ToUpper, so 'c' and 'C' both raise the palette event.
        if (char.ToUpper(e.KeyChar) == cambiarPaleta)
        {
            EventoCambiaPaleta(null);
            e.Handled = true;
            return;
        }
        
        if (char.ToUpper(e.KeyChar) == cambiarRotacion)
        {
            EventoCambiaRotacion(null);
            e.Handled = true;
            return;
        }
        if (char.ToUpper(e.KeyChar) == abrirCarpetasRgb)
        {
            EventoAbreCarpetasRgb(null);
            e.Handled = true;
            return;
        }

        // Z, X and T raise their events and then fall through to the final line, which discards
        // the key like any other unrecognised character.
        if (char.ToUpper(e.KeyChar) == KeyTemplateAnterior)
        {
            EventoTemplateAnterior(null);
        }

        if (char.ToUpper(e.KeyChar) == KeyTemplateSiguiente)
        {
            EventoTemplateSiguiente(null);
        }

        if (char.ToUpper(e.KeyChar) == KeyTemaSiguiente)
        {
            EventoTemaSiguiente(null);
        }
        
        e.Handled = true;
    }

    /// <summary>
    /// Asigna el color al picturebox Color usado como muestra del color seleccionado.
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    [SuppressMessage("ReSharper", "HeapView.BoxingAllocation")]
    private static void CargarColorRgbPanel(object sender, EventArgs e)
    {
        // The handler is attached only to the three MaskedTextBox fields, so the cast holds for
        // them.
        var campo = (MaskedTextBox)sender;
        // An empty field keeps focus and gets the error background; the swatch and the event are
        // left untouched.
        if (string.IsNullOrEmpty(campo.Text))
        {
            campo.Focus();
            campo.BackColor = ColorError;
            return;
        }
        int valor;

        try
        {
            valor = int.Parse(campo.Text);
        }
        catch (Exception ex)
        {
            campo.Focus();
            campo.BackColor = ColorError;
            return;
        }

        // A parsable value clears any earlier error background.
        campo.BackColor = Color.White;

        try
        {
            // Example: typing 300 sets the text to "255", so the swatch is built with 255 for that
            // channel.
            if (valor > 255)
            {
                campo.Text = "255";
            }

            if (Config.EsSolapa == 1)
            {
                // All three fields are parsed again here; if another field is empty or invalid,
                // int.Parse throws, the error is logged and no event is raised.
                PanelColorTab.BackColor = Color.FromArgb(int.Parse(ColorR.Text), int.Parse(ColorG.Text), int.Parse(ColorB.Text));
            }
            else
            {
                PanelColor.BackColor = Color.FromArgb(int.Parse(ColorR.Text), int.Parse(ColorG.Text), int.Parse(ColorB.Text));
            }
            // Raised only after the swatch has been updated, so subscribers can read its new
            // BackColor.
            EventoCambiaColor(null);
        }
        catch (Exception ex)
        {
            EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
        }
    }
    /// <summary>
    /// Se carga el valor del panel RGB correspondiente al manejo del color al correspondiente
    /// </summary>
    internal static void CargarColorRgbValor()
    {
        // 0 reads the main swatch; any other value reads the tab swatch.
        if (Config.EsSolapa == 0)
        {
            ColorR.Text = PanelColor.BackColor.R.ToString();
            ColorG.Text = PanelColor.BackColor.G.ToString();
            ColorB.Text = PanelColor.BackColor.B.ToString();
        }
        else
        {
            ColorR.Text = PanelColorTab.BackColor.R.ToString();
            ColorG.Text = PanelColorTab.BackColor.G.ToString();
            ColorB.Text = PanelColorTab.BackColor.B.ToString();
        }
    }
    /// <summary>
    /// Selecciona el campo para permitir ingresar el nuevo valor sin borrar el anterior manualmente
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private static void SeleccionarCampo(object sender, EventArgs e)
    {
        ((MaskedTextBox)sender).SelectAll();
    }
    public static void SetToolTip(ToolTip tooltip, MaskedTextBox maskedTextBox, string texto)
    {
        tooltip.SetToolTip(maskedTextBox, texto);
    }
    /// <summary>
    /// Builds the color from the current field texts. It throws if a field is empty or not numeric,
    /// and Color.FromArgb throws for a value above 255 that has not yet been clamped on leaving the
    /// field.
    /// </summary>
    public static Color GetColorActual()
    { 
        return Color.FromArgb(int.Parse(ColorR.Text), int.Parse(ColorG.Text), int.Parse(ColorB.Text));
    }
    /// <summary>
    /// Every raiser passes EventArgs.Empty as the sender and e, which is null from all callers
    /// here, as the event data, so subscribers cannot use either to find the source.
    /// </summary>
    private static void EventoCambiaColor(EventArgs e)
    {
        OnCambiaColorRgb?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoAlternarColorTab(EventArgs e)
    {
        OnAlternarColorTab?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoCambiaPaleta(EventArgs e)
    {
        OnCambiaPaletaRgb?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoCambiaRotacion(EventArgs e)
    {
        OnCambiaRotacionRgb?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoAbreCarpetasRgb(EventArgs e)
    {
        OnCarpetasRgb?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoTemplateAnterior(EventArgs? e)
    {
        OnTemplateAnterior?.Invoke(EventArgs.Empty, e);
    }
    private static void EventoTemplateSiguiente(EventArgs? e)
    {
        OnTemplateSiguiente?.Invoke(EventArgs.Empty, e);
    }
    
    private static void EventoTemaSiguiente(EventArgs? e)
    {
        OnTemaSiguiente?.Invoke(EventArgs.Empty, e);
    }

    /// <summary>
    /// Metodo que maneja la escritura de errores en el log
    /// </summary>
    /// <param name="metodo">Parametro que reciba el nombre del metodo donde se produce la excepcion</param>
    /// <param name="error">Parametro que recibe el error producido</param>
    private static void EscribirErroresLog(string? metodo, string error)
    {
        Log.EscribirError(metodo, error);
    }
    
    /// <summary>
    /// Every control is a single static instance created once, so a later Redibujar works on the
    /// same objects.
    /// </summary>
    public static Panel PanelMuestra { get; } = new();
    private static Panel PanelColorRgb { get; } = new();

    public static MaskedTextBox ColorR { get; } = new();
    public static MaskedTextBox ColorG { get; } = new();
    public static MaskedTextBox ColorB { get; } = new();

    /// <summary>
    /// Background for an invalid field; CargarColorRgbPanel sets it back to white once the text
    /// parses.
    /// </summary>
    public static Color ColorError { get; set; } = Color.FromArgb(255, 244, 213);

    public static ToolTip ToolTipColorR { get; } = new();
    public static ToolTip ToolTipColorG { get; } = new();
    public static ToolTip ToolTipColorB { get; } = new();

    public static Label EtiquetaColorR { get; } = new();
    public static Label EtiquetaColorG { get; } = new();
    public static Label EtiquetaColorB { get; } = new();
    public static Panel PanelColorTab { get; } = new();
    public static Panel PanelColor { get; } = new();
    
    private static readonly PictureBox Indicador = new();
    /// <summary>
    /// Order matters: the flag changes first, so the indicator and the refilled fields match the
    /// new target before subscribers are notified.
    /// </summary>
    public static void ToggleColor(object? sender,EventArgs? e)
    {
        Config.EsSolapa = 0;
        UbicarIndicador();
        CargarColorRgbValor();
        EventoAlternarColorTab(null);
    }
    public static void ToggleColorTab(object? sender, EventArgs? e)
    {
        // Returns without any change when a secondary color is not supported, so the edit target
        // stays on the main swatch.
        if (!Config.AdmiteColorSecundario) return;
        Config.EsSolapa = 1;
        UbicarIndicador();
        CargarColorRgbValor();
        EventoAlternarColorTab(null);
    }

    public static event EventHandler? OnCambiaColorRgb;
    public static event EventHandler? OnCambiaPaletaRgb;
    public static event EventHandler? OnCambiaRotacionRgb;
    public static event EventHandler? OnAlternarColorTab;
    public static event EventHandler? OnCarpetasRgb;
    public static event EventHandler? OnTemplateAnterior;
    public static event EventHandler? OnTemplateSiguiente;
    public static event EventHandler? OnTemaSiguiente;
    /// <summary>
    /// Enables or disables all three fields together; the swatches stay clickable.
    /// </summary>
    public static void AlternarEdicionRgb(bool valor)
    {
        ColorR.Enabled = valor;
        ColorG.Enabled = valor;
        ColorB.Enabled = valor;
    }
    private static void UbicarIndicador()
    {
        // The indicator moves above whichever swatch Config.EsSolapa selects, with 1 meaning the
        // tab swatch.
        Indicador.Location = Config.EsSolapa == 1 ? IndicadorColorTab : IndicadorColor;
    }
}
