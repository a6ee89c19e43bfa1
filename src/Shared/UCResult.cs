/*
 * A read-only grid control that keeps the session's leads in a list and shows each lead as a row
 * of name, phones, address and URL.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin.Shared;

/// <summary>The session's leads, in a grid.</summary>
public class UCResult : UserControl
{
    private readonly DataGridView Grid = new DataGridView
    {
        Name = nameof(Grid),
        Dock = DockStyle.Fill,
        ReadOnly = true,
        AllowUserToAddRows = false,
        RowHeadersVisible = false,
        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
    };

    public UCResult()
    {
        foreach (var column in new[] { "Name", "Phone", "Phone2", "Address", "Url" })
        {
            Grid.Columns.Add(column, column);
        }
        Controls.Add(Grid);
    }

    public List<Lead> Datas { get; } = new List<Lead>();

    public void AddData(Lead lead)
    {
        // Adding to both the list and the grid keeps them in the same order, one row per lead; a
        // duplicate lead is added again.
        Datas.Add(lead);
        Grid.Rows.Add(lead.Name, lead.Phone, lead.Phone2, lead.Address, lead.Url);
    }
}
