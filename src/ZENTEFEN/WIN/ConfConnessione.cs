using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Where the statistics server listens, kept in LordeLorConn.xml next to the program.
    /// </summary>
    [Serializable()]
    public class ConfConnessione
    {
        public string Host = "127.0.0.1";
        public int Porta = 5400;

        public ConfConnessione()
        {
        }

        private static string NomeFile()
        {
            return Path.GetDirectoryName(Application.ExecutablePath) + @"\LordeLorConn.xml";
        }

        /// <summary>
        /// The saved settings, or the defaults when the file does not exist yet.
        /// </summary>
        public static ConfConnessione Load()
        {
            string fname = NomeFile();
            if (!File.Exists(fname))
                return new ConfConnessione();
            XmlSerializer serializer = new XmlSerializer(typeof(ConfConnessione));
            using (TextReader r = new StreamReader(fname))
            {
                return (ConfConnessione)serializer.Deserialize(r);
            }
        }

        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConfConnessione));
            using (TextWriter w = new StreamWriter(NomeFile()))
            {
                serializer.Serialize(w, this);
            }
        }
    }
}
