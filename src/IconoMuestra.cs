/*
 * Builds a folder-icon preview: a colored panel with the icon centered in a picture box, plus a
 * small button panel for stamping emblems onto that icon. An emblem is either composed at one of
 * nine fixed grid slots through Imagenes.Combinar, or shown as a draggable picture box over the
 * icon and merged where it is dropped. All state lives in static fields shared by every caller,
 * and the static constructor wires the events and builds the buttons once. Callers set EsFlotante
 * before EmblemaActual, call Redibujar to lay out the panel, and call BackupImagen before
 * CancelarEmblema or RestablecerImagen, since both clone that backup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomFolder3;

public static class IconoMuestra
{
    /// <summary>
    /// Panel size in pixels, applied by Redibujar; the icon box is sized by DimensionIcono alone
    /// and is not fitted to these.
    /// </summary>
    private static int _alto = 200;
    private static int _ancho = 450;
    private const BorderStyle Borde = BorderStyle.None;
    private static Color _color = Color.WhiteSmoke;
    /// <summary>
    /// Index into the palette of CambiarColorFondo; it starts at 0, but the cycle never comes back
    /// to 0.
    /// </summary>
    private static int _colorActualFondo;
    private static int _dimensionIcono = 256;
    private static Bitmap? _emblemaActual;
    private static Image? _imagenBackup;
    private static bool _estaArrastrandoEmblema;
    private static readonly PictureBox EmblemaFlotante = new();
    private static Point _puntoEmblemaMovil;
    private static readonly ToolTip ToolIcono = new();
    private static readonly ToolTip ToolNombreIcono = new();

    /// <summary>
    /// Flags indexed by button number; entries 1 to 9 are the grid slots, true meaning no emblem
    /// has been placed there yet.
    /// </summary>
    private static readonly bool[] PosicionesEmblema = new bool[12];
    /// <summary>
    /// Entries 1 to 9 hold the grid buttons, 10 the add button and 11 the cancel button; entry 0 is
    /// never filled.
    /// </summary>
    private static readonly Button[] ControlesBotonera = new Button[12];
    private static readonly Panel PanelBotonera = new();
    /// <summary>
    /// Current grid slot; 3 is the top-right cell, the one ObtenerSiguientePosicion prefers.
    /// </summary>
    private static int _posicionEmblemaActual = 3;

    public static Point UbicacionPanel { get; set; }

    public static Image? ImagenIcono { get; set; }

    public static string? Archivo { get; private set; }

    /// <summary>
    /// Static field and property initializers, PanelFondo's included, run before this body, so the
    /// panel exists when its events are attached.
    /// </summary>
    static IconoMuestra()
    {
        PanelFondo.AllowDrop = true;
        // Any dragged data is accepted as a copy here; ArrastrarObjeto ignores drops that carry no
        // file list.
        PanelFondo.DragEnter += (s, e) => e.Effect = DragDropEffects.Copy;
        PanelFondo.DragDrop += ArrastrarObjeto;
        PanelFondo.DoubleClick += CambiarColorFondo;
        EmblemaFlotante.MouseDown += PresionarMouseEmblema;
        EmblemaFlotante.MouseMove += ArrastrarMouseEmblema;
        EmblemaFlotante.MouseUp += SoltarMouseEmblema;
        // CrearBotonera also adds the button panel to PanelFondo, so the panel already holds it
        // when Redibujar adds the icon box.
        CrearBotonera();
        ResetearPosicionesEmblema();
    }

    public static bool EsFlotante { get; set; }

    /// <summary>
    /// Write-only. Assigning an emblem shows the button panel in the mode chosen by EsFlotante,
    /// with the nine slot buttons hidden in floating mode, and previews the emblem at once;
    /// assigning null hides the whole button panel.
    /// </summary>
    public static Bitmap? EmblemaActual
    {
        set
        {
            _emblemaActual = value;

            if (EsFlotante)
            {
                MostrarPanelPosiciones(false);
                if (value is not null)
                {
                    PanelBotonera.Visible = true;
                    PresentaEmblema();
                }
                else
                {
                    PanelBotonera.Visible = false;
                }
            }
            else
            {
                MostrarPanelPosiciones(true);
                if (value is not null)
                {
                    PanelBotonera.Visible = true;
                    // Also re-enables the add button, since its flag in PosicionesEmblema is never
                    // cleared.
                    ActualizarBotonera();
                    PresentaEmblema();
                }
                else
                {
                    PanelBotonera.Visible = false;
                }
            }
        }
    }

    public static int Alto
    {
        get => _alto;
        set => _alto = value;
    }

    public static int Ancho
    {
        get => _ancho;
        set => _ancho = value;
    }

    public static Color Color
    {
        get => _color;
        set => _color = value;
    }

    public static Panel PanelFondo { get; } = new();

    public static PictureBox Imagen { get; } = new();

    public static int DimensionIcono
    {
        get => _dimensionIcono;
        set => _dimensionIcono = value;
    }

    private static void ActualizarBotonera()
    {
        // Runs through index 11, so the add and cancel buttons follow flags 10 and 11, which stay
        // true; used grid slots become disabled and transparent.
        for (var i = 1; i < ControlesBotonera.Length; i++)
        {
            ControlesBotonera[i].Enabled = PosicionesEmblema[i];
            if (ControlesBotonera[i].Enabled)
            {
                ControlesBotonera[i].BackColor = Color.White;
                ControlesBotonera[i].ForeColor = Color.Black;
            }
            else
            {
                ControlesBotonera[i].BackColor = Color.Transparent;
            }
        }

        // Position 0, once all nine cells are used, has no button.
        ControlesBotonera[_posicionEmblemaActual]?.Focus();
    }

    public static void ResetearPosicionesEmblema()
    {
        // Marks all twelve entries free, including index 0 and the flags of the add and cancel
        // buttons.
        for (var i = 0; i < PosicionesEmblema.Length; i++) PosicionesEmblema[i] = true;
    }

    public static void Redibujar()
    {
        PanelFondo.BackColor = Color;
        PanelFondo.Width = Ancho;
        PanelFondo.Height = Alto;
        PanelFondo.Location = UbicacionPanel;
        PanelFondo.BorderStyle = Borde;

        Imagen.Image = ImagenIcono;
        Imagen.Size = new Size(DimensionIcono, DimensionIcono);
        // Centers the square box with integer division: a 450 by 200 panel and a 256 icon give
        // (97, -28), so the icon reaches past the panel's top and bottom edges.
        Imagen.Location = new Point((PanelFondo.Width - DimensionIcono) / 2, (PanelFondo.Height - DimensionIcono) / 2);
        Imagen.SizeMode = PictureBoxSizeMode.StretchImage;
        PanelFondo.Controls.Add(Imagen);
    }

    /// <summary>
    /// Runs on DragDrop, so the path is captured when a file is dropped on the panel. Only the first
    /// file is kept. Subscribers receive EventArgs.Empty as the sender.
    /// </summary>
    private static void ArrastrarObjeto(object sender, DragEventArgs e)
    {
        if (e.Data?.GetData(DataFormats.FileDrop) is not string[] files || files.Length == 0)
            return;

        Archivo = files[0];
        OnDragDrop?.Invoke(EventArgs.Empty, e);
    }

    private static void CambiarColorFondo(object? sender, EventArgs e)
    {
        var colors = new[]
        {
            Color.White, Color.FromArgb(90, 89, 91), Color.FromArgb(255, 214, 125), Color.FromArgb(47, 63, 96),
            Color.Salmon, Color.FromArgb(130, 130, 130)
        };

        var colorMaximo = colors.Length - 1;
        
        // Wraps from the last entry to 1, not 0: starting from 0 the sequence is 1, 2, 3, 4, 5, 1,
        // so white is never picked by this cycle.
        if (_colorActualFondo == colorMaximo) _colorActualFondo = 1;
        else
            _colorActualFondo++;
        

        PanelFondo.BackColor = colors[_colorActualFondo];
        // The chosen color is also stored in Config, not only shown.
        Config.ColorFondoMuestra = colors[_colorActualFondo];
        PanelFondo.Refresh();
    }

    public static void SetToolTipIcono(string texto)
    {
        ToolIcono.SetToolTip(Imagen, texto);
    }

    public static void SetToolTipNombreIcono(string texto)
    {
        // Two spaces on each side pad the text inside the tooltip.
        ToolNombreIcono.SetToolTip(PanelFondo, "  " + texto + "  ");
    }

    private static void CrearBotonera()
    {
        PanelBotonera.BackColor = Color.Transparent;
        PanelBotonera.Size = new Size(100, 165);
        PanelBotonera.Location = new Point(100, 25);
        PanelBotonera.Visible = false;

        var x = 15;
        var y = 15;
        // Lays buttons 1 to 9 in a 3 by 3 grid of 25 pixel cells from (15, 15), moving down a row
        // after every third: button 5 lands at (40, 40), button 9 at (65, 65).
        for (var i = 1; i <= 9; i++)
        {
            var bt = new Button
            {
                Text = i.ToString()
            };
            bt.SetBounds(x, y, 25, 25);
            x += 25;

            if (i % 3 == 0)
            {
                y += 25;
                x = 15;
            }

            // SeleccionaPosicionEmblema reads this number back as the slot index.
            bt.Tag = i;
            bt.Visible = true;
            bt.BringToFront();
            bt.BackColor = Color.WhiteSmoke;
            PanelBotonera.Controls.Add(bt);
            bt.Click += SeleccionaPosicionEmblema;
            bt.Enabled = true;
            ControlesBotonera[i] = bt;
        }

        var botonAgregar = new Button
        {
            Text = Cadenas.IconoMuestra_AgregarEmblema,
            Size = new Size(75, 21),
            Location = new Point(15, 92),
            BackColor = Color.WhiteSmoke
        };
        ControlesBotonera[10] = botonAgregar;
        var botonCancelar = new Button
        {
            Text = Cadenas.IconoMuestra_CancelarEmblema,
            Size = new Size(75, 21),
            Location = new Point(15, 113),
            BackColor = Color.WhiteSmoke
        };
        ControlesBotonera[11] = botonCancelar;

        botonAgregar.Click += AgregarEmblema;
        botonCancelar.Click += CancelarEmblema;
        PanelBotonera.Controls.Add(botonAgregar);
        PanelBotonera.Controls.Add(botonCancelar);
        PanelFondo.Controls.Add(PanelBotonera);
    }

    /// <summary>
    /// Maps slots 1 to 9 to the emblem's top-left corner in icon pixels, 85 apart across and 80
    /// apart down; any other value, 0 included, gets slot 9's point.
    /// </summary>
    private static Point ObtenerPunto(int posicion)
    {
        return posicion switch
        {
            1 => new Point(0, 10),
            2 => new Point(85, 10),
            3 => new Point(170, 10),
            4 => new Point(0, 90),
            5 => new Point(85, 90),
            6 => new Point(170, 90),
            7 => new Point(0, 170),
            8 => new Point(85, 170),
            9 => new Point(170, 170),
            _ => new Point(170, 170)
        };
    }

    private static void SeleccionaPosicionEmblema(object? sender, EventArgs e)
    {
        _posicionEmblemaActual = (int)((Button)sender!).Tag!;
        ControlesBotonera[10].Enabled = true;
        // The preview is rebuilt from ImagenIcono each time, so clicking other slots moves the
        // emblem rather than stacking copies until AgregarEmblema commits it.
        PresentaEmblema();
    }

    private static void PresentaEmblema()
    {
        if (EsFlotante)
        {
            // The floating emblem becomes a child of the icon box, so its Location is relative to
            // the icon.
            Imagen.Controls.Add(EmblemaFlotante);
            EmblemaFlotante.Image = _emblemaActual;
            EmblemaFlotante.Visible = true;
            EmblemaFlotante.BackColor = Color.Transparent;
            // Shown at three quarters of the emblem's width as a square centered in the box: a 160
            // pixel emblem in a 256 box becomes 120 pixels at (68, 68).
            var dimension = _emblemaActual!.Width * 3 / 4;
            EmblemaFlotante.Location = new Point((Imagen.Width - dimension) / 2, (Imagen.Width - dimension) / 2);
            EmblemaFlotante.Size = new Size(dimension, dimension);
            EmblemaFlotante.SizeMode = PictureBoxSizeMode.StretchImage;
            ControlesBotonera[10].Enabled = true;
        }
        else
        {
            // Needs ImagenIcono and the emblem to be set; the result replaces only the displayed
            // image.
            Imagen.Image = Imagenes.Combinar(ImagenIcono!, _emblemaActual!,
                ObtenerPunto(_posicionEmblemaActual));
        }
    }

    private static void AgregarEmblema(object sender, EventArgs e)
    {
        if (EsFlotante)
        {
            // The floating position is saved to Config and its name recorded under slot 0.
            Config.PosicionEmblemaFlotante = EmblemaFlotante.Location;
            Config.AgregarNombresEmblemas(0);
            EmblemaFlotante.Visible = false;
            // Scales the on-screen position by 4/3 before merging: a location of (68, 68) draws
            // the emblem at (90, 90). In this branch ImagenIcono keeps its previous value.
            Imagen.Image = Imagenes.Combinar(ImagenIcono!, _emblemaActual!,
                new Point(EmblemaFlotante.Location.X * 4 / 3, EmblemaFlotante.Location.Y * 4 / 3));
        }
        else
        {
            // Marks the slot used and disables its button, then makes the composed preview the new
            // base so the next emblem is drawn on top of it.
            PosicionesEmblema[_posicionEmblemaActual] = false;
            ActualizarBotonera();
            ImagenIcono = Imagen.Image;
            Config.AgregarNombresEmblemas(_posicionEmblemaActual);
            // The current slot moves to the next free one.
            _posicionEmblemaActual = ObtenerSiguientePosicion();
        }

        ControlesBotonera[10].Enabled = false;
    }

    private static int ObtenerSiguientePosicion()
    {
        // Prefers slot 3, then the lowest free slot: with 3 used the next is 1, with 3 and 1 used
        // it is 2.
        if (PosicionesEmblema[3]) return 3;

        for (var i = 1; i <= 9; i++)
            if (PosicionesEmblema[i])
                return i;
        // With every slot used it returns 0, which no button carries.
        ControlesBotonera[10].Enabled = false;
        return 0;
    }

    private static void CancelarEmblema(object sender, EventArgs e)
    {
        // Separate clones keep the backup itself unchanged, so it can be restored again.
        Imagen.Image = (Bitmap)_imagenBackup!.Clone();
        ImagenIcono = (Bitmap)_imagenBackup.Clone();
        EmblemaFlotante.Visible = false;
        // Clears every used slot and the recorded emblem names, then returns to slot 3.
        ResetearPosicionesEmblema();
        Config.ResetNombresEmblemas();
        _posicionEmblemaActual = 3;
        ActualizarBotonera();
        ControlesBotonera[10].Enabled = false;
    }

    public static void BackupImagen()
    {
        // Imagen.Image must be set when this runs.
        _imagenBackup = (Bitmap)Imagen.Image.Clone();
    }

    public static void CerrarEmblemas()
    {
        // Only the current slot and the panel's visibility change; used-slot flags are kept.
        _posicionEmblemaActual = 3;
        PanelBotonera.Visible = false;
    }

    public static void RestablecerImagen()
    {
        Imagen.Image = (Bitmap)_imagenBackup!.Clone();
        ImagenIcono = (Bitmap)_imagenBackup.Clone();
    }

    private static void MostrarPanelPosiciones(bool valor)
    {
        // Only the nine grid buttons; the add and cancel buttons keep their visibility.
        for (var i = 1; i <= 9; i++) ControlesBotonera[i].Visible = valor;
    }

    private static void PresionarMouseEmblema(object sender, MouseEventArgs e)
    {
        // Only the left button starts a drag; the grab point is stored in the emblem's own
        // coordinates.
        if (e.Button != MouseButtons.Left) return;
        _estaArrastrandoEmblema = true;
        _puntoEmblemaMovil.X = e.X;
        _puntoEmblemaMovil.Y = e.Y;
    }

    private static void ArrastrarMouseEmblema(object sender, MouseEventArgs e)
    {
        // Limits keep the emblem inside the icon: with DimensionIcono 256 and a 120 pixel emblem
        // it may move from 0 to 136 on each axis.
        var maxLeft = DimensionIcono - EmblemaFlotante.Width;
        var maxTop = DimensionIcono - EmblemaFlotante.Height;

        if (!_estaArrastrandoEmblema) return;

        // Mouse coordinates are relative to the emblem, which moves with the cursor, so the
        // distance from the grab point is the movement since the last event.
        var emblemaLeft = EmblemaFlotante.Left + (e.X - _puntoEmblemaMovil.X);
        var emblemaTop = EmblemaFlotante.Top + (e.Y - _puntoEmblemaMovil.Y);

        if (emblemaLeft < 0)
            EmblemaFlotante.Left = 0;
        else if (emblemaLeft > maxLeft)
            EmblemaFlotante.Left = maxLeft;
        else
            EmblemaFlotante.Left += e.X - _puntoEmblemaMovil.X;

        if (emblemaTop < 0)
            EmblemaFlotante.Top = 0;
        else if (emblemaTop > maxTop)
            EmblemaFlotante.Top = maxTop;
        else
            EmblemaFlotante.Top += e.Y - _puntoEmblemaMovil.Y;
    }

    private static void SoltarMouseEmblema(object sender, MouseEventArgs e)
    {
        _estaArrastrandoEmblema = false;
    }

    public static event EventHandler? OnDragDrop;

    public static void MensajeAplicado()
    {
        // The dialog is modal and is disposed once it closes.
        using var msg = new Mensaje(Cadenas.CustomFolder_Aplicado, Config.ColorTitulo, MessageBoxButtons.OK);
        msg.ShowDialog();
    }

    public static void OcultarEmblemaFlotante()
    {
        EmblemaFlotante.Visible = false;
    }
}
