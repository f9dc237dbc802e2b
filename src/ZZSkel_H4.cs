// TEMPORARY compile placeholder (owner: dialogs helper); deleted once the real classes exist.
namespace ZENTEFEN.WIN { public class FormGetPeriodo : System.Windows.Forms.Form {} }
namespace LordeLor { public class UcCondizione : System.Windows.Forms.UserControl {} public class FrmList : System.Windows.Forms.Form {}
 public class Form_conf : System.Windows.Forms.Form {} public class AboutBox1 : System.Windows.Forms.Form {} public class FormCfgTemi : System.Windows.Forms.Form {} }
namespace LordeLor.Properties { public class Resources {} }
