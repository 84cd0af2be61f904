using System;
using System.Windows.Forms;

namespace CustomFolder3
{
    internal class Icono : PictureBox
    {
        private readonly string _camino;


        public Icono( string camino )
        {
            _camino = camino;
            Nombre  = NombreArchivo();
        }


        public string Nombre { get; }


        /// <summary>
        /// Returns the text after the last backslash or slash, so C:\a\b.ico gives b.ico. With
        /// neither, the whole path is returned.
        /// </summary>
        private string NombreArchivo()
        {
            int inicio = _camino.LastIndexOfAny( new[] { '\\', '/' } ) + 1;
            return _camino.Substring( inicio, _camino.Length - inicio );
        }
    }
}
