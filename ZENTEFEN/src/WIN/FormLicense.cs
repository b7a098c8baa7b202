/*
 * Builds a fixed-size modal dialog in code, showing a license status line and the pharmacy code
 * loaded from LicenseData when the form is constructed. Pressing Invia, or Enter through
 * AcceptButton, trims and saves the code, then asks LicenseData.PossoContinuare. The answer is
 * shown in a message box and sets DialogResult to OK or Cancel, which closes the dialog. Chiudi or
 * Escape closes it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Finestra mostrata quando la licenza non e' concessa: il codice della farmacia, un pulsante che lo
    /// salva e lo invia di nuovo al servizio licenze, e la risposta.
    /// </summary>
    public class FormLicense : Form
    {
        private TextBox txtCodice = new TextBox();
        private Button btnInvia = new Button();
        private Button btnChiudi = new Button();
        private LicenseData license;

        /// <summary>
        /// attiva takes precedence over scaduta for the status text; with both false the label
        /// reads "Licenza non attiva".
        /// </summary>
        public FormLicense(bool attiva, bool scaduta)
        {
            license = LicenseData.Load();

            Label lblStato = new Label();
            lblStato.Location = new Point(12, 12);
            lblStato.Size = new Size(300, 20);
            lblStato.Text = attiva ? "Licenza attiva" : (scaduta ? "Licenza scaduta" : "Licenza non attiva");
            Label lblCodice = new Label();
            lblCodice.Location = new Point(12, 40);
            lblCodice.Size = new Size(100, 20);
            lblCodice.Text = "Codice farmacia:";
            txtCodice.Name = "txtCodice";
            txtCodice.Location = new Point(115, 38);
            txtCodice.Size = new Size(197, 20);
            txtCodice.Text = license.CodiceFarmacia;
            btnInvia.Name = "btnInvia";
            btnInvia.Location = new Point(156, 70);
            btnInvia.Size = new Size(75, 23);
            btnInvia.Text = "Invia";
            btnInvia.Click += new EventHandler(btnInvia_Click);
            btnChiudi.Location = new Point(237, 70);
            btnChiudi.Size = new Size(75, 23);
            btnChiudi.Text = "Chiudi";
            btnChiudi.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { lblStato, lblCodice, txtCodice, btnInvia, btnChiudi });
            AcceptButton = btnInvia;
            CancelButton = btnChiudi;
            ClientSize = new Size(324, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Licenza";
        }

        /// <summary>
        /// The code is saved before the check, so it stays on disk even when the service refuses
        /// it, and a caller that reloads LicenseData after the dialog sees the new code.
        /// </summary>
        void btnInvia_Click(object sender, EventArgs e)
        {
            license.CodiceFarmacia = txtCodice.Text.Trim();
            license.Save();
            if (license.PossoContinuare())
            {
                MessageBox.Show("Licenza concessa", "Licenza");
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("Licenza non concessa per il codice " + license.CodiceFarmacia, "Licenza");
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
