/*
 * Tests the update check and pushed notices by writing files into the folder named by
 * CF_CARPETA_ACTUALIZACIONES. A published version of 341 yields false and 342 yields true. Notices
 * are lines of '*'-separated fields: id, first and last day, then one text for each language.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static CustomFolder3.Tests.Ventana;

namespace CustomFolder3.Tests
{
    /// <summary>The folder that the update server's stand-in serves (run.sh starts it).</summary>
    internal static class Servidor
    {
        /// <summary>
        /// Path.Combine throws if the variable is unset. The file replaces any earlier one of the
        /// same name.
        /// </summary>
        public static void Publicar(string archivo, string contenido) => File.WriteAllText(
            Path.Combine(Environment.GetEnvironmentVariable("CF_CARPETA_ACTUALIZACIONES"), "cf", "update", archivo), contenido);
    }

    public class J25_Actualizaciones
    {
        private readonly Ventana v = Ventana.Instancia;

        [Fact]
        public void SoloUnaVersionMayorMuestraElEnlace()
        {
            Servidor.Publicar("cfversion.fenmevel", "341");
            Assert.False(Config.BuscarActualizaciones().Result);

            Servidor.Publicar("cfversion.fenmevel", "342");
            Assert.True(Config.BuscarActualizaciones().Result);
            var enlace = v.En(() => Campo<LinkLabel>(v.Form, "linkLabelUpdate"));
            // Hiding the link first means its later Visible can only come from
            // BuscarActualizaciones.
            v.En(() => enlace.Visible = false);
            v.En(() => Programa.BuscarActualizaciones(enlace));
            // Polls for up to 10 seconds because the link is shown after the check finishes.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => v.En(() => enlace.Visible), 10000));
            Assert.Equal(Cadenas.Programa_ActualizarAplicacionMensaje, enlace.Text);

            // Mono opens no URL here: the link and the update button each log the attempt.
            v.En(() =>
            {
                Llamar(typeof(LinkLabel), enlace, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(enlace.Links[0]));
                v.Pulsar("pbActualizar");
            });
            // Invoke waits for the UI work, so both clicks are in the log before it is read.
            var log = File.ReadAllText(Log.ArchivoLog);
            Assert.Contains("=> ActualizacionManual -", log);
            Assert.Contains("=> NavegarHacia -", log);
        }
    }

    public class J26_Notificaciones
    {
        private readonly Ventana v = Ventana.Instancia;

        /// <summary>
        /// For example, id 7001 gives "7001*first*last*en 7001*es 7001*fr 7001*it*…", so only
        /// English, Spanish and French carry text.
        /// </summary>
        private static string Aviso(long id, DateTime desde, DateTime hasta) =>
            id + "*" + desde.ToString("yyyyMMdd") + "*" + hasta.ToString("yyyyMMdd") +
            "*en " + id + "*es " + id + "*fr " + id + "*it*pt*ru*de*ko*nl*zh";

        [Fact]
        public void UnAvisoVigenteSeMuestraUnaVezEnElIdioma()
        {
            var hoy = DateTime.Today;
            // Notice 7001 runs through today. Notice 7002 has a higher id but ended two days ago.
            Servidor.Publicar("cfpush.fenmevel", Aviso(7001, hoy.AddDays(-1), hoy) + "\n" + Aviso(7002, hoy.AddDays(-9), hoy.AddDays(-2)));
            Config.IdNotificacion = 7000;
            Config.IdiomaActual = "fr";
            try
            {
                // Only 7001 shows, in French, and the stored id moves up to it.
                Assert.Equal("fr 7001", v.Responder("botonOK", Programa.BuscarPush, 15));
                Assert.Equal(7001, Config.IdNotificacion);
                // The same notice is not shown a second time.
                Assert.Null(v.Responder("botonOK", Programa.BuscarPush, 5));
                Assert.Equal(7001, Config.IdNotificacion);
            }
            finally
            {
                // Puts back the Spanish that Ventana set, for the test classes that run later.
                Config.IdiomaActual = "es";
            }
        }
    }
}
