/*
 * Checks the window's design features through the shared Ventana instance: start-up state, the
 * destination title, uninstalling, templates, palettes, the colour wheel, RGB fields, body and tab
 * colour, favourite slots, rotation, file drops, look options, the settings panel, languages, web
 * links and closing. Vista names two fixed preview points, the folder body and its tab, and
 * compares colours by their ARGB value. Tests change colour, template and rotation by keys, clicks
 * and direct calls to event methods, then read preview pixels or Config and the registry. Most of
 * them return what they change (template, rotation, destination, registry keys, language) so later
 * tests start from a known state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static CustomFolder3.Tests.Ventana;

namespace CustomFolder3.Tests
{
    /// <summary>Points of the preview: the folder's body and its tab (template masks).</summary>
    internal static class Vista
    {
        /// <summary>
        /// Fixed preview coordinates; whether they hit the body or the tab depends on the template
        /// mask and the rotation.
        /// </summary>
        public static Color Cuerpo(Ventana v) => v.PixelVista(128, 200);
        public static Color Solapa(Ventana v) => v.PixelVista(50, 40);
        /// <summary>
        /// Compares ToArgb values, because Color.Equals also compares names and Color.Red would not
        /// equal FromArgb(255, 0, 0).
        /// </summary>
        public static void Igual(Color esperado, Color real) => Assert.Equal(esperado.ToArgb(), real.ToArgb());
    }

    /// <summary>
    /// The window opens at 800 x 500 with the saved body colour and favourite slot 1, registers the
    /// folder shell command, creates Art, Icons and Emblems, and keeps the log under 1 MiB (1048576
    /// bytes).
    /// </summary>
    public class J01_Inicio
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void AbreLaVentanaConLoGuardado()
        {
            Assert.Equal(new Size(800, 500), v.En(() => v.Form.ClientSize));
            Vista.Igual(Color.FromArgb(10, 20, 30), Vista.Cuerpo(v));
            Vista.Igual(Color.FromArgb(40, 50, 60), Config.ColoresFavoritos[1]);
            var comando = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder\command").GetValue("");
            Assert.Equal(Config.CarpetaAplicacion + "CustomFolder3.exe \"%1\"", comando);
            foreach (var carpeta in new[] { "Art", "Icons", "Emblems" })
                Assert.True(Directory.Exists(Config.CarpetaAplicacion + carpeta));
            Assert.True(new FileInfo(Log.ArchivoLog).Length < 1048576);
        }
    }

    public class J02_CarpetaDestino
    {
        private readonly Ventana v = Ventana.Instancia;

        /// <summary>
        /// Renders the destination title into an 800 x 110 bitmap by calling the paint routine
        /// directly with a Graphics on that bitmap.
        /// </summary>
        private Bitmap Titulo(string nombre) => v.En(() =>
        {
            Programa.NombreCarpetaDestino = nombre;
            var bmp = new Bitmap(800, 110);
            using (var g = Graphics.FromImage(bmp)) Programa.DibujarCarpetaDestino(new PaintEventArgs(g, new Rectangle(0, 0, 800, 110)));
            return bmp;
        });

        [Fact]
        public void LaCarpetaDelArgumentoEsElDestino()
        {
            Assert.True(v.En(() => Campo<PictureBox>(v.Form, "pbAplicar").Enabled && Campo<PictureBox>(v.Form, "pbReset").Enabled));
            Assert.False(v.En(() => Campo<PictureBox>(v.Form, "pbErrorCarpeta").Visible));

            // The lower- and upper-case names must render the same on every second pixel. At least
            // 50 sampled pixels must be drawn, so two blank images cannot pass.
            using (var minusculas = Titulo("fotos"))
            using (var mayusculas = Titulo("FOTOS"))
            {
                var dibujados = 0;
                for (var x = 0; x < 800; x += 2)
                for (var y = 0; y < 110; y += 2)
                {
                    Assert.Equal(mayusculas.GetPixel(x, y), minusculas.GetPixel(x, y));
                    if (mayusculas.GetPixel(x, y).A > 0) dibujados++;
                }
                Assert.True(dibujados > 50);
            }

            // A path that does not exist brings the no-permission message, shows the error marker
            // and disables apply; setting Destino enables it again.
            var texto = v.Responder("botonOK", () => Config.CarpetaDestino = "/no/existe");
            Assert.Equal(Cadenas.CustomFolder_SinPermiso, texto);
            Assert.True(v.En(() => Campo<PictureBox>(v.Form, "pbErrorCarpeta").Visible));
            Assert.False(v.En(() => Campo<PictureBox>(v.Form, "pbAplicar").Enabled));

            v.En(() => Config.CarpetaDestino = Destino);
            Assert.True(v.En(() => Campo<PictureBox>(v.Form, "pbAplicar").Enabled));
        }
    }

    /// <summary>
    /// Option 1 shows a message of more than one line and removes the shell key and the settings
    /// branch; option 2 removes the shell key.
    /// </summary>
    public class J03_Desinstalar
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void QuitaLasClavesDelRegistro()
        {
            var texto = v.Responder("botonOK", () => Programa.DesinstalarMenu(1));
            Assert.Contains("\n", texto);
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(Config.Rama));

            // Re-registering and saving after each uninstall restores the keys later tests read.
            v.En(() => { Programa.RegistrarCustomFolder(); Config.GuardarConfiguracion(); });
            v.En(() => Programa.DesinstalarMenu(2));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder"));
            v.En(() => { Programa.RegistrarCustomFolder(); Config.GuardarConfiguracion(); });
        }
    }

    /// <summary>
    /// The 'x' key moves to EstiloSiguiente of the current template and resets the rotation to that
    /// template's initial mode; pbIzquierda steps back.
    /// </summary>
    public class J05_Plantillas
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void LasTeclasZyXCambianLaPlantilla()
        {
            var inicial = IconoPredefinido.Estilo;
            v.En(() => Tecla(ColoresMuestra.ColorR, 'x'));
            Assert.Equal(Programa.EstiloSiguiente(inicial), IconoPredefinido.Estilo);
            Assert.Equal(IconoPredefinido.ObtenerModoInicial(), Config.ModoRotado);
            v.Pulsar("pbIzquierda");
            Assert.Equal(inicial, IconoPredefinido.Estilo);
        }
    }

    /// <summary>
    /// Applies palette colours to body, tab, window background and sample background, then switches
    /// palettes by button and by key.
    /// </summary>
    public class J06_Paletas
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void LaMuestraPintaCuerpoSolapaYFondos()
        {
            v.En(() => ColoresMuestra.ToggleColor(null, null));
            var paleta = v.En(() => Campo<ColoresPaleta>(v.Form, "_paletaEnUso"));
            var uno = v.En(() => paleta.Controls["Paleta1"].BackColor);
            var dos = v.En(() => paleta.Controls["Paleta2"].BackColor);
            v.En(() => Evento(paleta.Controls["Paleta1"], "OnClick", EventArgs.Empty));
            Vista.Igual(uno, Vista.Cuerpo(v));

            // What a click with Alt, Ctrl or Shift raises.
            v.En(() => typeof(ColoresPaleta).GetProperty("Color").SetValue(paleta, dos));
            v.En(() => Llamar(typeof(ColoresPaleta), paleta, "EventoCambiaColorTab", new object[] { null }));
            Vista.Igual(dos, Vista.Solapa(v));
            Vista.Igual(uno, Vista.Cuerpo(v));
            v.En(() => Llamar(typeof(ColoresPaleta), paleta, "EventoCambiaColorFondo", new object[] { null }));
            Vista.Igual(dos, v.Form.BackColor);
            v.En(() => Llamar(typeof(ColoresPaleta), paleta, "EventoCambiaColorMuestraFondo", new object[] { null }));
            Vista.Igual(dos, IconoMuestra.PanelFondo.BackColor);

            var id = Config.IdPaleta;
            v.Pulsar("pbPaletas");
            // Palette ids run 1 to 5: id % 5 + 1 turns 3 into 4 and 5 into 1. The 'c' key advances
            // again, so from 5 it reaches (5 + 1) % 5 + 1 = 2.
            Assert.Equal(id % 5 + 1, Config.IdPaleta);
            v.En(() => Tecla(ColoresMuestra.ColorR, 'c'));
            Assert.Equal((id + 1) % 5 + 1, Config.IdPaleta);
            // Switching palettes replaces the palette control.
            Assert.NotSame(paleta, v.En(() => Campo<ColoresPaleta>(v.Form, "_paletaEnUso")));
        }
    }

    public class J07_Rueda
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElClicTomaElColorDeLaRueda()
        {
            v.En(() => ColoresMuestra.ToggleColor(null, null));
            // Reads the wheel resource at the click point, so the expected colour is the image
            // pixel at the same coordinates.
            var esperado = Properties.Resources.RuedaColores.GetPixel(120, 82);
            v.En(() => Evento(ColoresRueda.Imagen, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 120, 82, 0)));
            Vista.Igual(esperado, Vista.Cuerpo(v));
            Vista.Igual(esperado, ColoresMuestra.PanelColor.BackColor);

            // Outside the wheel the pixel is transparent and nothing is picked.
            v.En(() => Evento(ColoresRueda.Imagen, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 2, 2, 0)));
            v.En(() => Evento(ColoresRueda.Imagen, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 2, 2, 0)));
            Vista.Igual(esperado, Vista.Cuerpo(v));
        }
    }

    /// <summary>
    /// RGB text is applied when a field loses focus: 300 is clamped to 255, and an empty field is
    /// marked with ColorError while the colour stays as it was.
    /// </summary>
    public class J08_CamposRgb
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElValorSeAplicaAlPerderElFoco()
        {
            v.En(() =>
            {
                ColoresMuestra.ToggleColor(null, null);
                ColoresMuestra.ColorR.Text = "300";
                ColoresMuestra.ColorG.Text = "0";
                ColoresMuestra.ColorB.Text = "7";
                Evento(ColoresMuestra.ColorR, "OnLostFocus", EventArgs.Empty);
            });
            Assert.Equal("255", ColoresMuestra.ColorR.Text);
            Vista.Igual(Color.FromArgb(255, 0, 7), Vista.Cuerpo(v));

            v.En(() =>
            {
                ColoresMuestra.ColorG.Text = "";
                Evento(ColoresMuestra.ColorG, "OnLostFocus", EventArgs.Empty);
            });
            Assert.Equal(ColoresMuestra.ColorError, ColoresMuestra.ColorG.BackColor);
            Vista.Igual(Color.FromArgb(255, 0, 7), Vista.Cuerpo(v));
            // Reloads the RGB fields from the current colour, which replaces the empty G field.
            v.En(() => ColoresMuestra.CargarColorRgbValor());
        }
    }

    /// <summary>
    /// Clicking the tab panel sets EsSolapa to 1 and the space key returns it to 0; with template
    /// 4, which has no tab colour, the click leaves it at 0.
    /// </summary>
    public class J09_CuerpoYSolapa
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElIndicadorPasaDeCuerpoASolapa()
        {
            v.En(() => Evento(ColoresMuestra.PanelColorTab, "OnClick", EventArgs.Empty));
            Assert.Equal(1, Config.EsSolapa);
            v.En(() => Tecla(ColoresMuestra.ColorR, ' '));
            Assert.Equal(0, Config.EsSolapa);

            // Template 4 has no tab colour.
            var inicial = IconoPredefinido.Estilo;
            // Both loops use 'x' and end only once the template comes round to the value wanted.
            while (IconoPredefinido.Estilo != 4)
                v.En(() => Tecla(ColoresMuestra.ColorR, 'x'));
            v.En(() => Evento(ColoresMuestra.PanelColorTab, "OnClick", EventArgs.Empty));
            Assert.Equal(0, Config.EsSolapa);
            while (IconoPredefinido.Estilo != inicial)
                v.En(() => Tecla(ColoresMuestra.ColorR, 'x'));
        }
    }

    /// <summary>
    /// The wheel over favourite slot 2 stores the current colour, which is saved to the registry as
    /// "R G B". A right click clears the slot to white without changing the body, and a plain click
    /// on slot 1 applies its saved colour.
    /// </summary>
    public class J10_Favoritos
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void LaRuedaGuardaElClicDerechoBorraYElClicUsa()
        {
            var favoritos = v.En(() => Campo<ColoresPersonales>(v.Form, "_coloresPersonales"));
            v.En(() => ColoresMuestra.ToggleColor(null, null));
            var actual = Config.ColorPrincipal;
            var ranura = v.En(() => favoritos.Controls["Predefinido2"]);
            v.En(() => Evento(ranura, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 3, 3, 120)));
            Vista.Igual(actual, ranura.BackColor);
            v.En(() => Config.GuardarConfiguracion());
            Assert.Equal(actual.R + " " + actual.G + " " + actual.B, Registro.Leer(Config.Rama, "Slot2"));

            v.En(() =>
            {
                Evento(ranura, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 3, 3, 0));
                Evento(ranura, "OnClick", EventArgs.Empty);
            });
            Vista.Igual(Color.White, Config.ColoresFavoritos[2]);
            Vista.Igual(actual, Vista.Cuerpo(v));

            v.En(() => Evento(favoritos.Controls["Predefinido1"], "OnClick", EventArgs.Empty));
            Vista.Igual(Color.FromArgb(40, 50, 60), Vista.Cuerpo(v));
        }
    }

    /// <summary>
    /// Rotating template 1 by 90 degrees turns the opaque point (240, 200) transparent; three turns
    /// in all return it to no rotation and the same body colour.
    /// </summary>
    public class J11_Rotar
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElBotonYLaTeclaVGiranSegunLaPlantilla()
        {
            // Template 1 must be current; the other tests here change the template and step it
            // back afterwards.
            Assert.Equal(1, IconoPredefinido.Estilo);
            var cuerpo = Vista.Cuerpo(v);
            Assert.Equal(255, v.PixelVista(240, 200).A);
            v.Pulsar("pbRotar");
            Assert.Equal(RotateFlipType.Rotate90FlipNone, Config.ModoRotado);
            // Turned 90 degrees, the empty band above the folder is now on the right.
            Assert.Equal(0, v.PixelVista(240, 200).A);
            v.En(() => Tecla(ColoresMuestra.ColorR, 'v'));
            v.En(() => Tecla(ColoresMuestra.ColorR, 'v'));
            Assert.Equal(RotateFlipType.RotateNoneFlipNone, Config.ModoRotado);
            Vista.Igual(cuerpo, Vista.Cuerpo(v));
        }
    }

    /// <summary>
    /// Drops on the sample background: a folder becomes the destination and its folder.jpg paints
    /// the body, and a dropped .JPG paints the body too.
    /// </summary>
    public class J12_Arrastrar
    {
        private readonly Ventana v = Ventana.Instancia;

        private void Soltar(string camino) => Archivo.Soltar(v, IconoMuestra.PanelFondo, camino);

        /// <summary>
        /// Writes a 64 x 64 JPEG of one colour; JPEG loss is why the checks use colour ranges and
        /// not exact values.
        /// </summary>
        private static void Jpg(string camino, Color color)
        {
            using var bmp = new Bitmap(64, 64);
            using (var g = Graphics.FromImage(bmp)) g.Clear(color);
            bmp.Save(camino, ImageFormat.Jpeg);
        }

        [Fact]
        public void UnaCarpetaEsElDestinoYUnJpgPintaLaCarpeta()
        {
            var album = Path.Combine(Destino, "album");
            Directory.CreateDirectory(album);
            Jpg(Path.Combine(album, "folder.jpg"), Color.Red);
            Soltar(album);
            Assert.Equal(album, Config.CarpetaDestino);
            Assert.Equal("album", Programa.NombreCarpetaDestino);
            var cuerpo = Vista.Cuerpo(v);
            Assert.True(cuerpo.R > 200 && cuerpo.G < 60 && cuerpo.B < 60, cuerpo.ToString());

            // The upper-case .JPG extension is still taken as an image, which sets ArchivoImagen.
            var foto = Path.Combine(Destino, "foto.JPG");
            Jpg(foto, Color.Blue);
            Soltar(foto);
            cuerpo = Vista.Cuerpo(v);
            Assert.True(cuerpo.B > 200 && cuerpo.R < 60, cuerpo.ToString());
            Assert.True(Config.ArchivoImagen);

            // A colour, then a file that is not a .jpg: rotating keeps the colour.
            var paleta = v.En(() => Campo<ColoresPaleta>(v.Form, "_paletaEnUso"));
            v.En(() => Evento(paleta.Controls["Paleta1"], "OnClick", EventArgs.Empty));
            Soltar(Archivo.Png(Destino, "nota.png", Color.Blue, 8));
            for (var i = 0; i < 3; i++) v.Pulsar("pbRotar");
            Vista.Igual(v.En(() => paleta.Controls["Paleta1"].BackColor), Vista.Cuerpo(v));
            // Sets the destination back to Destino for later tests.
            v.En(() => Config.CarpetaDestino = Destino);
        }
    }

    /// <summary>
    /// A double click changes the sample background and stores it. The 't' key steps the theme,
    /// wrapping from MaximoTema to 0, and only a non-zero theme has a background image. Skin 0 then
    /// pbSkin gives fixed colours.
    /// </summary>
    public class J13_Aspecto
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void FondoTemaYEsquema()
        {
            var fondo = IconoMuestra.PanelFondo.BackColor;
            v.En(() => Evento(IconoMuestra.PanelFondo, "OnDoubleClick", EventArgs.Empty));
            Assert.NotEqual(fondo, IconoMuestra.PanelFondo.BackColor);
            Assert.Equal(IconoMuestra.PanelFondo.BackColor, Config.ColorFondoMuestra);

            var tema = Config.IdTema;
            v.En(() => Tecla(ColoresMuestra.ColorR, 't'));
            Assert.Equal(tema == Config.MaximoTema ? 0 : tema + 1, Config.IdTema);
            Assert.Equal(Config.IdTema != 0, v.En(() => v.Form.BackgroundImage != null));

            v.En(() => Config.Skin = 0);
            v.Pulsar("pbSkin");
            Vista.Igual(Color.FromArgb(222, 222, 222), v.Form.BackColor);
            Vista.Igual(Color.FromArgb(173, 173, 173), Vista.Cuerpo(v));
            // Preset 1 turns the folder 90 degrees, which brings the tab to the right.
            Vista.Igual(Color.FromArgb(255, 162, 170), v.PixelVista(215, 50));
        }
    }

    /// <summary>
    /// Every option in the settings panel is written to the registry or takes effect at once;
    /// Ctrl+F1 writes the settings to the log.
    /// </summary>
    public class J22_Configuracion
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void ElPanelGuardaCadaOpcion()
        {
            // Started in English, the language list shows English and saves nothing.
            Config.IdiomaActual = "en";
            // The saved language is read before the panel opens, to show that opening it writes
            // nothing.
            var guardado = Registro.Leer(Config.Rama, Config.RegIdioma);
            v.En(() => Config.Toggle());
            Assert.Equal(Config.EnumPaneles.Config, Config.PanelAbierto);
            var panel = Estatico<Panel>(typeof(Config), "PanelConfiguracion");
            var idiomas = v.En(() => (ComboBox)panel.Controls["comboBoxIdioma"]);
            Assert.Equal("en", v.En(() => idiomas.SelectedValue));
            Assert.Equal(guardado, Registro.Leer(Config.Rama, Config.RegIdioma));

            var shift = Estatico<CheckBox>(typeof(Config), "CheckBoxShiftMenuContextual");
            v.En(() => shift.Checked = !shift.Checked);
            var menu = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder");
            // The shell key has an "extended" value exactly when the Shift option is checked.
            Assert.Equal(shift.Checked, menu.GetValue("extended") != null);

            var portable = Estatico<CheckBox>(typeof(Config), "CheckBoxModoPortable");
            // Portable mode is flipped, its stored "1" or "0" checked, then flipped back.
            v.En(() => portable.Checked = !portable.Checked);
            Assert.Equal(portable.Checked ? "1" : "0", Registro.Leer(Config.Rama, "modoPortable"));
            v.En(() => portable.Checked = !portable.Checked);

            var bordes = Estatico<CheckBox>(typeof(Config), "CheckBoxBordesRedondeados");
            v.En(() => bordes.Checked = true);
            Assert.Equal("1", Registro.Leer(Config.Rama, "bordeRed"));
            // With rounded corners the form region leaves out the corner (0, 0) and keeps the
            // centre (400, 250) of the 800 x 500 window.
            Assert.False(v.En(() => v.Form.Region.IsVisible(0, 0)));
            Assert.True(v.En(() => v.Form.Region.IsVisible(400, 250)));

            var texto = v.Responder("botonOK", () =>
            {
                // Selection alone is not enough; the committed-change handler shows the restart
                // message and saves "fr".
                idiomas.SelectedValue = "fr";
                Llamar(typeof(ComboBox), idiomas, "OnSelectionChangeCommitted", EventArgs.Empty);
            });
            Assert.Equal(Cadenas.Config_CambioIdioma, texto);
            Assert.Equal("fr", Registro.Leer(Config.Rama, Config.RegIdioma));

            v.En(() => Evento(ColoresMuestra.ColorR, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.F1)));
            Assert.Contains("usarShiftMenuContextual", File.ReadAllText(Log.ArchivoLog));
            v.En(() => Config.Toggle());
            Assert.Equal(Config.EnumPaneles.Ninguno, Config.PanelAbierto);
        }
    }

    /// <summary>
    /// The UI culture comes from the saved language: "de" loads German strings, an unknown code
    /// falls back to English and saves "en", and each listed language has a resource set of its
    /// own, since parents are not tried.
    /// </summary>
    public class J23_Idiomas
    {
        [Fact]
        public void LaCulturaSaleDeLoGuardadoOEsIngles()
        {
            var cultura = System.Threading.Thread.CurrentThread.CurrentUICulture;
            try
            {
                Registro.Escribir(Config.Rama, Config.RegIdioma, "de");
                Llamar(typeof(Program), null, "Idioma");
                Assert.Equal("Symbole", Cadenas.Iconos_Titulo);

                Registro.Escribir(Config.Rama, Config.RegIdioma, "xx");
                Llamar(typeof(Program), null, "Idioma");
                Assert.Equal("Icons", Cadenas.Iconos_Titulo);
                Assert.Equal("en", Registro.Leer(Config.Rama, Config.RegIdioma));

                foreach (var idioma in Idiomas.ListaIdiomas)
                    Assert.NotNull(Cadenas.ResourceManager.GetResourceSet(new System.Globalization.CultureInfo(idioma.Key), true, false));
            }
            finally
            {
                // Restores the thread culture and the current language even when an assertion
                // fails, so later tests read their own strings.
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultura;
                Config.IdiomaActual = "es";
            }
        }
    }

    /// <summary>
    /// The four navigation controls each make one attempt, so the log count rises by exactly four.
    /// </summary>
    public class J27_Web
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void BotonesYMenuNavegan()
        {
            // Mono opens no URL here, so each attempt leaves NavegarHacia's error in the log.
            int Intentos() => File.ReadAllText(Log.ArchivoLog).Split(new[] { "=> NavegarHacia -" }, StringSplitOptions.None).Length;
            var antes = Intentos();
            v.En(() =>
            {
                v.Pulsar("pbWeb");
                v.Pulsar("pbAyuda");
                Campo<ToolStripMenuItem>(v.Form, "menuUserGuide").PerformClick();
                Campo<ToolStripMenuItem>(v.Form, "menuWebSite").PerformClick();
            });
            Assert.Equal(antes + 4, Intentos());
        }
    }

    /// <summary>
    /// A right click on the form opens the context menu, a drag on the banner goes to the window
    /// manager, and closing saves the background colour as "1 2 3" and disposes the form.
    /// </summary>
    public class J28_Ventana
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void MenuArrastreYCerrarGuardaLaConfiguracion()
        {
            var menu = v.En(() => Campo<ContextMenuStrip>(v.Form, "contextMenuPrincipal"));
            v.En(() => Evento(v.Form, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 300, 300, 0)));
            Assert.True(v.En(() => menu.Visible));
            v.En(() => menu.Close());

            // Dragging the banner hands the window to the window manager (user32 stand-in).
            v.En(() => Evento(Campo<PictureBox>(v.Form, "pictureBoxBanner"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));

            // The colour is set just before closing, so the saved value can only come from the
            // save done on close.
            v.En(() => Config.ColorFondo = Color.FromArgb(1, 2, 3));
            v.Pulsar("pbCerrar");
            Assert.Equal("1 2 3", Registro.Leer(Config.Rama, "colorFondo"));
            Assert.True(v.Form.IsDisposed);
        }
    }
}
