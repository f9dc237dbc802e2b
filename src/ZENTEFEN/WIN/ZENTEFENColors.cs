using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// One colour of a theme, kept in the themes file as #RRGGBB.
    /// </summary>
    public class ZENTEFENColore
    {
        [XmlAttribute]
        public string RGB = "#FFFFFF";

        [XmlIgnore]
        public Color Colore
        {
            get { return ColorTranslator.FromHtml(RGB); }
        }
    }

    /// <summary>
    /// A theme: the colours of the panel and of the statistics windows.
    /// </summary>
    public class ZENTEFENColor
    {
        [XmlAttribute]
        public string Name;
        public ZENTEFENColore SfondoExplorerI;
        public ZENTEFENColore SfondoExplorerF;
        public ZENTEFENColore SfondoExplorerHeader;
        public ZENTEFENColore SfondoExplorerMenu;
        public ZENTEFENColore BordoExplorerMenu;
        public ZENTEFENColore SfondoFinestra;
        public ZENTEFENColore SfondoParteBiancaTabella;
        public ZENTEFENColore SfondoPrimaColonna;
        public ZENTEFENColore SfondoPrimaRigaTabella;
        public ZENTEFENColore SfondoPulsante;
        public ZENTEFENColore SfondoUltimaRiga;
    }

    /// <summary>
    /// The themes read from the themes file shipped next to the program.
    /// </summary>
    [XmlRoot("Temi")]
    public class ZENTEFENColors : List<ZENTEFENColor>
    {
        public ZENTEFENColor this[string name]
        {
            get { return Find(c => c.Name == name); }
        }

        public static ZENTEFENColors Load(string path)
        {
            using (TextReader r = new StreamReader(path))
            {
                return (ZENTEFENColors)new XmlSerializer(typeof(ZENTEFENColors)).Deserialize(r);
            }
        }
    }
}
