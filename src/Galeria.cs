/*
 * Writes a static HTML gallery to CFGallery.html in the user's AppData CustomFolder directory,
 * then opens it. It collects file URLs for the .ico files in Art and Icons and the .png files in
 * Emblems under the given folder, then writes a header, three sections and a pair of links for
 * each image. Each thumbnail links to #img_N, and the element with id img_N is a full-screen
 * overlay that the CSS :target rule reveals. N runs on across all three sections, so overlay ids
 * do not repeat. The three lists are static and cleared only when their folder exists, so a
 * missing folder leaves the entries from an earlier call.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace CustomFolder3
{
    internal class Galeria
    {
        /// <summary>
        /// Its text form "0" marks an icon entry that writes NuevaLinea instead of an image.
        /// </summary>
        private const int Zero = 0;
        /// <summary>
        /// Horizontal rule written in place of an icon entry equal to "0"; such an entry uses up no
        /// id.
        /// </summary>
        private const string NuevaLinea = "<HR>";
        private const string Barra = "/";
        private const string Retrobarra = "\\";
        private const string Iconos = "Icons\\";
        private const string Art = "Art\\";
        private const string Emblemas = "Emblems\\";
        /// <summary>
        /// Static, so entries persist between calls; each list is refilled only inside its folder's
        /// existence check.
        /// </summary>
        private static readonly List<string> ListaCreaciones = new List<string>();
        private static readonly List<string> ListaIconos = new List<string>();
        private static readonly List<string> ListaEmblemas = new List<string>();

        public static void Pagina( string carpetaAplicacion )
        {
            // Makes sure the AppData folder exists before files are copied in and the page is
            // written there.
            if (!Archivos.ExisteCarpeta( System.Environment.GetEnvironmentVariable( "AppData" ) + "\\CustomFolder" ))
            {
                Archivos.CrearCarpeta( System.Environment.GetEnvironmentVariable( "AppData" ) + "\\CustomFolder" );
            }

            string camino = System.Environment.GetEnvironmentVariable( "AppData" ) + "\\CustomFolder\\CFGallery.html";

            // The page refers to the logo and favicon by bare file names, so they are copied next
            // to CFGallery.html.
            Archivos.CopiarArchivo( Config.CarpetaAplicacion + "res\\cflogo.png",
                System.Environment.GetEnvironmentVariable( "AppData" ) + "\\CustomFolder\\cflogo.png" );
            Archivos.CopiarArchivo( Config.CarpetaAplicacion + "res\\favicon.png",
                System.Environment.GetEnvironmentVariable( "AppData" ) + "\\CustomFolder\\favicon.png" );

            // Opens the body and the white content box; the logo's id "logo" is the back-to-top
            // target, and the three links jump to the section ids creaciones, iconos and emblemas.
            string patronCabecera = "<body><div class=\"cdiv\"><img class=\"mTop\" src=\"cflogo.png\" alt=\"" +
                                    Cadenas.tituloCompania +
                                    "\" id=\"logo\" /></div><div class=\"content box\"><a class=\"controlPanel\" href=\"#creaciones\">" +
                                    Cadenas.webSeccionArt +
                                    "</a><a class=\"controlPanel\" href=\"#iconos\">" + Cadenas.webSeccionIconos +
                                    "</a><a class=\"controlPanel\" href=\"#emblemas\">" +
                                    Cadenas.webSeccionEmblemas + "</a>";
            // Each section heading carries its anchor id and links back to #logo.
            string patronArt = "<a href =\"#logo\"><p id =\"creaciones\" class=\"seccion\">" +
                               Cadenas.webSeccionArt + "</p></a>";
            string patronIconos = "<a href =\"#logo\"><p id =\"iconos\" class=\"seccion\">" +
                                  Cadenas.webSeccionIconos + "</p></a>";
            string patronEmblemas = "<a href =\"#logo\"><p id =\"emblemas\" class=\"seccion\">" +
                                    Cadenas.webSeccionEmblemas + "</p></a>";
            // Joins each overlay link's href to its id. With id 3 the line starts `<a href ="#i_3"
            // class="projecting exiting" id="img_3">`, which is the element that #img_3 targets.
            string patronPortada = "\" class=\"projecting exiting\" id=\"img_";


            if (Archivos.ExisteCarpeta( carpetaAplicacion + Art ))
            {
                string[] archivosArt = Directory.GetFiles( carpetaAplicacion + Art, "*.ico" );
                ListaCreaciones.Clear();

                foreach (string archivo in archivosArt)
                {
                    ListaCreaciones.Add( "file:///" + archivo.Replace( " ", "%20" ) );
                }
            }

            //Icons
            if (Archivos.ExisteCarpeta( carpetaAplicacion + Iconos ))
            {
                string[] archivosIconos = Directory.GetFiles( carpetaAplicacion + Iconos, "*.ico" );
                ListaIconos.Clear();

                foreach (string archivo in archivosIconos)
                {
                    ListaIconos.Add( "file:///" + archivo.Replace( " ", "%20" ) );
                }
            }

            //Emblems
            if (Archivos.ExisteCarpeta( carpetaAplicacion + Emblemas ))
            {
                string[] archivosEmblemas = Directory.GetFiles( carpetaAplicacion + Emblemas, "*.png" );
                ListaEmblemas.Clear();

                foreach (string archivo in archivosEmblemas)
                {
                    ListaEmblemas.Add( "file:///" + archivo.Replace( " ", "%20" ) );
                }
            }

            //CrearCarpeta
            if (!Archivos.ExisteCarpeta( carpetaAplicacion + "res" ))
            {
                Archivos.CrearCarpeta( carpetaAplicacion + "res" );
            }


            //Escribir pagia
            if (Archivos.ExisteArchivo( camino ))
            {
                Archivos.EliminarArchivo( camino );
            }

            using (StreamWriter sw = File.AppendText( camino ))
            {
                //Cabecera de la página

                int id = 1;

                // Head and CSS: .projecting overlays are fixed, full-screen, transparent and
                // ignore clicks until :target gives them opacity 1, pointer events and a centred,
                // transitioned image.
                sw.WriteLine(
                    "<!DOCTYPE html><html lang=\"en\"><head> <meta content=\"text/html; charset=UTF-8\" http-equiv=\"content-type\"/><link rel=\"icon\" type=\"image/png\" href =\"favicon.png\" sizes=\"64x64\" /><title>CustomFolder Gallery</title> <style>.content{margin-left: 10%; margin-right: 10%; margin-top: 60px; background-color: white;}.icono{padding: 20px;}.emblema{padding: 20px;}.icono:hover{box-shadow: 0 0 10px rgba(0, 0, 0, 0.7); background-color: #eaeaea; border-radius: 7px 7px 7px 7px; -moz-border-radius: 7px 7px 7px 7px; -webkit-border-radius: 7px 7px 7px 7px; border: 0px solid #000000;}.emblema:hover{box-shadow: 0 0 10px rgba(0, 0, 0, 0.7); background-color: #eaeaea; border-radius: 7px 7px 7px 7px; -moz-border-radius: 7px 7px 7px 7px; -webkit-border-radius: 7px 7px 7px 7px; border: 0px solid #000000;}.box{box-shadow: 0 0 10px rgba(0, 0, 0, 0.7); background-color: #ffffff; border-radius: 7px 7px 7px 7px; -moz-border-radius: 7px 7px 7px 7px; -webkit-border-radius: 7px 7px 7px 7px; border: 0px solid #000000;}.cdiv{display: table; margin: 0 auto;}.mTop{margin-top: 25px;}.seccion{text-align: center; font-size: 44px; font-family: Arial, Helvetica, sans-serif; background-color: #eaeaea; padding: 20px; color: lightgray;}.controlPanel{color: darkgray; text-decoration: none; font-family: \"Courier New\", Courier, monospace; margin-left: 15px; margin-right: 15px; border: 1px solid lightgray; padding: 20px; background-color: white;}a{text-decoration: none;} .exiting{transition:all 1s ease;-webkit-transition:all 1s ease;-moz-transition:all 1s  ease}.projecting{top:0;left:0;width:100%;height:100%;position:fixed;text-align:center;z-index:100;opacity:0;background-color:rgba(250,128,114,1);pointer-events:none}.projecting img{max-width:100%;max-height:100%;position:relative;top:-100%;transition:all .5s ease;-webkit-transition:all .6s ease;-moz-transition:all .6s ease}.projecting:target{top:0;opacity:1;transition:all .3s ease;-webkit-transition:all .3s ease;-moz-transition:all .3s ease;pointer-events:auto}.projecting:target img{top:45%;transform:translateY(-53%);-webkit-transform:translateY(-53%);-moz-transform:translateY(-53%)}</style></head>");
                sw.WriteLine( patronCabecera );
                //Creaciones
                sw.WriteLine( patronArt );
                foreach (string creacion in ListaCreaciones)
                {
                    sw.WriteLine( "<a href =\"#img_" + id + "\"><img class=\"icono\" alt=\"CustomFolder\" style=\"width:256px;height:256px;\"  src=\"" +
                                  creacion.Replace( "#", "%23" ).Replace( Retrobarra, Barra ).Replace( " ", "%20" ) + "\"/></a>" );

                    // The overlay links to #i_N, which no element has, so clicking it clears the
                    // target and hides the overlay. Art, icon and emblem paths escape # as
                    // %23.
                    sw.WriteLine( "<a href =\"#i_" + id + patronPortada + id + "\"><img class=\"icono\" alt=\"CustomFolder\" style=\"width:256px;height:256px;\"  src=\"" +
                                  creacion.Replace( "#", "%23" ).Replace( Retrobarra, Barra ) + "\"/></a>" );

                    // Raised only after both lines, so each thumbnail and its overlay share the
                    // same N.
                    id++;
                }

                //Iconos
                sw.WriteLine( patronIconos );
                foreach (string icono in ListaIconos)
                {
                    if (icono != Zero.ToString())
                    {
                        sw.WriteLine( "<a href =\"#img_" + id + "\"><img class=\"icono\" alt=\"CustomFolder\" style=\"width:256px;height:256px;\"  src=\"" +
                                      icono.Replace( "#", "%23" ).Replace( Retrobarra, Barra ).Replace( " ", "%20" ) + "\"/></a>" );

                        sw.WriteLine( "<a href =\"#i_" + id + patronPortada + id + "\"><img class=\"icono\" alt=\"CustomFolder\" style=\"width:256px;height:256px;\"  src=\"" +
                                      icono.Replace( "#", "%23" ).Replace( Retrobarra, Barra ).Replace( " ", "%20" ) + "\"/></a>" );
                        id++;
                    }
                    else
                    {
                        sw.WriteLine( NuevaLinea );
                    }
                }

                //Emblemas
                sw.WriteLine( patronEmblemas );
                // Emblems get the emblema class and no fixed size, so they show at their own pixel
                // size, unlike the 256 px icons.
                foreach (string emblema in ListaEmblemas)
                {
                    sw.WriteLine( "<a href =\"#img_" + id + "\"><img class=\"emblema\" alt=\"CustomFolder\" src=\"" +
                                  emblema.Replace( "#", "%23" ).Replace( Retrobarra, Barra ).Replace( " ", "%20" ) + "\"/></a>" );

                    sw.WriteLine( "<a href =\"#i_" + id + patronPortada + id + "\"><img class=\"emblema\" alt=\"CustomFolder\" src=\"" +
                                  emblema.Replace( "#", "%23" ).Replace( Retrobarra, Barra ).Replace( " ", "%20" ) + "\"/></a>" );
                    id++;
                }

                // Closing section with id fin, also linked back to the logo; the </div> closes the
                // content box opened in the header.
                sw.WriteLine( "<a href =\"#logo\"><p id =\"fin\" class=\"seccion\"></p></a></div>" );
                sw.WriteLine( "</body ></html >" );
                sw.Close();
            }

            // Opens the page with the program registered for .html files; a failure is logged.
            Programa.NavegarHacia( camino );
        }
    }
}
