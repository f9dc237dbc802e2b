using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// One table of a statistics window: its tab page with the grid that fills it.
    /// </summary>
    public class Tabella
    {
        public TabPage Tab = new TabPage();
        public DataGridView Grid = new DataGridView();
        public GesData DataSelez;

        public Tabella()
        {
            Grid.Dock = DockStyle.Fill;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.ReadOnly = true;
            Tab.Controls.Add(Grid);
        }

        public string TitoloTab
        {
            get { return Tab.Text; }
            set { Tab.Text = value; }
        }
    }

    /// <summary>
    /// The tables of a window, each with the period it was read for.
    /// </summary>
    public class Tabelle : List<Tabella>
    {
        public Tabella Add(Tabella t, GesData data)
        {
            t.DataSelez = data;
            Add(t);
            return t;
        }
    }

    /// <summary>
    /// Kept in a column's Tag: the table the column belongs to and whether it shows at start.
    /// </summary>
    public class ColInfo
    {
        public string TitoloTab;
        public bool visibile;
    }

    /// <summary>
    /// A chart column of a table.
    /// </summary>
    public class GraphInfo
    {
        public string Nome;
        public int NumCol;
        public TipoGrafico Tipo = TipoGrafico.Istogramma;

        public GraphInfo(string nome, int numCol)
        {
            Nome = nome;
            NumCol = numCol;
        }
    }

    /// <summary>
    /// What a window knows of one of its tables: title, group, buttons, charts and the search it
    /// came from.
    /// </summary>
    public class TabInfo
    {
        public string TitoloTab;
        public string tab_appartenenza;
        public bool ConfrontoAttivo;
        public string stringaGrafici = "";
        public bool GraficoDisabilitato;
        public List<GraphInfo> lstGraph = new List<GraphInfo>();
        public Hashtable PulsantiColonne = new Hashtable();
        public Hashtable PulsantiSubColonne = new Hashtable();
        public List<string> OrdinePulsantiColonne = new List<string>();
        public string[] PulsantiOrdine;
        public int numero_finestra;
        public string query_file;
        public string StringQuery;

        public TabInfo(string titolo)
        {
            TitoloTab = titolo;
        }

        public bool HasGraph
        {
            get { return lstGraph.Count > 0; }
        }
    }
}
