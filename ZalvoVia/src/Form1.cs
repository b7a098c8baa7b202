/*
 * Keeps the stamp settings in one shared settings object and draws them both over a form image on
 * screen and onto the printed page, through the same drawing routine. The constructor loads the
 * settings before it writes any control, because each control's change handler copies its value
 * back into that object and saves it at once. Rotation decides which of four pairs of stored
 * margins the two margin boxes edit. The panel's Paint event draws a preview scaled to the panel
 * size in pixels, while the page-printing handler draws at a fixed scale in millimetres.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace ZalvoVia
{
    public partial class Form1 : Form
    {
        PrintDocument printDoc = new PrintDocument();
        PageSettings pgSettings = new PageSettings();
        PrinterSettings prtSettings = new PrinterSettings();
        PrintDialog print_dialog = new PrintDialog();
        Bitmap ricettaRossa;
        TimbraSettings tset;

        public Form1()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDoc_PrintPage);
            ricettaRossa = Properties.Resources.ricettaRossa; 
            // Must come before the control writes below, since their change handlers use the
            // settings object.
            tset = TimbraSettings.Load();
            // Writing the text fires txtData_TextChanged, so today's date overwrites the saved
            // date and is saved straight away.
            txtData.Text = DateTime.Now.ToString("ddMMyy");
            txtTesto.Text = tset.testo;
            chkStampaBordo.Checked = tset.stampa_bordo;
            chkGrassetto.Checked = tset.font_style == FontStyle.Bold;
            ImpostaRotazione();
        }

        /// <summary>
        /// Checking a radio button fires its handler, which calls this method again; the second
        /// call changes nothing more. A rotation other than 0, 180, -90 or 90 matches no case, so
        /// no button is checked and the margin boxes stay as they are. A stored margin outside the
        /// box's Minimum/Maximum makes the Value setter throw.
        /// </summary>
        void ImpostaRotazione() {
            switch (tset.ruotato)
            {
                case 0:
                    rdbRotNormale.Checked = true;
                    // Setting Value fires margSX_ValueChanged, which writes the same number back
                    // to the same field for the current rotation.
                    margSX.Value = Convert.ToDecimal(tset.margine_sx);
                    margTOP.Value = Convert.ToDecimal(tset.margine_top);
                    break;
                case 180:
                    rdbRotInvertito.Checked = true;
                    margSX.Value = Convert.ToDecimal(tset.margine_inv_sx);
                    margTOP.Value = Convert.ToDecimal(tset.margine_inv_top);
                    break;
                case -90:
                    rdbRotDx.Checked = true;
                    margSX.Value = Convert.ToDecimal(tset.margine_dx_sx);
                    margTOP.Value = Convert.ToDecimal(tset.margine_dx_top);
                    break;
                case 90:
                    rdbRotSx.Checked = true;
                    margSX.Value = Convert.ToDecimal(tset.margine_sx_sx);
                    margTOP.Value = Convert.ToDecimal(tset.margine_sx_top);
                    break;
            }
        }

        void btnPrint_Click(object sender, EventArgs e)
        {
            // The measurement print draws lines over the whole form area, so the user is asked to
            // confirm first.
            if (tset.stampa_bordo)
            {
                DialogResult ris = MessageBox.Show("Attezione! E' stata selezionata l'opzione Stampa Misure, controllare che non siano inserite ricette nella stampante", "Stampa misure", MessageBoxButtons.OKCancel);
                if (ris != DialogResult.OK)
                    return;
            }
                
            print_dialog.PrinterSettings = prtSettings;
            print_dialog.UseEXDialog = true;
            
            if (print_dialog.ShowDialog() == DialogResult.OK)
            {
                printDoc.PrinterSettings = print_dialog.PrinterSettings;
                using (PrintPreviewDialog preview = new PrintPreviewDialog())
                {
                    preview.Document = printDoc;
                    if (preview.ShowDialog() == DialogResult.OK) 
                    {
                        // Printing happens only when the preview dialog returns OK.
                        printDoc.Print();
                    }
                }
                
            }
        }

        void printDoc_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // The margins come from the boxes, which always hold the pair for the current
            // rotation; stampa is true, so the page is laid out in millimetres.
            StampaTimbro(ev.Graphics,
                       Decimal.ToSingle(margSX.Value), Decimal.ToSingle(margTOP.Value),
                       tset.testo, tset.data, true, tset.stampa_bordo,
                       tset.font_style, tset.ruotato);
        }

        /// <summary>
        /// Passes a 196 by 152 target, so both ratios are 1 and every layout number maps one-to-one
        /// onto the page unit.
        /// </summary>
        static void StampaTimbro(Graphics g, float x_margin, float y_margin, string testo, string data, Boolean stampa, Boolean stampa_bordo, FontStyle font_style, int rotazione)
        {
            StampaTimbro(g, x_margin, y_margin, 196, 152, testo, data, stampa, stampa_bordo,  font_style, rotazione);
        }

        /// <summary>
        /// Positions are given on a 196 by 152 grid and scaled to the target by ratio_x and
        /// ratio_y. For example, a 679 by 402 pixel panel gives ratio_x ≈ 3.46 and ratio_y ≈ 2.64.
        /// The margins are subtracted from every position, so a larger margin moves the stamp left
        /// or up.
        /// </summary>
        static void StampaTimbro(Graphics g, float x_margin, float y_margin, float real_size_x, float real_size_y, string testo, string data, Boolean stampa, Boolean stampa_bordo, FontStyle font_style, int rotazione)
        {
            Color col = Color.Black;
            float fontSizeAdj = 0;
            float ratio_x = real_size_x / 196;
            float ratio_y = real_size_y / 152;
            if (rotazione != 0)
            {
                Matrix m = new Matrix();
                // The grid is rotated about its far corner, and the translation for each angle
                // moves the result back into view. This replaces any transform the Graphics
                // already has.
                m.RotateAt(rotazione, new PointF(real_size_x, real_size_y));
                if (rotazione == -90)
                    m.Translate(real_size_y, 0);
                if (rotazione == 90)
                    m.Translate(0, real_size_x);
                if (rotazione == 180)
                    m.Translate(real_size_x, real_size_y);
                g.Transform = m;
            }
            if (stampa)
                g.PageUnit = GraphicsUnit.Millimeter;
            else
                y_margin = y_margin * ratio_y;

            if (stampa_bordo)        
                using (Pen p = new Pen(col, 0.5f))
                    g.DrawRectangle(p, -x_margin, -y_margin, 196 * ratio_x, 152 * ratio_y);
            
            RectangleF r1;
            SizeF stringSize;
            bool ammortizza = false;

            // Stampa testo
            r1 = new RectangleF(137 * ratio_x - x_margin, 94 * ratio_y - y_margin, 54 * ratio_x, 16 * ratio_y);
            if (stampa_bordo)
                using (Pen p = new Pen(col, 0.5f))
                    g.DrawRectangle(p, r1.X, r1.Y, r1.Width, r1.Height);
            // The font grows from 4 pt in 0.01 steps until the wrapped text is taller than 11 grid
            // units or the growth reaches 8. It then backs off one step, so the size stays at or
            // below 12 pt. The wrap width leaves out 6 grid units of the box.
            while (ammortizza == false)
            {
                using (Font f = new Font("Courier new", 4 + fontSizeAdj, font_style))
                    stringSize = g.MeasureString(testo, f, (int)(r1.Width - 6 * ratio_x));
                if (stringSize.Height > (16 * ratio_y - (5 * ratio_y)) || fontSizeAdj >= 8)
                {
                    ammortizza = true;
                    fontSizeAdj -= 0.01f;
                }
                else
                {
                    fontSizeAdj += 0.01f;
                }
            }

            Font fTesto = new Font("Courier new", 4 + fontSizeAdj, font_style);
            stringSize = g.MeasureString(testo, fTesto, new SizeF(r1.Width - 6 * ratio_x, r1.Height));
            // Half the unused height, used to centre the text block vertically in the box.
            float Y = (r1.Height - stringSize.Height) / 2;

            StringFormat sfString = new StringFormat();
            sfString.Alignment = StringAlignment.Center;
            g.DrawString(testo, fTesto, Brushes.Black, new RectangleF(r1.X, r1.Y+Y, r1.Width, r1.Height - (5 * ratio_y)), sfString);
            fTesto.Dispose();

            //Stampa data
            RectangleF r2;
            // One character per 5.6-unit cell, starting at x = 147. For "101010", the cell for
            // index 2 starts at 147 + 11.2 = 158.2 before the margin is subtracted. A shorter date
            // fills fewer cells, and characters past the sixth are never drawn.
            for (int i = 0; i < 6 && i < data.Length; i++)
            {
                r2 = new RectangleF(147 * ratio_x - x_margin + 5.6f * ratio_x * i, 110 * ratio_y - y_margin, 5.6f * ratio_x, 6 * ratio_y);
                if (stampa_bordo) 
                    using (Pen p = new Pen(col))
                        g.DrawRectangle(p, r2.X, r2.Y, r2.Width, r2.Height);
                // The date font is fixed at 16 pt and is not fitted to the cell.
                using (Font f = new Font("Courier new", 16, font_style))
                    g.DrawString(data[i].ToString(), f, Brushes.Black, r2, sfString);

            }
            if (stampa_bordo)
            {
                Pen p = new Pen(Brushes.Black, 0.1f);
                //stampa riga orizzontale
                g.DrawLine(p, new PointF(0, 110 * ratio_y - y_margin), new PointF(195 * ratio_x - x_margin, 110 * ratio_y - y_margin));
                // Tick marks one grid unit apart, which is one millimetre when printed, across the
                // line at y = 110.
                for (int x = 0; x < 195 * ratio_x - x_margin; x++)
                    g.DrawLine(p, new PointF(x * ratio_x, 109 * ratio_y - y_margin), new PointF(x * ratio_x, 111 * ratio_y - y_margin));
                // vertilcale
                g.DrawLine(p, new PointF(147 * ratio_x - x_margin, 0), new PointF(147 * ratio_x - x_margin, 150 * ratio_y - y_margin));
                // Tick marks along the vertical line at x = 147, one grid unit apart.
                for (int x = 0; x < 150 * ratio_y - y_margin; x++)
                    g.DrawLine(p, new PointF(146 * ratio_x - x_margin, x * ratio_y), new PointF(148 * ratio_x - x_margin, x * ratio_y));
                p.Dispose();
            }
            
        }  
                
        void pnlRicetta_Paint(object sender, PaintEventArgs e)
        {
            Graphics g;
            int x = pnlRicetta.Size.Width;
            int y = pnlRicetta.Size.Height;
            g = e.Graphics;
            // impososta la rotazione del timbro
            if (tset.ruotato != 0)
            {
                Matrix m = new Matrix();
                // Builds the same rotation that StampaTimbro builds, so the form image turns with
                // the stamp. StampaTimbro sets an identical matrix again because x and y equal the
                // panel size.
                m.RotateAt(tset.ruotato, new PointF(pnlRicetta.Size.Width, pnlRicetta.Size.Height));
                if (tset.ruotato == -90)
                    m.Translate(pnlRicetta.Size.Height,0);
                if (tset.ruotato == 90)
                    m.Translate(0, pnlRicetta.Size.Width);
                if (tset.ruotato == 180)
                    m.Translate(pnlRicetta.Size.Width, pnlRicetta.Size.Height);
                g.Transform = m;
            }

            // The form image is stretched to the panel, so the stamp layout uses the same size as
            // its target.
            g.DrawImage(ricettaRossa, new Rectangle(new Point(0,0), new Size(x, y)));
            
            // The preview is drawn in pixels with no left margin, so the margin boxes do not move
            // it on screen.
            StampaTimbro(g, 0, -1, x, y, tset.testo, tset.data, false, tset.stampa_bordo, tset.font_style, tset.ruotato);   
        }

        void pnlRicetta_Resize(object sender, EventArgs e)
        {
            // The preview depends on the panel size, so it has to be redrawn whenever the panel is
            // resized.
            pnlRicetta.Refresh();
        }

        /// <summary>
        /// Each keystroke updates the settings, redraws the preview and saves.
        /// </summary>
        void txtTesto_TextChanged(object sender, EventArgs e)
        {
            tset.testo = txtTesto.Text;
            pnlRicetta.Refresh();
            tset.Save();
        }

        void txtData_TextChanged(object sender, EventArgs e)
        {
            tset.data = txtData.Text;
            pnlRicetta.Refresh();
            tset.Save();
        }

        /// <summary>
        /// The value goes into the margin field for the current rotation, so each rotation keeps
        /// its own pair of margins.
        /// </summary>
        void margSX_ValueChanged(object sender, EventArgs e)
        {
            switch (tset.ruotato)
            {
                case 0:
                    rdbRotNormale.Checked = true;
                    tset.margine_sx = Decimal.ToSingle(margSX.Value);
                    break;
                case 180:
                    tset.margine_inv_sx = Decimal.ToSingle(margSX.Value);
                    break;
                case -90:
                    tset.margine_dx_sx = Decimal.ToSingle(margSX.Value);
                    break;
                case 90:
                    tset.margine_sx_sx = Decimal.ToSingle(margSX.Value);
                    break;
                
            }
            tset.Save();
        }

        void margTOP_ValueChanged(object sender, EventArgs e)
        {
            switch (tset.ruotato)
            {
                case 0:
                    rdbRotNormale.Checked = true;
                    tset.margine_top = Decimal.ToSingle(margTOP.Value);
                    break;
                case 180:
                    tset.margine_inv_top = Decimal.ToSingle(margTOP.Value);
                    break;
                case -90:
                    tset.margine_dx_top = Decimal.ToSingle(margTOP.Value);
                    break;
                case 90:
                    tset.margine_sx_top = Decimal.ToSingle(margTOP.Value);
                    break;

            }
            tset.Save();
        }

        void chkStampaBordo_CheckedChanged(object sender, EventArgs e)
        {
            tset.stampa_bordo = chkStampaBordo.Checked;
            pnlRicetta.Refresh();
            tset.Save();
        }

        void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();

        }

        void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.pharmacy-union.example");
        }

        /// <summary>
        /// Only Bold and Regular are ever stored. The style applies to both the stamp text and the
        /// date digits.
        /// </summary>
        void chkGrassetto_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGrassetto.Checked == true)
                tset.font_style = FontStyle.Bold;
            else
                tset.font_style = FontStyle.Regular;
            pnlRicetta.Refresh();
            tset.Save();
        }

        void rdbRotNormale_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on the button being unchecked as well, so only the newly
            // checked button acts. The rotation is stored before ImpostaRotazione so the margin
            // writes go to the right fields.
            if (rdbRotNormale.Checked == true)
            {
                tset.ruotato = 0;
                ImpostaRotazione();
                pnlRicetta.Refresh();
                tset.Save();
            }
        }

        void rdbRotInvertito_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbRotInvertito.Checked == true)
            {
                tset.ruotato = 180;
                ImpostaRotazione();
                pnlRicetta.Refresh();
                tset.Save();
            }
        }

        void rdbRotSx_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbRotSx.Checked == true)
            {
                tset.ruotato = 90;
                ImpostaRotazione();
                pnlRicetta.Refresh();
                tset.Save();
            }
        }

        void rdbRotDx_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbRotDx.Checked == true)
            {
                tset.ruotato = -90;
                ImpostaRotazione();
                pnlRicetta.Refresh();
                tset.Save();
            }
        }


    }
}
