/*
 * Reuses the folder-list window for a second list, Config.ListaCarpetasSinc, whose entries are
 * ElementoCarpetaSinc objects with an icon name read from each folder's .cf file. A dropped folder
 * passes through Cargar, which skips duplicates, stores the element and hands it to CargarNube to
 * show it. The base constructor wires the drop handler and calls the counter and state methods.
 * The overrides here therefore already run inside the base constructor, before this constructor
 * hides the apply and clear buttons.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CustomFolder3
{
    internal class MultiCarpetaSinc : Multicarpeta
    {
        public MultiCarpetaSinc()
        {
            pbAplicar.Visible = false;
            pbLimpiar.Visible = false;

            etiquetaMensajeMultiCarpetas.Text = Cadenas.MultiCarpeta_MensajeArrastrarNube;
            // The list grows from 277 to 340 pixels tall, 63 more, and both labels below it move
            // down by the same 63 (310 to 373, 340 to 403).
            flowLayoutPanelCarpetas.Size = new System.Drawing.Size(230, 340);
            etiquetaCantidadCarpetas.Location = new System.Drawing.Point(10, 373);
            etiquetaMensajeMultiCarpetas.Location = new System.Drawing.Point(10, 403);
            lblMultiCarpetas.Text = Cadenas.MultiCarpeta_CarpetasSinc;

            CarpetaSinc.OnEliminaCarpetaSinc += EliminarCarpetaSinc;
        }

        /// <summary>
        /// Config.AgregarCarpetaSinc runs once, after the drop, when it listed a folder, also when
        /// the loop returns early.
        /// </summary>
        public override void ArrastrarObjeto(object sender, DragEventArgs ev)
        {
            var cantidad = Config.ListaCarpetasSinc.Count;
            try
            {
                // A drop without file data makes the cast yield null, so the foreach throws and
                // the catch logs it. The first item that is not a folder ends the whole drop,
                // skipping the items after it and the ReproducirSonido call.
                foreach (var objeto in (string[])ev.Data.GetData(DataFormats.FileDrop))
                {
                    if (!Archivos.EsCarpeta(objeto)) return;

                    if (!Archivos.PermisosCarpeta(objeto))
                    {
                        using var mensaje = new Mensaje(Cadenas.CustomFolder_SinPermiso, Config.ColorTitulo, MessageBoxButtons.OK);
                        mensaje.ShowDialog();
                        return;
                    }

                    Cargar(objeto);
                }

                Programa.ReproducirSonido();
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
            finally
            {
                if (Config.ListaCarpetasSinc.Count != cantidad) Config.AgregarCarpetaSinc();
            }
        }

        public void Cargar(string destino)
        {
            try
            {
                //Desempaqueta la ruta del fichero .cf que guarda la carpeta seleccionada
                var icono = Archivos.DevolverNombreArchivo(Archivos.ObtieneIconoCloud(destino + @"\" + ".cf"));
                var elemento = new ElementoCarpetaSinc(destino, icono);

                //comprueba si ya existe
                if (DevolverElemento(elemento.Camino) != null) return;

                Config.ListaCarpetasSinc.Add(elemento);
                //Añadir a lista plana de la ventana hija.
                CargarNube(elemento.Camino, icono);
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }

        public void EliminarCarpetaSinc(object sender, EventArgs e)
        {
            ActualizarMarcador();
            ActualizarEstado();
            Config.EliminarCarpetaSinc();
            flowLayoutPanelCarpetas.Refresh();
        }

        /// <summary>
        /// Left empty so the hidden buttons are not re-enabled from Config.ListaCarpetas, which the
        /// base version checks.
        /// </summary>
        public override void ActualizarEstado()
        {
        }

        /// <summary>
        /// Counts ListaCarpetasSinc, also where the base constructor and base methods call it.
        /// </summary>
        public override void ActualizarMarcador()
        {
            etiquetaCantidadCarpetas.ForeColor = Config.ColorTitulo;
            etiquetaCantidadCarpetas.Text = Cadenas.MultiCarpeta_Carpetas + " " + Config.ListaCarpetasSinc.Count;
        }

        public ElementoCarpetaSinc DevolverElemento(string carpeta)
        {
            return Config.ListaCarpetasSinc.FirstOrDefault(e => e.Camino.Equals(carpeta));
        }

        public void CargarNube(string carpeta, string icono)
        {
            try
            {
                // Adds only the visible entry, one per row through the flow break;
                // Config.ListaCarpetasSinc is filled by Cargar, not here.
                var carpetaSinc = new CarpetaSinc(carpeta, icono) { Margin = new Padding(0, 0, 5, 0) };
                flowLayoutPanelCarpetas.Controls.Add(carpetaSinc.PanelCarpeta);
                flowLayoutPanelCarpetas.SetFlowBreak(carpetaSinc.PanelCarpeta, true);

                ActualizarEstado();
                ActualizarMarcador();
            }
            catch (Exception ex)
            {
                Archivos.EscribirErroresLog(System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex.ToString());
            }
        }
    }
}
