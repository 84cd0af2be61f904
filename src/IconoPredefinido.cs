/*
 * Describes the five built-in folder templates chosen by Estilo: it loads the template image from
 * resources and, per style, gives a display name, the area where a dropped image is placed and
 * which rotations are allowed. Redibujar must run after Estilo changes, since it refreshes those
 * values and copies the name, size and location into Config. Rotation is handled as an index into
 * a table of four plain rotations.
 */
using System.Drawing;
using CustomFolder3.Properties;

namespace CustomFolder3;

internal static class IconoPredefinido
{
    /// <summary>
    /// Indices 0 to 3 are 0, 90, 180 and 270 degrees, never flipped.
    /// </summary>
    private static readonly RotateFlipType[] ModosRotados =
    {
        RotateFlipType.RotateNoneFlipNone, RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate180FlipNone,
        RotateFlipType.Rotate270FlipNone
    };

    private const string Predefinido = "Predefinido";
    public static bool RotarEnabled { get; private set; } = true;

    public static string NombreIcono { get; private set; } = "";

    public static Image? Icono { get; private set; }

    public static int Estilo { get; set; }

    public static Point UbicacionImagenArrastrada { get; set; }

    public static Size DimensionesImagenArrastrada { get; set; }

    public static void Redibujar()
    {
        // The resource name is the prefix plus the style number, so Estilo 2 loads "Predefinido2".
        Icono = (Image)Resources.ResourceManager.GetObject(Predefinido + Estilo)!;
        EstablecerValoresIcono();
    }

    public static RotateFlipType ModoRotado(int modo)
    {
        // modo must be 0 to 3; any other value throws IndexOutOfRangeException.
        return ModosRotados[modo];
    }

    public static RotateFlipType ObtenerModoRotadoSiguiente(RotateFlipType modoRotado)
    {
        // A mode missing from the table, such as any flip, counts as index 0.
        var indice = ObtenerIndiceModoRotado(modoRotado);

        switch (Estilo)
        {
            // Style 1 cycles through 0, 90 and 180 degrees; styles 2 and 3 alternate between 0 and
            // 90; styles 4 and 5 always return no rotation and turn rotating off. Any other Estilo
            // leaves the index as found.
            case 1:
                if (indice == 2) indice = 0;
                else indice++;
                RotarEnabled = true;
                break;
            case 2:
                if (indice == 1) indice = 0;
                else indice++;
                RotarEnabled = true;
                break;
            case 3:
                if (indice == 1) indice = 0;
                else indice++;
                RotarEnabled = true;
                break;
            case 4:
                indice = 0;
                RotarEnabled = false;
                break;
            case 5:
                indice = 0;
                RotarEnabled = false;
                break;
        }

        return ModosRotados[indice];
    }

    private static void EstablecerValoresIcono()
    {
        switch (Estilo)
        {
            case 1:
                RotarEnabled = true;
                NombreIcono = "Classic";
                DimensionesImagenArrastrada = new Size(256, 256);
                UbicacionImagenArrastrada = new Point(0, 0);
                break;
            case 2:
                RotarEnabled = true;
                NombreIcono = "Paper";
                DimensionesImagenArrastrada = new Size(256, 256);
                UbicacionImagenArrastrada = new Point(0, 0);
                break;
            case 3:
                RotarEnabled = true;
                NombreIcono = "Steel";
                DimensionesImagenArrastrada = new Size(256, 256);
                UbicacionImagenArrastrada = new Point(0, 0);
                break;
            case 4:
                RotarEnabled = false;
                // Disc is the only style whose dropped image is placed in a 202 pixel square
                // offset to (37, 27); the others fill the whole 256 pixel icon from its origin.
                NombreIcono = "Disc";
                DimensionesImagenArrastrada = new Size(202, 202);
                UbicacionImagenArrastrada = new Point(37, 27);
                break;
            case 5:
                RotarEnabled = false;
                NombreIcono = "Mobil";
                DimensionesImagenArrastrada = new Size(256, 256);
                UbicacionImagenArrastrada = new Point(0, 0);
                break;
        }

        // For an Estilo outside 1 to 5 the previous values stay and are copied to Config again.
        Config.NombreTemplateIcono = NombreIcono;
        Config.DimensionesImagenArrastrada = DimensionesImagenArrastrada;
        Config.UbicacionImagenArrastrada = UbicacionImagenArrastrada;
    }

    public static int ObtenerIndiceModoRotado(RotateFlipType tipo)
    {
        for (var i = 0; i < ModosRotados.Length; i++)
            if (ModosRotados[i] == tipo)
                return i;

        return 0;
    }

    public static RotateFlipType ObtenerModoInicial()
    {
        var indice = 0;
        switch (Estilo)
        {
            case 1:
                indice = 0;
                break;
            case 2:
                // Only style 2 starts rotated, at 90 degrees; every other value starts with no
                // rotation.
                indice = 1;
                break;
            case 3:
                indice = 0;
                break;
            case 4:
                indice = 0;
                break;
            case 5:
                indice = 0;
                break;
        }

        return ModosRotados[indice];
    }

    public static bool AdmiteColorSecundario()
    {
        // Only style 4 refuses a secondary color; any other value, even one outside 1 to 5,
        // returns true.
        var admite = true;
        switch (Estilo)
        {
            case 4:
                admite = false;
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 5:
                break;
        }

        return admite;
    }
}
