/*
 * Builds a grid of clickable color swatches inside a transparent panel of fixed size, with an
 * optional gray caption above them. Each swatch is a small Panel whose BackColor is the color. A
 * click stores that color in Color and then raises one of four events, chosen by the modifier key
 * held at that moment. Handlers receive EventArgs.Empty as sender and null as arguments, so they
 * read the choice from the Color property of the palette they subscribed to. Errors during
 * construction are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CustomFolder3
{
    public sealed class ColoresPaleta : Panel
    {
        public Color Color { get; private set; }
        private Label NombrePaleta { get; }
        public ToolTip ToolTipNombrePaleta { get; } = new ToolTip();
        /// <summary>
        /// Grid cell counters in units of separacion, starting at cell 1,1; the constructor moves
        /// them as it places each swatch.
        /// </summary>
        private readonly int _columna = 1;
        private readonly int _linea = 1;
        private const string NombreControl = "Paleta";

        public ColoresPaleta(IReadOnlyList<Color> colores, int coloresPorLinea = 10, int separacion = 15, int dimension = 14, string nombrePaleta = null)
        {
            BackColor = Color.Transparent;
            BorderStyle = BorderStyle.None;
            Size = new Size(180, 75);
            try
            {
                if (nombrePaleta != null) {
                    NombrePaleta = new Label {
                        Text = nombrePaleta,
                        ForeColor =  Color.FromArgb(120,120,120),
                        Location = new Point(separacion, 0),
                        Height = 8,
                        AutoSize = true,
                        BorderStyle = BorderStyle.None,
                        TextAlign = ContentAlignment.MiddleLeft
                    };
                    Controls.Add(NombrePaleta);
                }

                // Starts at index 1, so colores[0] gets no swatch. With the defaults (10 per row,
                // separacion 15), i=1 sits at (15,15) and i=10 at (150,15). Since 10 % 10 is 0,
                // the row then advances and the column drops back to 1, so i=11 sits at (15,30).
                for (var i = 1; i < colores.Count; i++) {
                    var elementColor = new Panel
                    {
                        Size = new Size(dimension, dimension),
                        Location =  new Point(_columna * separacion, _linea * separacion),
                        BorderStyle = BorderStyle.FixedSingle,
                        Cursor = Cursors.Hand,
                        BackColor = colores[i],
                        Name = NombreControl + i
                    };
                    elementColor.Click += SeleccionarColorPaleta;
                    Controls.Add(elementColor);
                    
                    _columna++;
                    // A coloresPorLinea of zero throws DivideByZeroException here, after the first
                    // swatch was already added; the catch logs it.
                    if (i % coloresPorLinea != 0) continue;
                    _linea++;
                    _columna -= coloresPorLinea;
                }
            }
            catch (Exception ex)
            {
                EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        private void SeleccionarColorPaleta(object sender, EventArgs e)
        {
            Color = ((Panel)sender).BackColor;

            // Matches the exact set of modifiers, so Ctrl+Shift or any other combination falls to
            // the default event.
            switch (ModifierKeys)
            {
                case Keys.Control:
                    EventoCambiaColorFondo(null);
                    break;
                case Keys.Shift:
                    EventoCambiaColorMuestraFondo(null);
                    break;
                case Keys.Alt:
                    EventoCambiaColorTab(null);
                    break;
                default:
                    EventoCambiaColor(null);
                    break;
            }
        }

        public event EventHandler OnSeleccionaColor;
        public event EventHandler OnSeleccionaColorTab;
        public event EventHandler OnSeleccionaColorMuestraFondo;
        public event EventHandler OnSeleccionaColorFondo;

        private void EventoCambiaColorMuestraFondo(EventArgs e)
        {
            OnSeleccionaColorMuestraFondo?.Invoke(EventArgs.Empty, e);
        }

        private void EventoCambiaColorFondo(EventArgs e)
        {
            OnSeleccionaColorFondo?.Invoke(EventArgs.Empty, e);
        }

        private void EventoCambiaColor(EventArgs e)
        {
            OnSeleccionaColor?.Invoke(EventArgs.Empty, e);
        }

        private void EventoCambiaColorTab(EventArgs e)
        {
            OnSeleccionaColorTab?.Invoke(EventArgs.Empty, e);
        }

        private static void EscribirErroresLog(string metodo, string error)
        {
            Log.EscribirError(metodo, error);
        } 
    }
}
