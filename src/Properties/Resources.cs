/*
 * Each image property calls Immagine with its resource name, and Immagine asks the one shared
 * ResourceManager for that object and casts it to Bitmap. The manager is built on the first
 * request and reused for every later one.
 */
namespace LordeLor.Properties
{
    /// <summary>
    /// The images of Resources.resx (the files in src\Resources), read through one ResourceManager.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Stays null until the ResourceManager property is first read.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Only the first read builds the manager; every later read returns the same
                // instance.
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("LordeLor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        private static System.Drawing.Bitmap Immagine(string nome)
        {
            // A name with no entry gives null. An entry that is not a Bitmap makes the cast throw.
            return (System.Drawing.Bitmap)ResourceManager.GetObject(nome);
        }

        /// <summary>
        /// Each name must match its entry in Resources.resx exactly, because the manager is not set
        /// to ignore case.
        /// </summary>
        internal static System.Drawing.Bitmap delete { get { return Immagine("delete"); } }
        internal static System.Drawing.Bitmap delete_bw { get { return Immagine("delete_bw"); } }
        internal static System.Drawing.Bitmap edits1 { get { return Immagine("edits1"); } }
        internal static System.Drawing.Bitmap fgiallo { get { return Immagine("fgiallo"); } }
        internal static System.Drawing.Bitmap frossa { get { return Immagine("frossa"); } }
        internal static System.Drawing.Bitmap fverde { get { return Immagine("fverde"); } }
        internal static System.Drawing.Bitmap search { get { return Immagine("search"); } }
        internal static System.Drawing.Bitmap tick { get { return Immagine("tick"); } }
        internal static System.Drawing.Bitmap tick_bw { get { return Immagine("tick_bw"); } }
    }
}
