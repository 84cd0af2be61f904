/*
 * Runs end-to-end checks of emblems, the floating emblem, custom icons, applying and restoring a
 * folder icon, the integrity check, multi-folder and synced-folder lists, and the gallery page.
 * All of them drive one shared window, Ventana.Instancia. Archivo builds the fixtures: unique
 * folders under Destino, solid-colour PNGs, a hand-written ICO, simulated file drops and readers
 * for desktop.ini. Each test raises controls' protected event methods, then checks Config, files
 * under Config.CarpetaAplicacion, the target folder's desktop.ini and preview pixels. Window and
 * Config state carries from test to test (J24 expects clon.ico from J16), so tests close the
 * panels and reset the settings they change.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static CustomFolder3.Tests.Ventana;

namespace CustomFolder3.Tests
{
    /// <summary>
    /// Fixture helpers shared by the test classes; none of them keeps state between calls.
    /// </summary>
    internal static class Archivo
    {
        /// <summary>
        /// Four hex characters of a new GUID are appended to the name, so J21's two calls with
        /// "sinc" get two separate folders. The folder is created before the path is returned.
        /// </summary>
        public static string Nuevo(string nombre)
        {
            var camino = Path.Combine(Destino, nombre + Guid.NewGuid().ToString("N").Substring(0, 4));
            Directory.CreateDirectory(camino);
            return camino;
        }

        /// <summary>
        /// Draws a square of side lado filled with one colour, saves it as PNG inside carpeta and
        /// returns the full path, ready to be dropped.
        /// </summary>
        public static string Png(string carpeta, string nombre, Color color, int lado)
        {
            var camino = Path.Combine(carpeta, nombre);
            using var bmp = new Bitmap(lado, lado);
            using (var g = Graphics.FromImage(bmp)) g.Clear(color);
            bmp.Save(camino, ImageFormat.Png);
            return camino;
        }

        /// <summary>A 32x32 icon in the plain bitmap encoding, which libgdiplus reads.</summary>
        public static void Ico(string camino)
        {
            // Lays out one ICO image: the 6-byte header and one 16-byte directory entry, so the
            // data starts at offset 22. A 40-byte BITMAPINFOHEADER follows, with height 64 because
            // the height covers both the colour rows and the mask rows. Then come 1024 32-bit
            // pixels (32 x 32) and a 128-byte mask (32 rows of 4 bytes).
            using var w = new BinaryWriter(File.Create(camino));
            w.Write((short)0); w.Write((short)1); w.Write((short)1);
            w.Write((byte)32); w.Write((byte)32); w.Write((short)0); w.Write((short)1); w.Write((short)32);
            // Image size 40 + 4096 + 128 = 4264 bytes, followed by the offset 22 where the image
            // begins.
            w.Write(40 + 4096 + 128); w.Write(22);
            w.Write(40); w.Write(32); w.Write(64); w.Write((short)1); w.Write((short)32);
            w.Write(0); w.Write(4096 + 128); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            for (var i = 0; i < 1024; i++) w.Write(unchecked((int)0xFF00AA00));
            w.Write(new byte[128]);
        }

        /// <summary>
        /// Wraps the paths in a FileDrop DataObject; several paths give a multi-item drop, as in
        /// J20.
        /// </summary>
        public static void Soltar(Ventana v, Control control, params string[] caminos) =>
            Soltar(v, control, new DataObject(DataFormats.FileDrop, caminos));

        /// <summary>A drag that enters the control, which must take it as a copy, and is dropped there.</summary>
        public static void Soltar(Ventana v, Control control, DataObject datos) => v.En(() =>
        {
            // The same event args go to both calls, so the Effect that OnDragEnter sets is the one
            // OnDragDrop sees. The allowed effect is Copy and the current effect starts at None.
            var e = new DragEventArgs(datos, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            Evento(control, "OnDragEnter", e);
            // If the control does not set Copy on enter, the drop is never delivered and the
            // calling test fails here.
            Assert.Equal(DragDropEffects.Copy, e.Effect);
            Evento(control, "OnDragDrop", e);
        });

        /// <summary>
        /// Reads the whole desktop.ini of the folder; this throws if the file does not exist.
        /// </summary>
        public static string Ini(string carpeta) => File.ReadAllText(Path.Combine(carpeta, "desktop.ini"));

        /// <summary>
        /// Loose thresholds, so JPEG or resampled pixels still count as red: (255, 0, 7) passes,
        /// the skin grey (173, 173, 173) does not.
        /// </summary>
        public static bool EsRojo(Color c) => c.R > 200 && c.G < 60 && c.B < 60;

        /// <summary>
        /// SingleOrDefault gives null when there is no IconResource line, which J18 asserts, and
        /// throws if there is more than one.
        /// </summary>
        public static string LineaIcono(string carpeta) =>
            File.ReadAllLines(Path.Combine(carpeta, "desktop.ini")).SingleOrDefault(l => l.StartsWith("IconResource="));
    }

    /// <summary>
    /// Adds a 200-pixel emblem, places it on the preview grid, clears it, fills every cell, deletes
    /// the emblem, and closes the panel.
    /// </summary>
    public class J14_Emblemas
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void SeAgreganUbicanYBorran()
        {
            // The panel and the button row are static fields read through Estatico. botonera
            // indexes 1, 10 and 11 are the buttons this test uses.
            var flujo = Estatico<FlowLayoutPanel>(typeof(Emblemas), "FlowEmblemas");
            var botonera = Estatico<Button[]>(typeof(IconoMuestra), "ControlesBotonera");
            v.Pulsar("pbEmblemas");
            Assert.Equal(Config.EnumPaneles.Emblemas, Config.PanelAbierto);

            // The count is taken first so the later checks are relative to whatever emblems
            // earlier runs left behind.
            var cantidad = Config.CantidadEmblemas;
            Archivo.Soltar(v, flujo, Archivo.Png(Archivo.Nuevo("png"), "rojo.png", Color.Red, 200));
            Assert.Equal(cantidad + 1, Config.CantidadEmblemas);
            Assert.True(File.Exists(Config.CarpetaAplicacion + "Emblems/rojo.png"));
            // The dropped 200-pixel image is stored 160 pixels wide.
            Assert.Equal(160, v.En(() => flujo.Controls.OfType<Emblema>().Last()).Image.Width);
            // After a restart the emblem keeps the size it was added at.
            v.Recargar(typeof(Emblemas), "PanelEmblemasVer", flujo);
            // Single fails if the reload lists rojo.png twice or not at all.
            var emblema = v.En(() => flujo.Controls.OfType<Emblema>().Single(e => e.Nombre == "rojo.png"));
            Assert.Equal(160, emblema.Image.Width);

            var izquierdo = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            v.En(() => Evento(emblema, "OnMouseDown", izquierdo));
            // Picking the emblem shows it at preview point (200, 100). After botonera[1] it must
            // sit at (50, 100) and no longer at (200, 100).
            Assert.True(Archivo.EsRojo(v.PixelVista(200, 100)));
            v.En(() => Evento(botonera[1], "OnClick", EventArgs.Empty));
            Assert.True(Archivo.EsRojo(v.PixelVista(50, 100)));
            Assert.False(Archivo.EsRojo(v.PixelVista(200, 100)));
            // botonera[10] stores the placement: the name goes into NombresEmblemas[1] and the red
            // shows in IconoMuestra.ImagenIcono.
            v.En(() => Evento(botonera[10], "OnClick", EventArgs.Empty));
            Assert.Equal("rojo.png", Config.NombresEmblemas[1]);
            Assert.True(Archivo.EsRojo(v.En(() => Pixel(IconoMuestra.ImagenIcono, 50, 100))));
            // botonera[11] takes the emblem off again: the slot becomes null and the preview point
            // is no longer red.
            v.En(() => Evento(botonera[11], "OnClick", EventArgs.Empty));
            Assert.False(Archivo.EsRojo(v.PixelVista(50, 100)));
            Assert.Null(Config.NombresEmblemas[1]);
            // With all nine cells used, the emblem can still be picked.
            for (var i = 0; i < 9; i++)
                v.En(() => { Evento(emblema, "OnMouseDown", izquierdo); Evento(botonera[10], "OnClick", EventArgs.Empty); });
            // A tenth pick after nine confirmed placements must still work; botonera[11] then
            // removes it.
            v.En(() => Evento(emblema, "OnMouseDown", izquierdo));
            v.En(() => Evento(botonera[11], "OnClick", EventArgs.Empty));

            // A right click asks for confirmation; answering Yes deletes the file and brings the
            // count back to its starting value.
            v.Responder("botonYes", () => Evento(emblema, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            Assert.False(File.Exists(Config.CarpetaAplicacion + "Emblems/rojo.png"));
            Assert.Equal(cantidad, Config.CantidadEmblemas);
            // Pressing the panel button a second time closes the panel.
            v.Pulsar("pbEmblemas");
            Assert.Equal(Config.EnumPaneles.Ninguno, Config.PanelAbierto);
        }
    }

    /// <summary>
    /// Drags the floating emblem by mouse events and checks that its confirmed position is stored
    /// and drawn at the matching preview point.
    /// </summary>
    public class J15_EmblemaFlotante
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElEmblemaSePintaDondeSeSuelta()
        {
            var flujo = Estatico<FlowLayoutPanel>(typeof(Emblemas), "FlowEmblemas");
            var flotante = Estatico<PictureBox>(typeof(IconoMuestra), "EmblemaFlotante");
            var botonera = Estatico<Button[]>(typeof(IconoMuestra), "ControlesBotonera");
            v.Pulsar("pbFlotantes");
            Assert.Equal(Config.EnumPaneles.Flotante, Config.PanelAbierto);
            Archivo.Soltar(v, flujo, Archivo.Png(Archivo.Nuevo("png"), "flotante.png", Color.Red, 160));
            var emblema = v.En(() => flujo.Controls.OfType<Emblema>().Last());
            v.En(() => Evento(emblema, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            Assert.True(v.En(() => flotante.Visible));

            // Location is read before the drag, so the expected position is relative and works
            // from any start.
            var inicio = flotante.Location;
            v.En(() =>
            {
                // Down at (10, 10) and up at (30, 20) move the box by (20, 10).
                Evento(flotante, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Evento(flotante, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 20, 0));
                Evento(flotante, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 30, 20, 0));
            });
            var puesto = new Point(inicio.X + 20, inicio.Y + 10);
            Assert.Equal(puesto, flotante.Location);
            // Control position to preview pixel uses a 4/3 factor with integer division: puesto
            // (61, 31) gives (81, 41).
            var esquina = new Point(puesto.X * 4 / 3, puesto.Y * 4 / 3);
            // Before botonera[10] confirms it, the floating emblem is not yet painted into the
            // preview.
            Assert.False(Archivo.EsRojo(v.PixelVista(esquina.X + 5, esquina.Y + 5)));
            v.En(() => Evento(botonera[10], "OnClick", EventArgs.Empty));
            Assert.Equal(puesto, Config.PosicionEmblemaFlotante);
            Assert.Equal("flotante.png", Config.NombresEmblemas[0]);
            // Red just inside the corner and not just outside it, so the image starts exactly at
            // the scaled position.
            Assert.True(Archivo.EsRojo(v.PixelVista(esquina.X + 5, esquina.Y + 5)));
            Assert.False(Archivo.EsRojo(v.PixelVista(esquina.X - 5, esquina.Y - 5)));

            v.Pulsar("pbFlotantes");
            Assert.Equal(Config.EnumPaneles.Ninguno, Config.PanelAbierto);
        }
    }

    /// <summary>
    /// Imports an ICO, a PNG and a customised folder into the icons panel, reloads the list,
    /// selects and deletes an icon, and restores the panel and icon colour.
    /// </summary>
    public class J16_Iconos
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void IcoPngYCarpetaPersonalizada()
        {
            var flujo = Estatico<FlowLayoutPanel>(typeof(Iconos), "FlowIconos");
            v.Pulsar("pbIconos");
            Assert.Equal(Config.EnumPaneles.Iconos, Config.PanelAbierto);
            var cantidad = Config.CantidadIconosPersonales;

            // Two helper-written ICOs are used because, as the later comment notes, bitmap-encoded
            // icons are the ones a reload lists again.
            var origen = Archivo.Nuevo("ico");
            Archivo.Ico(Path.Combine(origen, "verde.ico"));
            Archivo.Soltar(v, flujo, Path.Combine(origen, "verde.ico"));
            Assert.True(File.Exists(Config.CarpetaAplicacion + "Icons/verde.ico"));

            // The user's own azul.ico beside azul.png stays as it was.
            Archivo.Ico(Path.Combine(origen, "azul.ico"));
            // The user's own azul.ico is read before the PNG drop so the byte comparison below
            // shows the drop did not overwrite it.
            var propio = File.ReadAllBytes(Path.Combine(origen, "azul.ico"));
            Archivo.Soltar(v, flujo, Archivo.Png(origen, "azul.png", Color.Blue, 64));
            Assert.True(File.Exists(Config.CarpetaAplicacion + "Icons/azul.ico"));
            Assert.Equal(propio, File.ReadAllBytes(Path.Combine(origen, "azul.ico")));
            // Two imports so far, verde.ico and azul.ico from azul.png; the text drop adds none.
            Assert.Equal(cantidad + 2, Config.CantidadIconosPersonales);
            Archivo.Soltar(v, flujo, new DataObject(DataFormats.Text, "texto"));
            Assert.Equal(cantidad + 2, Config.CantidadIconosPersonales);

            // The folder mimics one this program already customised: a .cf subfolder with the icon
            // and a desktop.ini whose IconResource points at it.
            var personalizada = Archivo.Nuevo("personalizada");
            Directory.CreateDirectory(Path.Combine(personalizada, ".cf"));
            Archivo.Ico(Path.Combine(personalizada, ".cf", "clon.ico"));
            File.WriteAllText(Path.Combine(personalizada, "desktop.ini"), "[.ShellClassInfo]\r\nIconResource=.cf\\clon.ico,0\r\n");
            // Dropping the folder copies its icon into Icons and makes it the selected custom
            // icon.
            Archivo.Soltar(v, flujo, personalizada);
            Assert.True(File.Exists(Config.CarpetaAplicacion + "Icons/clon.ico"));
            Assert.Equal(Config.EnumSiNo.Si, Config.IconoPersonal);
            Assert.Equal("clon.ico", Config.NombreIconoPersonal);

            // After a restart the bitmap-encoded icons are listed again.
            v.Recargar(typeof(Iconos), "PanelIconosCargar", flujo);
            var verde = v.En(() => flujo.Controls.OfType<Icono>().Single(i => i.Nombre == "verde.ico"));
            Assert.Contains("clon.ico", v.En(() => flujo.Controls.OfType<Icono>().Select(i => i.Nombre).ToList()));
            v.En(() => Evento(verde, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            Assert.Equal("verde.ico", Config.NombreIconoPersonal);
            // Assert.Same: the sample shows the very Image object of the clicked entry.
            Assert.Same(verde.Image, IconoMuestra.Imagen.Image);

            // Recounted because the folder drop added clon.ico after the first count.
            cantidad = Config.CantidadIconosPersonales;
            v.Responder("botonYes", () => Evento(verde, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            Assert.False(File.Exists(Config.CarpetaAplicacion + "Icons/verde.ico"));
            Assert.Equal(cantidad - 1, Config.CantidadIconosPersonales);

            v.Pulsar("pbIconos");
            // Both arguments are the main colour, so the sample icon is repainted in the current
            // colour before the next test.
            v.En(() => Programa.CambiaColorIcono(Config.ColorPrincipal, Config.ColorPrincipal));
        }
    }

    /// <summary>
    /// Applies the current design to a folder, first in portable mode and then in non-portable
    /// mode, and checks the icon and desktop.ini each mode writes.
    /// </summary>
    public class J17_Aplicar
    {
        private readonly Ventana v = Ventana.Instancia;

        /// <summary>
        /// Sets the destination, presses apply, answers the dialog, checks its success text and
        /// returns the icon name the apply is expected to have written.
        /// </summary>
        private string Aplicar(string carpeta)
        {
            v.En(() => Config.CarpetaDestino = carpeta);
            var texto = v.Responder("botonOK", () => v.Pulsar("pbAplicar"));
            Assert.Equal(Cadenas.CustomFolder_Aplicado, texto);
            return Config.NombreArchivo() + ".ico";
        }

        [Fact]
        public void PortableYNoPortable()
        {
            var portable = Estatico<CheckBox>(typeof(Config), "CheckBoxModoPortable");
            // Portable mode is turned on only if needed and is left on at the end.
            if (!portable.Checked) v.En(() => portable.Checked = true);
            var carpeta = Archivo.Nuevo("aplicar");
            var nombre = Aplicar(carpeta);

            var ico = File.ReadAllBytes(Config.CarpetaAplicacion + "Art/" + nombre);
            // The written icon must start with this fixed eight-byte header prefix.
            Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 0, 0, 0 }, ico.Take(8).ToArray());
            // From offset 22, past the header and one directory entry, the rest of the file must
            // decode as a 256 x 256 image.
            using (var png = new Bitmap(new MemoryStream(ico, 22, ico.Length - 22)))
                Assert.Equal(new Size(256, 256), png.Size);
            // In portable mode a byte-identical copy goes into the folder's .cf subfolder, and
            // desktop.ini points to it by a relative path.
            Assert.Equal(ico, File.ReadAllBytes(Path.Combine(carpeta, ".cf", nombre)));
            Assert.Equal("IconResource=.cf\\" + nombre + ",0", Archivo.LineaIcono(carpeta));
            // ConfiguracionIconoClonado must read the same name back from the desktop.ini just
            // written.
            Assert.Equal(nombre, Archivos.ConfiguracionIconoClonado(Path.Combine(carpeta, "desktop.ini")));

            v.En(() => portable.Checked = false);
            // The emblems panel is opened so the next assertion shows that applying closes an open
            // panel.
            v.Pulsar("pbEmblemas");
            nombre = Aplicar(carpeta);
            Assert.Equal(Config.EnumPaneles.Ninguno, Config.PanelAbierto);
            // In non-portable mode desktop.ini points at the Art copy by an absolute path, and the
            // .cf folder from the portable apply is removed.
            Assert.Equal("IconResource=" + Config.CarpetaAplicacion + "Art\\" + nombre + ",0", Archivo.LineaIcono(carpeta));
            Assert.False(Directory.Exists(Path.Combine(carpeta, ".cf")));
            v.En(() => portable.Checked = true);
        }
    }

    /// <summary>
    /// Restoring removes only the IconResource line from desktop.ini, keeps its other lines, and
    /// deletes the .cf folder.
    /// </summary>
    public class J18_Restaurar
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void QuitaElIconoYLaCarpetaCf()
        {
            var carpeta = Archivo.Nuevo("restaurar");
            Directory.CreateDirectory(Path.Combine(carpeta, ".cf"));
            File.WriteAllText(Path.Combine(carpeta, "desktop.ini"), "[.ShellClassInfo]\r\nIconResource=.cf\\x.ico,0\r\nInfoTip=hola\r\n");
            v.En(() => Config.CarpetaDestino = carpeta);
            v.Pulsar("pbReset");
            Assert.Null(Archivo.LineaIcono(carpeta));
            Assert.Contains("InfoTip=hola", Archivo.Ini(carpeta));
            Assert.False(Directory.Exists(Path.Combine(carpeta, ".cf")));
        }
    }

    /// <summary>
    /// An emblem slot that names a missing file must stop the apply with an error and leave the
    /// folder without a desktop.ini.
    /// </summary>
    public class J19_Integridad
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void UnEmblemaBorradoDetieneAplicar()
        {
            var carpeta = Archivo.Nuevo("integridad");
            v.En(() => Config.CarpetaDestino = carpeta);
            // Slot 4 is cleared right after the dialog and before any assertion, so a failing
            // check does not leave the bad name for later tests.
            Config.NombresEmblemas[4] = "borrado.png";
            var texto = v.Responder("botonOK", () => v.Pulsar("pbAplicar"));
            Config.NombresEmblemas[4] = null;
            Assert.Equal(Cadenas.Programa_ErrorImagenEliminada, texto);
            Assert.False(File.Exists(Path.Combine(carpeta, "desktop.ini")));
        }
    }

    /// <summary>
    /// Fills the folders panel by drops, removes an entry, checks the integrity stop, then applies
    /// the design to the remaining folders and clears the list.
    /// </summary>
    public class J20_VariasCarpetas
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void SeArrastranQuitanYAplican()
        {
            // The panel is a private field of the form, fetched through Campo.
            var multi = v.En(() => Campo<Multicarpeta>(v.Form, "_multicarpetas"));
            var flujo = multi.flowLayoutPanelCarpetas;
            v.Pulsar("pbCarpetas");
            Assert.True(v.En(() => multi.Visible));

            string a = Archivo.Nuevo("a"), b = Archivo.Nuevo("b"), c = Archivo.Nuevo("c");
            // One drop of three folders keeps them in drop order.
            Archivo.Soltar(v, flujo, a, b, c);
            Assert.Equal(new[] { a, b, c }, Config.ListaCarpetas);
            // A file drop leaves the list at three entries; a drop of "/proc" is refused with the
            // no-permission message.
            Archivo.Soltar(v, flujo, Archivo.Png(a, "no.png", Color.Red, 8));
            Assert.Equal(3, Config.ListaCarpetas.Count);
            Assert.Equal(Cadenas.CustomFolder_SinPermiso, v.Responder("botonOK", () => Archivo.Soltar(v, flujo, "/proc")));

            // The first child of the second entry removes b, leaving a and c.
            v.En(() => Evento(flujo.Controls[1].Controls[0], "OnClick", EventArgs.Empty));
            Assert.Equal(new[] { a, c }, Config.ListaCarpetas);
            // The synced panel counts its own folders.
            var nube = v.En(() => Campo<MultiCarpetaSinc>(v.Form, "_carpetasNube"));
            // The synced panel's label shows its own list's count, not the three just dropped
            // here.
            Assert.Equal(Cadenas.MultiCarpeta_Carpetas + " " + Config.ListaCarpetasSinc.Count, v.En(() => nube.etiquetaCantidadCarpetas.Text));

            // An apply that the integrity check stops leaves the main window following its destination.
            Config.NombresEmblemas[4] = "borrado.png";
            // The slot is cleared before the asserts that follow, as in J19.
            Assert.Equal(Cadenas.Programa_ErrorImagenEliminada, v.Responder("botonOK", () => Evento(multi.pbAplicar, "OnClick", EventArgs.Empty)));
            Config.NombresEmblemas[4] = null;
            // After the stopped apply, changing the main destination to "/proc" still raises the
            // no-permission dialog.
            Assert.Equal(Cadenas.CustomFolder_SinPermiso, v.Responder("botonOK", () => Config.CarpetaDestino = "/proc"));
            v.En(() => Config.CarpetaDestino = a);

            // Only a and c get the relative .cf line; b was removed, so no desktop.ini is written
            // there. AplicarMulti is false again afterwards.
            v.Responder("botonOK", () => Evento(multi.pbAplicar, "OnClick", EventArgs.Empty));
            var linea = "IconResource=.cf\\" + Config.NombreArchivo() + ".ico,0";
            Assert.Equal(linea, Archivo.LineaIcono(a));
            Assert.Equal(linea, Archivo.LineaIcono(c));
            Assert.False(File.Exists(Path.Combine(b, "desktop.ini")));
            Assert.False(Config.AplicarMulti);

            // pbLimpiar empties the list before the panel is closed.
            v.En(() => Evento(multi.pbLimpiar, "OnClick", EventArgs.Empty));
            Assert.Empty(Config.ListaCarpetas);
            v.Pulsar("pbCarpetas");
        }
    }

    /// <summary>
    /// Keeps a list of synced folders in cfsinc.xml along with each folder's .cf icon name, and
    /// reapplies an icon that changed on disk when the timer handler runs.
    /// </summary>
    public class J21_CarpetasSincronizadas
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void SeGuardanYSeReaplicaElIconoCambiado()
        {
            var nube = v.En(() => Campo<MultiCarpetaSinc>(v.Form, "_carpetasNube"));
            var flujo = nube.flowLayoutPanelCarpetas;
            var menu = v.En(() => Campo<ToolStripMenuItem>(v.Form, "menuFolderSinc"));
            v.En(() => menu.PerformClick());
            Assert.True(v.En(() => nube.Visible));

            string a = Archivo.Nuevo("sinc"), b = Archivo.Nuevo("sinc");
            Directory.CreateDirectory(Path.Combine(a, ".cf"));
            // An empty file is enough here: only the name found in .cf is recorded.
            File.WriteAllText(Path.Combine(a, ".cf", "viejo.ico"), "");
            var archivo = Archivo.Png(a, "no.png", Color.Red, 8);
            // A drop that holds only a file creates no cfsinc.xml.
            Archivo.Soltar(v, flujo, archivo);
            Assert.False(File.Exists(Config.CarpetaAplicacion + "cfsinc.xml"));
            // The first item that is not a folder stops the drop; the folders before it are kept.
            Archivo.Soltar(v, flujo, a, b, archivo);
            var xml = File.ReadAllText(Config.CarpetaAplicacion + "cfsinc.xml");
            // The entry pairs the folder path with the name of the icon found in its .cf folder.
            Assert.Contains("camino=\"" + a + "\" icono=\"viejo.ico\"", xml);
            Assert.Contains(b, xml);

            // The remove control of the last entry takes b out of the saved list.
            v.En(() => Evento(flujo.Controls[flujo.Controls.Count - 1].Controls[0], "OnClick", EventArgs.Empty));
            Assert.DoesNotContain(b, File.ReadAllText(Config.CarpetaAplicacion + "cfsinc.xml"));

            // The folder's .cf icon changes (another copy of the program applied a new one).
            File.Delete(Path.Combine(a, ".cf", "viejo.ico"));
            File.WriteAllText(Path.Combine(a, ".cf", "nuevo.ico"), "");
            // TimerCloud is invoked directly through Llamar. It shows a warning that lists the
            // folder's name on its own line, points desktop.ini at the new icon and updates the
            // saved entry.
            var texto = v.Responder("botonOK", () => Llamar(typeof(MainForm), v.Form, "TimerCloud", null, EventArgs.Empty));
            Assert.Contains(Cadenas.MultiCarpetaSinc_aviso, texto);
            Assert.Contains(Environment.NewLine + Path.GetFileName(a) + Environment.NewLine, texto);
            Assert.Equal("IconResource=.cf\\nuevo.ico,0", Archivo.LineaIcono(a));
            Assert.Contains("icono=\"nuevo.ico\"", File.ReadAllText(Config.CarpetaAplicacion + "cfsinc.xml"));
            v.En(() => nube.Visible = false);
        }
    }

    /// <summary>
    /// Builds the gallery page and checks that it lists icons from Art, Icons and Emblems and that
    /// its image assets are written.
    /// </summary>
    public class J24_Galeria
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void LaPaginaListaArteIconosYEmblemas()
        {
            // Empty files are enough for the page to list these names.
            File.WriteAllText(Config.CarpetaAplicacion + "Art/arte.ico", "");
            File.WriteAllText(Config.CarpetaAplicacion + "Emblems/emblema.png", "");
            // The last step opens the page in the browser, which Mono cannot do here: the failure
            // is logged and the window stays.
            int Intentos() => File.ReadAllText(Log.ArchivoLog).Split(new[] { "=> NavegarHacia -" }, StringSplitOptions.None).Length;
            var antes = Intentos();
            v.Pulsar("pbGaleria");
            Assert.Equal(antes + 1, Intentos());
            Assert.True(v.En(() => v.Form.Visible));

            var carpeta = Path.Combine(Environment.GetEnvironmentVariable("AppData"), "CustomFolder");
            var pagina = File.ReadAllText(Path.Combine(carpeta, "CFGallery.html"));
            // clon.ico was dropped on the Icons panel (J16).
            foreach (var archivo in new[] { "arte.ico", "clon.ico", "emblema.png" })
                Assert.Contains(archivo + "\"/>", pagina);
            Assert.True(File.Exists(Path.Combine(carpeta, "cflogo.png")));
            Assert.True(File.Exists(Path.Combine(carpeta, "favicon.png")));
        }
    }
}
