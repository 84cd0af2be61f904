#region

using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Cursor = System.Windows.Forms.Cursor;

#endregion

namespace CustomFolder3;

/// <summary>
/// Clase que controla la sección de rueda de colores
/// </summary>
internal static class ColoresRueda
{
    /// <summary>
    /// Borde del PictureBox
    /// </summary>
    private const BorderStyle Borde = BorderStyle.None;
    /// <summary>
    /// Dimensión del PictureBox
    /// </summary>
    private const int Dimension = 165;
    /// <summary>
    /// Ubicación del PictureBox
    /// </summary>
    private static Point Ubicacion { get; set; }
    /// <summary>
    /// Dibuja el control que contiene la rueda de colores
    /// </summary>
    public static void Redibujar()
    {
        Imagen.Size = new Size(Dimension,Dimension);
        Imagen.BackColor = ColorFondo;
        Imagen.BorderStyle = Borde;
        Imagen.Location = Ubicacion;
        // The image is stretched to 165x165, but GetPixel reads the bitmap at control coordinates.
        // Picks match what is shown only if the resource is 165x165 pixels.
        Imagen.Image = Properties.Resources.RuedaColores;
        Imagen.SizeMode = PictureBoxSizeMode.StretchImage;
    }
    public static void CentrarHorizontal(int ancho, int alto)
    {
        // Centres horizontally only; alto is used directly as the top. For example, a width of 205
        // gives x = (205 - 165) / 2 = 20.
        Ubicacion = new Point((ancho - Dimension) / 2, alto);
        Redibujar();
    }
    ///<summary>
    ///Inicialización de eventos del PictureBox
    ///</summary>
    public static void Inicializar()
    {
        Imagen.MouseDown += SeleccionaColor;
        // On MouseUp, e.Button is still Left, so SeleccionaColor picks once more and sets the clip
        // again. The clip is released by the next MouseMove with no button pressed, which takes
        // the else branch. RestablecerCursor, subscribed after it, only resets the cursor image.
        Imagen.MouseUp += SeleccionaColor;
        Imagen.MouseMove += SeleccionaColor;
        Imagen.MouseUp += RestablecerCursor;
    }
    /// <summary>
    /// Asigna el color en el picturebox Color usado como muestra del color seleccionado.
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private static void SeleccionaColor(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            try
            {
                // While the left button is held, the cursor is confined to the wheel's screen
                // rectangle and every MouseMove raises a new pick.
                Imagen.Cursor = Cursors.Hand;
                // Limite del area libre del cursor
                Cursor.Clip = new Rectangle(Imagen.PointToScreen(Point.Empty), Imagen.Size);
                // Se establece el color de la figura según el color en los pixeles del 
                //PictureBox donde se hace clic con el Mouse
                Color = ImagenRuedaColores.GetPixel(e.X, e.Y);
                // Si el color es otro aparte del 0,0,0,0 se guarda la posición y se notifica el color;
                // en caso contrario se devuelve el cursor a la última posición válida
                if (Color != ColorNeutro)
                {
                    // se actualiza la última posición válida del cursor
                    _puntoCirculo = Imagen.PointToScreen(e.Location);
                    Imagen.Cursor = Cursors.Hand;
                    // Modifiers must match exactly: Ctrl goes to the background, Shift to the
                    // sample background and Alt to the tab color, while combinations fall to the
                    // plain pick. Color is already set for handlers to read.
                    switch (Control.ModifierKeys)
                    {
                        case Keys.Control:
                            EventoCambiaColorFondo(null);
                            break;
                        case Keys.Shift:
                            EventoCambiaColorFondoMuestra(null);
                            break;
                        case Keys.Alt:
                            EventoCambiaColorTab(null);
                            break;
                        default:
                            AsignaColor();
                            break;
                    }
                }
                else
                //Se evita el desplazamiento en el cursor
                {
                    // A transparent pixel outside the wheel sends the cursor back to the last
                    // valid point, so dragging cannot leave the colored disc.
                    // Before any valid pick, that point is the wheel's centre.
                    Cursor.Position = _puntoCirculo.IsEmpty
                        ? Imagen.PointToScreen(new Point(Imagen.Width / 2, Imagen.Height / 2))
                        : _puntoCirculo;
                }
            }
            catch (Exception ex)
            {
                // A point outside the bitmap makes GetPixel throw, and that is only logged.
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }
        else
        {
            // Any other button, or a move with no button, releases the clip and restores the
            // arrow.
            Imagen.Cursor = Cursors.Arrow;
            Cursor.Clip = Rectangle.Empty;
        }
    }
    /// <summary>
    /// Se asigna el valor del color en el picturebox usado como muestra del color seleccionado.
    /// </summary>
    private static void AsignaColor()
    {
        EventoCambiaColor(null);
    }
    private static void EventoCambiaColor(EventArgs? e)
    {
        OnCambiaColorRueda?.Invoke(EventArgs.Empty,e);
    }
    private static void EventoCambiaColorFondo(EventArgs? e)
    {
        OnCambiaColorRuedaFondo?.Invoke(EventArgs.Empty,e);
    }
    private static void EventoCambiaColorTab(EventArgs? e)
    {
        OnCambiaColorRuedaTab?.Invoke(EventArgs.Empty,e);
    }
    private static void EventoCambiaColorFondoMuestra(EventArgs? e)
    {
        OnCambiaColorRuedaMuestraFondo?.Invoke(EventArgs.Empty,e);
    }
    /// <summary>
    /// Vuelve a dejar el cursor por defecto
    /// </summary>
    /// <param name="sender">Control objeto del evento</param>
    /// <param name="e">Parámetros del evento</param>
    private static void RestablecerCursor(object sender, MouseEventArgs e)
    {
        Imagen.Cursor = Cursors.Arrow;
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
        /// Color de los píxeles transparentes fuera de la rueda de colores
        /// </summary>
        private static readonly Color ColorNeutro = Color.FromArgb(0, 0, 0, 0);
        /// <summary>
        /// Control PictureBox que contiene la rueda de colores
        /// </summary>
        public static PictureBox Imagen { get; } = new();
        /// <summary>
        /// Color del círculo en la paleta de colores
        /// </summary>
        public static Color Color { get; set; } = Color.White;
    /// <summary>
    /// Color de fondo del control
    /// </summary>
    public static Color ColorFondo { get; set; } = Color.Transparent;
    /// <summary>
    /// Imagen de la rueda de colores
    /// </summary>
    private static readonly Bitmap ImagenRuedaColores = new Bitmap(Properties.Resources.RuedaColores);
    /// <summary>
    /// Punto donde se ubicará el círculo que simulará ser el color usado
    /// </summary>
    private static Point _puntoCirculo;

    /// <summary>
    /// Evento lanzado cuando se cambia el color en la rueda de colores.
    /// </summary>
    public static event EventHandler? OnCambiaColorRueda;
    /// <summary>
    /// Each of these is raised with EventArgs.Empty as the sender and a null e; the picked color is
    /// in Color.
    /// </summary>
    public static event EventHandler? OnCambiaColorRuedaTab;
    public static event EventHandler? OnCambiaColorRuedaMuestraFondo;
    public static event EventHandler? OnCambiaColorRuedaFondo;
}
