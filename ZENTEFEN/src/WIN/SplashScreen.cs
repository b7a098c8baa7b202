using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Finestra di avvio dei programmi ZENTEFEN.
    /// </summary>
    public class SplashScreen : Form
    {
        /// <summary>
        /// Chiude la finestra di avvio, se e' aperta.
        /// </summary>
        public static void CloseForm()
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is SplashScreen)
                {
                    f.Close();
                    return;
                }
            }
        }
    }
}
