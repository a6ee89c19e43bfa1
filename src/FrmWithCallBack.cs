using System.Windows.Forms;

namespace Obsalin;

/// <summary>A tool window that reports back to the menu that opened it.</summary>
public class FrmWithCallBack : Form
{
    public Form FrmMenu { get; set; }
    public Account Account { get; set; }
    public string ToolName { get; set; }

    public void ActionTier1Done(ParamAction action)
    {
        ((dynamic)FrmMenu).ActionTier1Done(action);
    }
}
