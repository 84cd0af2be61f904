using System;
using System.Windows.Forms;
using CustomFolder3.Properties;
using static System.IO.Path;
using static System.Linq.Enumerable;
using Padding = System.Windows.Forms.Padding;
using Size = System.Drawing.Size;

namespace CustomFolder3
{
    /// <summary>
    ///     Clase que gestiona los elementos que representan cada carpeta mostrada en la segunda ventana
    /// </summary>
    internal class Carpeta : Control
    {
        private readonly string _destino;

        /// <summary>
        ///     Panel que representa la minuatura de una carpeta
        /// </summary>
        public Panel PanelCarpeta { get; }

        /// <summary>
        ///     Se genera al construir el segundo panel que muestra las carpetas en la lista
        /// </summary>
        /// <param name="carpeta"></param>
        /// <param name="camino"></param>
        public Carpeta(string carpeta, string camino)
        {
            PanelCarpeta = new Panel
            {
                Size = new Size(195, 52),
                BorderStyle = BorderStyle.None,
                Padding = new Padding(8, 2, 5, 2)
            };

            // Names longer than 22 characters are cut to the first 22. The full path stays in the
            // tooltip.
            var labelName = new Label
            {
                Text = carpeta.Length > 22 ? carpeta.Substring(0, 22) : carpeta,
                Size = new Size(140, 15),
                Location = new System.Drawing.Point(38, 17),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };

            // Mini foto de la carpeta
            var imagenCarpeta = new PictureBox
            {
                Image = Resources.pngCarpetas,
                Size = new Size(32, 32),
                Visible = true,
                SizeMode = PictureBoxSizeMode.StretchImage,
                Margin = new Padding(5),
                Padding = new Padding(0),
                Location = new System.Drawing.Point(0, 10)
            };

            // Icono para quitar la carpeta de la lista
            var imagenCerrar = new PictureBox
            {
                Image = Resources.BotonCerrar,
                Size = new Size(20, 20),
                Visible = true,
                SizeMode = PictureBoxSizeMode.StretchImage,
                Margin = new Padding(2),
                Padding = new Padding(0),
                Location = new System.Drawing.Point(165, 2),
                Cursor = Cursors.Hand
            };

            imagenCerrar.Click += EliminarCarpetaLista;

            PanelCarpeta.Margin = new Padding(8, 2, 5, 2);

            // ToolTip mostrar detalle del destino
            var mToolTip = new ToolTip();
            mToolTip.SetToolTip(imagenCarpeta, camino);
            mToolTip.SetToolTip(labelName, camino);
            mToolTip.SetToolTip(PanelCarpeta, camino);
            // The tooltip goes when the item is removed or the list is cleared.
            Disposed += (s, e) => mToolTip.Dispose();
            PanelCarpeta.Disposed += (s, e) => mToolTip.Dispose();

            _destino = camino;
            PanelCarpeta.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            PanelCarpeta.SendToBack();
            imagenCarpeta.BringToFront();
            labelName.BringToFront();

            // The first control added sits on top. The close button (x 165–185, y 2–22) overlaps
            // the label (x 38–178, y 17–32), so adding it first keeps it above the label and
            // clickable.
            PanelCarpeta.Controls.Add(imagenCerrar);
            PanelCarpeta.Controls.Add(imagenCarpeta);
            PanelCarpeta.Controls.Add(labelName);
        }

        /// <summary>
        ///     Evento que recibe la petición de eliminar este objeto
        /// </summary>
        public static event EventHandler OnEliminaCarpeta;

        /// <summary>
        ///     Lanzada al solicitar la eliminación de este elemento de la lista
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EliminarCarpetaLista(object sender, EventArgs e)
        {
            // _destino is the key into Config.ListaCarpetas, so it must stay the same camino
            // passed to the constructor.
            Config.ListaCarpetas.Remove(_destino);
            PanelCarpeta.Hide();
            // PanelCarpeta is not a child of this control, so it is hidden explicitly before this
            // control is disposed.
            Dispose();
            EventoEliminaCarpeta(null);
        }

        /// <summary>
        ///     Se lanza en cada item eliminado
        /// </summary>
        /// <param name="e"></param>
        private static void EventoEliminaCarpeta(EventArgs e)
        {
            // The event is static, so every subscriber hears about removals from any item. The
            // sender is EventArgs.Empty, not this item, and the arguments are null.
            OnEliminaCarpeta?.Invoke(EventArgs.Empty, e);
        }
    }
}
