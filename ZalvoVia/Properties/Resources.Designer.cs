namespace ZalvoVia.Properties
{
    /// <summary>
    /// Accesso tipizzato alle risorse di Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("ZalvoVia.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Immagine della ricetta rossa su cui si disegna l'anteprima del timbro.
        /// </summary>
        internal static System.Drawing.Bitmap ricettaRossa
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ricettaRossa"); }
        }
    }
}
