using Obsalin.Shared;
using Sunny.UI;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obsalin
{
    partial class FrmEncuentra24Honduras
    {
        private IContainer components = null;
        private FlowLayoutPanel Toolbar;
        private UIComboBox Category;
        private NumericUpDown LimitResults;
        private UIComboBox SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnExportToExcel;
        private ProgressBar Progres;
        private UILabel Waiting;
        private Timer TimerWaiting;
        private Timer timerSaveSetting;
        private Timer timerSaveToDb;
        private UCBrowser Browser;
        private UCResult Result;
        private ListBox LogList;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.Category = new UIComboBox { Name = "Category", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            this.LimitResults = new NumericUpDown { Name = "LimitResults", Maximum = 100000, Width = 70 };
            this.SaveToList = new UIComboBox { Name = "SaveToList", Width = 120 };
            this.BtnAddList = ToolButton("BtnAddList", "+");
            this.BtnRefreshList = ToolButton("BtnRefreshList", "Refresh");
            this.BtnOtherOptions = ToolButton("BtnOtherOptions", "Options");
            this.BtnActions = ToolButton("BtnActions", "Actions");
            this.BtnProses = ToolButton("BtnProses", "Start");
            this.BtnContinue = ToolButton("BtnContinue", "Continue");
            this.BtnExportToExcel = ToolButton("BtnExportToExcel", "Export");
            this.Progres = new ProgressBar { Name = "Progres", Width = 120 };
            this.Waiting = new UILabel { Name = "Waiting", AutoSize = true, Visible = false };
            this.TimerWaiting = new Timer(this.components) { Interval = 1000 };
            this.timerSaveSetting = new Timer(this.components) { Interval = 10000 };
            this.timerSaveToDb = new Timer(this.components) { Interval = 10000 };
            this.Browser = new UCBrowser { Name = "Browser", Dock = DockStyle.Fill };
            this.Result = new UCResult { Name = "Result", Dock = DockStyle.Right, Width = 520 };
            this.LogList = new ListBox { Name = "LogList", Dock = DockStyle.Bottom, Height = 150 };
            this.Toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            this.Toolbar.Controls.AddRange(new Control[]
            {
                this.Category, this.LimitResults, this.SaveToList, this.BtnAddList, this.BtnRefreshList, this.BtnOtherOptions,
                this.BtnActions, this.BtnProses, this.BtnContinue, this.BtnExportToExcel, this.Progres, this.Waiting,
            });

            this.TimerWaiting.Tick += this.TimerWaiting_Tick;
            this.timerSaveSetting.Tick += this.timerSaveSetting_Tick;
            this.BtnProses.Click += this.BtnProses_Click;
            this.BtnOtherOptions.Click += this.BtnOtherOptions_Click;
            this.Load += this.FrmEncuentra24Honduras_Load;

            this.ClientSize = new Size(1200, 700);
            this.Controls.AddRange(new Control[] { this.Browser, this.Result, this.LogList, this.Toolbar });
        }

        private static UISymbolButton ToolButton(string name, string text)
        {
            return new UISymbolButton { Name = name, Text = text, AutoSize = true };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
