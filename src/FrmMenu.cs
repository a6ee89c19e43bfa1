/*
 * The main window. Its one button opens a new Encuentra24 Honduras tool window and passes it this
 * menu and the fixed account below. The tool fills two labels through callbacks: a lead total for
 * the account and its latest action.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Obsalin;

/// <summary>The main window: opens the tool for its account and shows what the tool reports.</summary>
public class FrmMenu : Form
{
    private readonly Button BtnEncuentra24Honduras = new Button { Name = nameof(BtnEncuentra24Honduras), Text = "Encuentra24 Honduras", Dock = DockStyle.Top, Height = 40 };
    private readonly Label LblAccount = new Label { Name = nameof(LblAccount), Dock = DockStyle.Top, Height = 30 };
    private readonly Label LblAction = new Label { Name = nameof(LblAction), Dock = DockStyle.Top, Height = 30 };

    public FrmMenu()
    {
        Text = "Obsalin";
        ClientSize = new Size(420, 110);
        BtnEncuentra24Honduras.Click += (s, e) => new FrmEncuentra24Honduras { FrmMenu = this, Account = Account }.Show();
        Controls.AddRange(new Control[] { LblAction, LblAccount, BtnEncuentra24Honduras });
    }

    public Account Account { get; } = new Account { Code = "encuentra24-honduras", Name = "Encuentra24 Honduras" };

    public void UpdateAccount(Account account, string total)
    {
        // For example, a total of "12" shows "Encuentra24 Honduras: 12 leads".
        LblAccount.Text = account.Name + ": " + total + " leads";
    }

    /// <summary>
    /// FrmWithCallBack reaches this method through a dynamic call, so renaming it breaks that call
    /// only at run time.
    /// </summary>
    public void ActionTier1Done(ParamAction action)
    {
        LblAction.Text = action.Name + " - " + action.CurrentAction + " - " + action.Description;
    }
}
