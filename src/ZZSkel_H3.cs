// TEMPORARY compile placeholder (owner: FrmStdStat/FrmTabStat helper); deleted once the real classes exist.
namespace LordeLor {
public class FrmStdStat : System.Windows.Forms.Form {
protected virtual void scriviCSV(string filename){}
public virtual bool printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e){return false;}
public virtual void printDocument1_BeginPrint(System.Drawing.Printing.PrintDocument printDocument1){}
protected virtual bool meglioOrizzontale(){return false;}
protected virtual void calcolaPeriodo(){}
protected virtual void btnCambiaPeriodo_Click(object sender, System.EventArgs e){}
protected virtual void btnCambiaPeriodoNuovaF_Click(object sender, System.EventArgs e){}
protected virtual void formSetup(){}
protected virtual bool cercaStringa(string str){return false;}
protected virtual bool cercaTxtChanged(string str){return false;}
protected virtual void visualizzaGrafico(){}
protected virtual void txtPrintPage_TextChanged(object sender, System.EventArgs e){}
protected virtual void btnVerticale_Click(object sender, System.EventArgs e){}
protected virtual void btnStampaStampa_Click(object sender, System.EventArgs e){}
protected virtual void btnPrintPrev_Click(object sender, System.EventArgs e){}
protected virtual void btnPrintNext_Click(object sender, System.EventArgs e){}
protected virtual void btnPrintLast_Click(object sender, System.EventArgs e){}
protected virtual void btnPrintFirst_Click(object sender, System.EventArgs e){}
protected virtual void btnOrizzontale_Click(object sender, System.EventArgs e){}
protected virtual void FrmStdStat_Load(object sender, System.EventArgs e){}
}
public class FrmTabStat : FrmStdStat {
public virtual void visualizzaTabellaV2(){}
protected virtual void visualizzaColonne(){}
protected virtual void tbcMain_SelectedIndexChanged(object sender, System.EventArgs e){}
protected virtual void fakePd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e){}
protected virtual string[] leggiTabsHeader(){return null;}
protected virtual string[] leggiTabHeader(){return null;}
protected virtual string[] leggiRiga(){return null;}
protected virtual string[][] leggiIntestazioneColonne(){return null;}
}
}
