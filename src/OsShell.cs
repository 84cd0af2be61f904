/*
 * Declares the Win32 calls used by the program: SendMessage and ReleaseCapture from user32, and
 * SHGetSetFolderCustomSettings from Shell32 with the settings structure it reads or writes. The
 * two enums supply the mask and write-mode values passed to that call when setting a folder's
 * icon.
 */
using System;
using System.Runtime.InteropServices;

namespace CustomFolder3 {
    static class OsShell {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
            int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public enum FolderSettingsMask : uint {
            /// <summary>
            /// Marks the icon fields (pszIconFile, cchIconFile, iIconIndex) as the ones the call
            /// should use.
            /// </summary>
            FCSM_ICONFILE = 0x10
        }

        public enum CustomSettingsParams : uint {
            /// <summary>
            /// Passed as dwReadWrite to make the call write the settings.
            /// </summary>
            FCS_FORCEWRITE = 0x2
        }

        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        public static extern uint SHGetSetFolderCustomSettings(ref LpshFolderCustomSettings pfcs, [MarshalAs(UnmanagedType.LPWStr)] string pszPath, uint dwReadWrite);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LpshFolderCustomSettings {
            private readonly uint dwSize;
            public uint dwMask;
            private readonly IntPtr pvid;
            [MarshalAs(UnmanagedType.LPTStr)] private readonly string pszWebViewTemplate;
            private readonly uint cchWebViewTemplate;
            [MarshalAs(UnmanagedType.LPTStr)] private readonly string pszWebViewTemplateVersion;
            [MarshalAs(UnmanagedType.LPTStr)] private readonly string pszInfoTip;
            private readonly uint cchInfoTip;
            private readonly IntPtr pclsid;
            private readonly uint dwFlags;
            [MarshalAs(UnmanagedType.LPTStr)] public string pszIconFile;
            public uint cchIconFile;
            public int iIconIndex;
            [MarshalAs(UnmanagedType.LPTStr)] private readonly string pszLogo;
            private readonly uint cchLogo;
        }
    }
}
