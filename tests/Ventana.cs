using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CustomFolder3.Tests
{
    /// <summary>
    /// Starts the program's main window once, as Program.Main does with a folder argument, on its
    /// own UI thread; the tests reach it through En(...). The program keeps its state in statics,
    /// so every test class shares this one window, in the order PorNombre gives.
    /// </summary>
    public sealed class Ventana
    {
        private static readonly Lazy<Ventana> Unica = new Lazy<Ventana>(() => new Ventana());
        public static Ventana Instancia => Unica.Value;

        public static readonly string Destino = Path.Combine(Path.GetTempPath(), "cf3-destino-" + Guid.NewGuid().ToString("N").Substring(0, 6));
        public MainForm Form { get; private set; }

        private Ventana()
        {
            Directory.CreateDirectory(Destino);
            // Saved settings from an earlier run, and a log over 1 MiB.
            Registro.Escribir(Config.Rama, "colorPrincipal", "10 20 30");
            Registro.Escribir(Config.Rama, "Slot1", "40 50 60");
            Registro.Escribir(Config.Rama, "lang", "es");
            File.WriteAllBytes(Log.ArchivoLog, new byte[1048577]);

            var listo = new ManualResetEvent(false);
            var hilo = new Thread(() =>
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("es");
                Config.IdiomaActual = "es";
                Programa.RestablecerLog();
                Programa.CarpetaDestino = Destino;
                Programa.NombreCarpetaDestino = Path.GetFileName(Destino);
                Config.CarpetaDestino = Destino;
                Config.NombreCarpetaDestino = Path.GetFileName(Destino);
                Form = new MainForm();
                Form.Shown += (s, e) => listo.Set();
                Application.Run(Form);
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
            Assert.True(listo.WaitOne(TimeSpan.FromSeconds(60)), "the main window did not show");
        }

        public void En(Action accion) => Form.Invoke(accion);

        public T En<T>(Func<T> funcion) => (T)Form.Invoke(funcion);

        /// <summary>
        /// Runs accion on the UI thread and presses boton on the Mensaje it shows, waiting up to
        /// segundos for one that comes later; null when none was shown.
        /// </summary>
        public string Responder(string boton, Action accion, int segundos = 0)
        {
            string texto = null;
            using var temporizador = new System.Threading.Timer(_ => Form.BeginInvoke(new Action(() =>
            {
                var mensaje = Application.OpenForms.OfType<Mensaje>().FirstOrDefault(m => m.Visible);
                if (mensaje == null) return;
                texto = Campo<Label>(mensaje, "lblMensajeTexto").Text;
                ((Button)mensaje.Controls.Find(boton, true)[0]).PerformClick();
            })), null, 300, 300);
            En(accion);
            SpinWait.SpinUntil(() => texto != null, TimeSpan.FromSeconds(segundos));
            return texto;
        }

        public static T Campo<T>(object objeto, string nombre) =>
            (T)objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);

        public static T Estatico<T>(Type tipo, string nombre) =>
            (T)tipo.GetField(nombre, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public static object Llamar(Type tipo, object objeto, string nombre, params object[] argumentos) =>
            tipo.GetMethod(nombre, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Invoke(objeto, argumentos);

        /// <summary>Raises a control's event the way a click, a key or the mouse would.</summary>
        public static void Evento(Control control, string metodo, EventArgs e) =>
            typeof(Control).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>Clicks one of the main window's picture-box buttons, such as "pbAplicar".</summary>
        public void Pulsar(string boton) => En(() => Evento(Campo<PictureBox>(Form, boton), "OnClick", EventArgs.Empty));

        /// <summary>
        /// Loads a panel's folder anew, as the next start does, with the panel's own method
        /// (cargar); the drop handler that it adds a second time is taken off again.
        /// </summary>
        public void Recargar(Type panel, string cargar, FlowLayoutPanel flujo) => En(() =>
        {
            var abierto = flujo.Parent.Visible;
            flujo.Controls.Clear();
            Llamar(panel, null, cargar, Form);
            flujo.DragDrop -= (DragEventHandler)Delegate.CreateDelegate(typeof(DragEventHandler),
                panel.GetMethod("ArrastrarObjeto", BindingFlags.NonPublic | BindingFlags.Static));
            flujo.Parent.Visible = abierto;
        });

        /// <summary>A pixel of the preview's picture.</summary>
        public Color PixelVista(int x, int y) => En(() => Pixel(IconoMuestra.Imagen.Image, x, y));

        /// <summary>Raises a key press on a control as typing would (its KeyPress handlers).</summary>
        public static void Tecla(Control control, char tecla)
        {
            var clave = typeof(Control).GetField("KeyPressEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var eventos = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
                .GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            ((KeyPressEventHandler)eventos[clave])?.Invoke(control, new KeyPressEventArgs(tecla));
        }

        public static Color Pixel(Image imagen, int x, int y) => ((Bitmap)imagen).GetPixel(x, y);
    }
}
