#region

using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace CustomFolder3;

/// <summary>
/// Clase que controla la sección de colores personalizados
/// </summary>
internal sealed class ColoresPersonales : Panel
{
    private const string NombreControl = "Predefinido";
    /// <summary>
    /// Layout counters used only while the constructor places slots: columna advances across and
    /// linea down.
    /// </summary>
    int columna = 1;
    int linea = 1;
    public Color Color { get; set; }
    public Color[] Colores { get; set; }
    private readonly Color _sinColor = Color.White;
    ///<summary>
    ///Constructor de la clase ColoresPersonales
    ///</summary>
    public ColoresPersonales(int cantidad = 30, int coloresPorLinea = 10, int separacion = 16, int dimension = 13)
    {
        BackColor = Color.Transparent;
        BorderStyle = BorderStyle.None;
        Size = new Size(180, 75);
        // Slots are numbered 1 to cantidad through their Tag, so index 0 of Colores is never used.
        Colores = new Color[cantidad + 1];
        
        try
        {
            for (int i = 1; i <= cantidad; i++)
            {
                // With the defaults, slot 1 sits at (16, 16), slot 10 at (160, 16), slot 11 at
                // (16, 32) and slot 30 at (160, 48). That leaves 3 px between the 13 px squares
                // inside the 180x75 panel.
                Panel btnPredefinido = new()
                {
                    Size = new Size(dimension, dimension), Location = new Point(columna * separacion, linea * separacion), BorderStyle = BorderStyle.FixedSingle,
                    Cursor = Cursors.Hand, Name = NombreControl + i, BackColor = Color.White, Tag = i
                };
                btnPredefinido.Click += UsarColorPersonalizado;
                btnPredefinido.MouseWheel += GuardarColorSlot;
                btnPredefinido.MouseDown += EliminarColorSlot;
                Controls.Add(btnPredefinido);
                columna++;
                // After every coloresPorLinea slots, move down one row and back to the first
                // column.
                if (i % coloresPorLinea == 0)
                {
                    linea++;
                    columna -= coloresPorLinea;
                }
            }
        }
        catch (Exception ex)
        {
            EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
        }
    }

    private bool _botonDerecho;
    private void EliminarColorSlot(object? sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right) return;
        
        var panel = (Panel?)sender;
        if (panel == null) return;
        
        panel.BackColor = _sinColor;
        if (panel.Tag != null) Colores[(int)panel.Tag] = _sinColor;
        
        // WinForms also raises Click after a right-button click, so this flag makes
        // UsarColorPersonalizado skip passing the cleared white on as a pick.
        _botonDerecho = true;
    }

    /// <summary>
    /// Asigna el valor del color personalizado al color de la relleno o resalte
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private void UsarColorPersonalizado(object sender, EventArgs e)
    {
        // Color is set before any event is raised, so handlers can read the picked color from it.
        Color = ((Panel)sender).BackColor;
        if (_botonDerecho)
        {
            _botonDerecho = false;
            return;
        }
        Keys keyData = ModifierKeys;
        // Modifiers must match exactly: combinations such as Ctrl+Shift fall through to the plain
        // pick.
        switch (keyData)
        {
            case Keys.Control:
                EventoCambiaColorFondo(null);
                return;
            case Keys.Shift:
                EventoCambiaColorMuestraFondo(null);
                return;
            case Keys.Alt:
                EventoCambiaColorTab(null);
                return;
        }

        EventoCambiaColor(null);
    }
    private void EventoCambiaColorFondo(EventArgs? e)
    {
        OnSeleccionaColorFondo?.Invoke(EventArgs.Empty, e);
    }
    private void EventoCambiaColorMuestraFondo(EventArgs? e)
    {
        OnSeleccionaColorMuestraFondo?.Invoke(EventArgs.Empty, e);
    }
    private void EventoCambiaColor(EventArgs? e)
    {
        OnSeleccionaColor?.Invoke(EventArgs.Empty, e);
    }
    private void EventoCambiaColorTab(EventArgs? e)
    {
        OnSeleccionaColorTab?.Invoke(EventArgs.Empty, e);
    }

    /// <summary>
    /// Guarda el color actual en el slot; si está activa la solapa guarda el color secundario
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private void GuardarColorSlot(object? sender, MouseEventArgs e)
    {
        Panel? panel = (Panel)sender;
        // Scrolling the mouse wheel over a slot stores the color being edited, using the secondary
        // color when EsSolapa is 1.
        var colorActual = Config.EsSolapa == 1 ? Config.ColorSecundario : Config.ColorPrincipal;
        panel.BackColor = colorActual;
        Colores[(int)panel.Tag] = colorActual;
    }

    /// <summary>
    /// Carga los colores guardados en cada slot
    /// </summary>
    public void CargarColores()
    {
        // Every child is a slot panel added by the constructor, so each Tag is a valid index into
        // Colores.
        foreach (Panel? btn in Controls)
        {
            if (btn != null) btn.BackColor = Colores[(int)btn.Tag];
        }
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
    public event EventHandler? OnSeleccionaColor;
    public event EventHandler? OnSeleccionaColorTab;
    public event EventHandler? OnSeleccionaColorFondo;
    public event EventHandler? OnSeleccionaColorMuestraFondo;
}
