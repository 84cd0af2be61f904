namespace CustomFolder3
{
    /// <summary>
    /// Clase que maneja las propiedades para las traducciones
    /// </summary>
    internal class Clave
    {
        /// <summary>
        /// Valor de la propiedad
        /// </summary>
        public string Valor { set; get; }

        /// <summary>
        /// Llave de la propiedad
        /// </summary>
        public string Key { get; set; }
    }
}
