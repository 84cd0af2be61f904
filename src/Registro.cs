/*
 * Reads and writes string values under HKEY_CURRENT_USER. It also manages a per-user CustomFolder
 * verb on the folder context menu: it creates the verb pointing at CustomFolder3.exe, switches it
 * to Shift-only, and deletes it along with the application's settings key. Every method catches
 * exceptions and logs them with its method name instead of throwing, so callers only see a null
 * from Leer or an unchanged registry.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace CustomFolder3 {
    public static class Registro {
        private const string Vacio = "";

        public static void Escribir(string rama, string clave, string valor) {
            try {
                // CreateSubKey opens the key or creates it, so the first write succeeds.
                RegistryKey subclave = Registry.CurrentUser.CreateSubKey(rama);
                if (subclave == null)
                    return;

                subclave.SetValue(clave, valor);
                subclave.Close();
            } catch (Exception Ex) {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, Ex.ToString());
            }
        }

        /// <summary>
        /// Returns null if the key or value is missing or on error. Any stored type is returned as
        /// text through ToString.
        /// </summary>
        public static string Leer(string rama, string clave) {
            string Valor = null;

            try {
                RegistryKey subclave = Registry.CurrentUser.OpenSubKey(rama);

                if (subclave != null) {
                    if (subclave.GetValue(clave) != null)
                        Valor = subclave.GetValue(clave).ToString();

                    subclave.Close();
                }
            } catch (Exception Ex) {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, Ex.ToString());
            }

            return Valor;
        }

        public static void UsarShiftMenuContextual(bool Valor) {
            try {
                if (Registry.CurrentUser == null)
                    return;

                // Opened writable because SetValue and DeleteValue need it. If the verb key does
                // not exist, rkey is null and nothing changes.
                RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder", true);

                if (Valor) {
                    // An empty extended value makes Explorer show the verb only on
                    // Shift+right-click.
                    rkey?.SetValue("extended", Vacio);
                } else {
                    // DeleteValue throws when the value is absent; the exception is caught and
                    // logged below.
                    rkey?.DeleteValue("extended");
                }

                rkey?.Close();
            } catch (Exception Ex) {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, Ex.ToString());
            }
        }

        public static void CrearMenuContextualCustomFolder(string Carpeta) {
            try {
                RegistryKey rkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder");
                // Carpeta is joined directly, so it must end with a separator: "C:\Apps\" gives
                // "C:\Apps\CustomFolder3.exe, 0".
                rkey?.SetValue("icon", Carpeta + @"CustomFolder3.exe, 0");
                rkey?.Close();

                rkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Classes\Directory\shell\CustomFolder\command");
                if (rkey == null)
                    return;

                // The unnamed default value holds the command line. Explorer replaces the quoted
                // %1 with the clicked folder's path, and the quotes keep paths with spaces as one
                // argument.
                rkey.SetValue(Vacio, Carpeta + "CustomFolder3.exe \"%1\"");
                rkey.Close();
            } catch (Exception Ex) {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, Ex.ToString());
            }
        }

        public static void DesinstalarPortable() {  
            try {
                // With false, a missing key is not an error.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Classes\Directory\shell\CustomFolder", false);
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\" + Cadenas.CustomFolder_NombreAplicacion, false);
            } catch (Exception Ex) {
                Archivos.EscribirErroresLog(MethodBase.GetCurrentMethod()?.Name, Ex.ToString());
            }
        }
    }
}
