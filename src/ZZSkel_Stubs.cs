// TEMPORARY compile placeholder (owner: stubs helper / lead); deleted once stubs/ projects are referenced.
namespace XPExplorerBar { public class TaskPane : System.Windows.Forms.Control {} public class Expando : System.Windows.Forms.Control {} public class TaskItem : System.Windows.Forms.Control {} }
namespace DSBarCode { public class BarCodeCtrl {} }
