using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static System.IO.Path;
using static System.Windows.Forms.Cursors;
using static System.Windows.Forms.PictureBoxSizeMode;
using static System.Windows.Forms.ToolTip;
using CustomFolder3.Properties;
using Padding = System.Windows.Forms.Padding;
using Size = System.Drawing.Size;

namespace CustomFolder3
{
    /// <summary>
    ///     Clase que gestiona los elementos que representan cada carpeta mostrada en la segunda ventana para carpetas sincronizadas
    /// </summary>
    internal class CarpetaSinc : Control
    {
        private readonly string _destino;
        

        /// <summary>
        ///     Panel que representa la minuatura de una carpeta
        /// </summary>
        public Panel PanelCarpeta { get; }

        /// <summary>
        ///     Se genera al construir el segundo panel que muestra las carpetas en la lista
        /// </summary>
        /// <param name="camino"></param>
        /// <param name="icono"></param>
        public CarpetaSinc(string camino, string icono)
        {
            PanelCarpeta = new Panel
            {
                Size = new Size(195, 52),
                BorderStyle = BorderStyle.None,
                Padding = new Padding(8, 2, 5, 2)
            };

            // Appending a backslash and taking the directory name only drops that separator, so
            // GetFileName returns the last folder name: "D:\Fotos\Viaje" gives "Viaje".
            var carpeta = GetFileName(GetDirectoryName(camino + "\\"));

            // The label shows at most 22 characters. A null name is left as null.
            var labelName = new Label
            {
                Text = carpeta != null && carpeta.Length > 22 ? carpeta.Substring(0, 22) : carpeta,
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
                SizeMode = StretchImage,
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
                SizeMode = StretchImage,
                Margin = new Padding(2),
                Padding = new Padding(0),
                Location = new System.Drawing.Point(165, 2),
                Cursor = Hand
            };

            imagenCerrar.Click += EliminarCarpetaLista;

            PanelCarpeta.Margin = new Padding(8, 2, 5, 2);

            // ToolTip mostrar detalle del destino
            var tPanelToolTip = new ToolTip();
            // The tooltip shows the icon, not the folder path.
            tPanelToolTip.SetToolTip(imagenCarpeta, icono);
            tPanelToolTip.SetToolTip(labelName, icono);
            tPanelToolTip.SetToolTip(PanelCarpeta, icono);
            // The tooltip goes when the item is removed.
            Disposed += (s, e) => tPanelToolTip.Dispose();

            _destino = camino;
            PanelCarpeta.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            PanelCarpeta.SendToBack();
            imagenCarpeta.BringToFront();
            labelName.BringToFront();

            // As in Carpeta, the close button is added first so it stays above the label it
            // overlaps.
            PanelCarpeta.Controls.Add(imagenCerrar);
            PanelCarpeta.Controls.Add(imagenCarpeta);
            PanelCarpeta.Controls.Add(labelName);
        }

        /// <summary>
        ///     Evento que recibe la petición de eliminar este objeto
        /// </summary>
        public static event EventHandler OnEliminaCarpetaSinc;

        /// <summary>
        ///     Lanzada al solicitar la eliminación de este elemento de la lista
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EliminarCarpetaLista(object sender, EventArgs e)
        {
            ElementoCarpetaSinc carpeta = null;
            // Where is lazy. The loop below runs it before Remove, so the list is not changed
            // while it is being enumerated. When several entries share the path, only the last one
            // is removed; when none does, null is passed to Remove.
            var coincidencias = Config.ListaCarpetasSinc.Where(elementoEliminar => elementoEliminar.Camino.Equals(_destino));

            foreach (var item in coincidencias) carpeta = item;

            Config.ListaCarpetasSinc.Remove(carpeta);

            PanelCarpeta.Hide();
            Dispose();
            EventoEliminaCarpeta(null);
        }

        /// <summary>
        ///     Se lanza en cada item eliminado
        /// </summary>
        /// <param name="e"></param>
        private static void EventoEliminaCarpeta(EventArgs e)
        {
            // The event is static. The sender is EventArgs.Empty and the arguments are null, so
            // handlers cannot tell which item was removed.
            OnEliminaCarpetaSinc?.Invoke(EventArgs.Empty, e);
        }
    }
}
