// TEMPORARY compile placeholder (owner: charts helper); deleted once the real classes exist.
namespace LordeLor {
public class FormGrafico : FrmStdStat {
protected virtual void rdbTmp_Click(object sender, System.EventArgs e){}
protected virtual void generaRdb(System.Windows.Forms.DataGridView dg){}
protected virtual void combo_tipo_grafico_SelectedIndexChanged(object sender, System.EventArgs e){}
protected virtual void cb_SelectedIndexChanged(object sender, System.EventArgs e){}
}
public class FrmGraphMercStat : FrmStdStat {}
}
