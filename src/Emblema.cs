using System.Windows.Forms;

namespace CustomFolder3
{
    internal class Emblema : PictureBox
    {
        private readonly string _camino;

        public Emblema(string camino) {
            _camino = camino;
            Nombre = NombreArchivo();
        }

        public string Nombre { get; }

        /// <summary>
        /// Returns the text after the last backslash or slash, so "C:\a\b.png" gives "b.png". A path
        /// without either is returned whole, and a null path throws.
        /// </summary>
        private string NombreArchivo() {
            var punto = _camino.LastIndexOfAny(new[] { '\\', '/' }) + 1;
            return _camino.Substring(punto, _camino.Length - punto);
        }
    }
}
