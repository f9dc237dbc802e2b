namespace ZENTEFEN
{
    public class zentefen
    {
        /// <summary>
        /// How a reply reports its progress: not at all, once before the tables, or before each
        /// table.
        /// </summary>
        public enum TipoProgressione
        {
            nessuna = 0,
            layout = 1,
            righe = 2
        }
    }

    /// <summary>
    /// The level of a table row: 0 is a total row.
    /// </summary>
    public enum LivelloTabEnum
    {
        x = -1,
        totale1 = 0
    }

    /// <summary>
    /// What a grid cell carries beside its text: its row level, its column type, its number, its
    /// chart data and its drill-down link.
    /// </summary>
    public class cellData
    {
        public LivelloTabEnum Livello;
        public char Tipo;
        public int NumID;
        public float valore_f;
        public string dati_graf = "";
        public bool isLink;
        public string linkQuery;
        public string[] linkParam;
        public bool Confronto = true;
        public int valore;
        public System.Windows.Forms.DataGridViewCellStyle cell_style;

        public cellData(LivelloTabEnum livello, char tipo)
        {
            Livello = livello;
            Tipo = tipo;
        }

        public cellData(int livello, string tipo) : this((LivelloTabEnum)livello, tipo[0])
        {
        }
    }
}
