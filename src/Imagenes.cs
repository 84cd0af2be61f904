/*
 * Image helpers for icon building: bicubic scaling, drawing one image over another, writing a
 * PNG-based .ico file and tinting folder masks. PintarIcono fills a square with a color and takes
 * its transparency from a mask through PintarConImagen, then ArmarCarpeta stacks the tinted layers
 * over the template images with Combinar and rotates the result. PintarConImagen and ArmarCarpeta
 * dispose images passed to them, so callers must not use those arguments afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace CustomFolder3;

internal static class Imagenes
{
    private static void ConvertirAIcono(Image imagen, Stream icono)
    {
        if (imagen is null) return;

        // A single 256 pixel entry is written; each entry is stored as PNG data.
        int[] resoluciones = { 256 };

        List<MemoryStream> memoryStreams = new();

        foreach (var resolucion in resoluciones)
        {
            using var cloneImagen = Redimensionar(imagen, resolucion, resolucion);
            if (cloneImagen is null) return;

            var memoryStream = new MemoryStream();
            cloneImagen.Save(memoryStream, ImageFormat.Png);
            memoryStreams.Add(memoryStream);
        }

        var writer = new BinaryWriter(icono);
        var offset = 0;

        // ICO - Header
        writer.Write((byte)0);
        // Header: two reserved zero bytes, type 1 for an icon, then the image count; with one
        // 16-byte entry the first image starts at offset 6 + 16 = 22.
        writer.Write((byte)0);
        writer.Write((short)1);
        writer.Write((short)resoluciones.Length);
        offset += 6 + 16 * resoluciones.Length;

        // Escribir DIRENTRIES
        for (var i = 0; i < resoluciones.Length; i++)
        {
            // (byte)256 wraps to 0, which the ICO format reads as 256 pixels.
            writer.Write((byte)resoluciones[i]); // Ancho
            writer.Write((byte)resoluciones[i]); // Alto
            writer.Write((byte)0); // No hay paleta de color
            writer.Write((byte)0); // Reservado
            writer.Write((short)0); // Color planes
            writer.Write((short)32); // Bits por pixel
            writer.Write((int)memoryStreams[i].Length); // Tamaño del campo <image i>
            writer.Write(offset); // FILE OFFSET TO <image i>
            // Each image starts right after the previous one, so offsets add up the PNG lengths in
            // order.
            offset += (int)memoryStreams[i].Length;
        }

        // Imagenes
        for (var i = 0; i < resoluciones.Length; i++)
        {
            writer.Write(memoryStreams[i].ToArray());
            memoryStreams[i].Close();
        }

        // The writer is flushed but not disposed, leaving the stream open for the caller to close.
        writer.Flush();
    }

    public static void ConvertirAIcono(Image imagen, string icono)
    {
        // FileMode.Create overwrites an existing file; the image is copied to a new Bitmap before
        // conversion.
        using var iconoFs = new FileStream(icono, FileMode.Create);
        using var copia = new Bitmap(imagen);
        ConvertirAIcono(copia, iconoFs);
    }

    /// <summary>
    /// Stretches to exactly ancho by alto without keeping the aspect ratio; the caller owns the
    /// returned bitmap.
    /// </summary>
    private static Bitmap Redimensionar(Image imagen, int ancho, int alto)
    {
        var destRect = new Rectangle(0, 0, ancho, alto);
        var destImage = new Bitmap(ancho, alto);

        // A bitmap made in memory may report no resolution (0 dpi); it keeps the new one's own.
        if (imagen.HorizontalResolution > 0 && imagen.VerticalResolution > 0)
            destImage.SetResolution(imagen.HorizontalResolution, imagen.VerticalResolution);

        using (var graphics = Graphics.FromImage(destImage))
        {
            graphics.CompositingMode = CompositingMode.SourceCopy;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

            using var wrapMode = new ImageAttributes();
            // Mirrored tiling gives bicubic sampling real pixels past the source border, so edges
            // are not blended with empty space.
            wrapMode.SetWrapMode(WrapMode.TileFlipXY);
            graphics.DrawImage(imagen, destRect, 0, 0, imagen.Width, imagen.Height, GraphicsUnit.Pixel, wrapMode);
        }

        return destImage;
    }

    /// <summary>
    /// The result has the background's size and 32-bit ARGB pixels; the front image is drawn at its
    /// own size with its top-left at punto, and parts beyond the edges are clipped.
    /// </summary>
    public static Bitmap Combinar(Image imagenFondo, Image imagenFrente, Point punto)
    {
        var w = imagenFondo.Width;
        var h = imagenFondo.Height;

        var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
        using (var canvas = Graphics.FromImage(bmp))
        {
            canvas.DrawImage(imagenFondo, new Rectangle(new Point(), imagenFondo.Size),
                new Rectangle(new Point(), imagenFondo.Size), GraphicsUnit.Pixel);

            canvas.DrawImage(imagenFrente, new Rectangle(punto, imagenFrente.Size),
                new Rectangle(new Point(), imagenFrente.Size), GraphicsUnit.Pixel);
        }

        return bmp;
    }

    public static Image? ValidarImagen(Image imagen, int dimensionX = 256, int dimensionY = 256)
    {
        try
        {
            // Any failure is logged and turned into null rather than thrown.
            return Redimensionar(imagen, dimensionX, dimensionY);
        }
        catch (Exception ex)
        {
            EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// A larger emblem is scaled to a square of the maximum size, so a non-square one is stretched;
    /// failure is logged and gives null.
    /// </summary>
    public static Image? ValidarEmblema(Image imagen)
    {
        // Only an image over 160 px on either side is scaled; a smaller one is returned as is.
        if (imagen.Width <= Config.MaxResolucionEmblema && imagen.Height <= Config.MaxResolucionEmblema) return imagen;

        try
        {
            return Redimensionar(imagen, Config.MaxResolucionEmblema, Config.MaxResolucionEmblema);
        }
        catch (Exception ex)
        {
            EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            return null;
        }
    }

    internal static Image PintarIcono(Color colorCarpeta, Color colorTab, RotateFlipType modo, Bitmap mascara1, Bitmap mascara2,
        Bitmap fondo1, Bitmap fondo2, Bitmap final)
    {
        var carpeta = PintarIcono(mascara1, colorCarpeta);
        var solapa = PintarIcono(mascara2, colorTab);
        return ArmarCarpeta(solapa, carpeta, modo, fondo1, fondo2, final);
    }

    private static Image PintarIcono(Bitmap mascara, Color color)
    {
        // The color fills a fixed 256 pixel square, so the mask passed on must be at least that
        // size.
        using var mezcla = new Bitmap(256, 256);

        using (var g = Graphics.FromImage(mezcla))
        {
            using (SolidBrush b = new(color)) g.FillRectangle(b, 0, 0, 256, 256);
        }

        return PintarConImagen(mascara, mezcla);
    }

    /// <summary>
    /// Each output pixel takes its color from mezcla and its alpha from mascara: a mask alpha of
    /// 128 over a red fill gives half-transparent red. Both inputs must be at least mezcla's size.
    /// </summary>
    internal static unsafe Image PintarConImagen(Bitmap mascara, Bitmap mezcla)
    {
        var bmp = new Bitmap(mezcla.Width, mezcla.Height, PixelFormat.Format32bppArgb);
        var rect = new Rectangle(0, 0, mezcla.Width, mezcla.Height);
        var mscData = mascara.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        var mixData = mezcla.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        var bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (var y = 0; y < mezcla.Height; ++y)
        {
            var filaMascara = (byte*)mscData.Scan0 + y * mscData.Stride;
            var filaMezcla = (byte*)mixData.Scan0 + y * mixData.Stride;
            var filaBmp = (byte*)bmpData.Scan0 + y * bmpData.Stride;
            for (var x = 0; x < mezcla.Width; ++x)
            {
                // In 32bpp ARGB memory each pixel is stored as blue, green, red, alpha, so bytes 0
                // to 2 are color and byte 3 is alpha.
                filaBmp[4 * x] = filaMezcla[4 * x];
                filaBmp[4 * x + 1] = filaMezcla[4 * x + 1];
                filaBmp[4 * x + 2] = filaMezcla[4 * x + 2];
                filaBmp[4 * x + 3] = filaMascara[4 * x + 3];
            }
        }

        mascara.UnlockBits(mscData);
        mezcla.UnlockBits(mixData);
        bmp.UnlockBits(bmpData);
        // mascara is disposed here; mezcla is left to the caller.
        mascara.Dispose();
        return bmp;
    }

    internal static Image ArmarCarpeta(Image solapa, Image carpeta, RotateFlipType modo, Image fondo1, Image fondo2,
        Image final)
    {
        var p = new Point(0, 0);
 
        // Layering order: tab over fondo2, body over fondo1, the body layer over the tab layer,
        // then final on top, all aligned at the origin.
        var capaSolapa = Combinar(fondo2, solapa, p);
        var cuerpo = Combinar(fondo1, carpeta, p);
        var capas = Combinar(capaSolapa, cuerpo, p);
        var c = Combinar(capas, final, p);
    
        // The layers and fondo1, fondo2 and final are disposed here and cannot be reused by the
        // caller.
        capaSolapa.Dispose();
        cuerpo.Dispose();
        capas.Dispose();
        solapa.Dispose();
        carpeta.Dispose();
        fondo1.Dispose();
        fondo2.Dispose();
        final.Dispose();
        // Rotation is applied once to the finished composite, so every layer turns together.
        c.RotateFlip(modo);
        return c;
    }

    private static void EscribirErroresLog(string? metodo, string error)
    {
        // Errors from these helpers go to the shared log under the failing method's name.
        Log.EscribirError(metodo, error);
    }
}
