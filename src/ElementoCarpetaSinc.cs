/*
 * Holds a folder path and its icon, and derives the folder's own name from that path.
 */
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace CustomFolder3
{
    class ElementoCarpetaSinc
    {
        public ElementoCarpetaSinc(string camino, string icono)
        {
            Icono = icono;
            Camino = camino;
            // The added backslash makes GetDirectoryName return the whole path, so
            // "C:\Fotos\Viaje" gives "Viaje".
            Carpeta = Path.GetFileName(Path.GetDirectoryName(camino + "\\"));
        }
        public string Camino { get; set; }
        public string Icono { get; set; }
        public string Carpeta { get; set; }
    }
}
