// Stand-in for the commercial Telerik UI for ASP.NET AJAX library: only the members that the page
// and its markup use, built on the controls of System.Web.UI.WebControls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MiniExcelLibs;

namespace Telerik.Web.UI;

public class AjaxRequestEventArgs : EventArgs { }

public class RadAjaxManager : Control, IPostBackEventHandler
{
    public event EventHandler<AjaxRequestEventArgs> AjaxRequest;

    /// <summary>
    /// AjaxRequest fires here on an ordinary full postback with no partial update. Telerik raises
    /// it from a client-side AJAX request and updates only the configured controls.
    /// </summary>
    public void RaisePostBackEvent(string eventArgument) => AjaxRequest?.Invoke(this, new AjaxRequestEventArgs());
}

/// <summary>
/// Renders nothing in this stub, whereas Telerik shows a loading indicator during AJAX requests.
/// </summary>
public class RadAjaxLoadingPanel : Control { }

/// <summary>
/// Renders nothing and styles nothing in this stub, whereas Telerik restyles the form's elements.
/// </summary>
public class RadFormDecorator : Control { }

public class RadButton : Button { }

public class RadComboBoxItem
{
    public RadComboBoxItem(string text) => Text = text;
    public string Text { get; }
}

public class RadComboBox : WebControl
{
    public RadComboBox() : base(HtmlTextWriterTag.Select) { }

    public List<RadComboBoxItem> Items { get; } = new List<RadComboBoxItem>();

    protected override void RenderContents(HtmlTextWriter writer) =>
        Items.ForEach(item => writer.Write("<option>" + HttpUtility.HtmlEncode(item.Text) + "</option>"));
}

public class RadTab
{
    public string Text { get; set; }
    public string Value { get; set; }
}

public class RadTabStripEventArgs : EventArgs { }

/// <summary>A row of links; a click posts back the tab's index, which becomes SelectedIndex.</summary>
[ParseChildren(true)]
public class RadTabStrip : WebControl, IPostBackEventHandler
{
    public event EventHandler<RadTabStripEventArgs> TabClick;

    public List<RadTab> Tabs { get; } = new List<RadTab>();

    public int SelectedIndex
    {
        get => (int)(ViewState["SelectedIndex"] ?? 0);
        set => ViewState["SelectedIndex"] = value;
    }

    public RadTab SelectedTab => Tabs[SelectedIndex];

    public void RaisePostBackEvent(string eventArgument)
    {
        SelectedIndex = int.Parse(eventArgument);
        TabClick?.Invoke(this, new RadTabStripEventArgs());
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
        for (int i = 0; i < Tabs.Count; i++)
            writer.Write($"<a href=\"{Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString())}\" style=\"padding:4px 12px;"
                + (i == SelectedIndex ? "font-weight:bold;border-bottom:2px solid" : "") + $"\">{HttpUtility.HtmlEncode(Tabs[i].Text)}</a>");
    }
}

public class GridNeedDataSourceEventArgs : EventArgs { }

public class GridCommandEventArgs : CommandEventArgs
{
    public GridCommandEventArgs(CommandEventArgs e) : base(e) { }
}

public class GridBoundColumn : BoundField
{
    public string UniqueName { get; set; }
}

public class GridTemplateColumn : TemplateField
{
    public string UniqueName { get; set; }
}

public enum GridExcelExportFormat { Xlsx }

public class GridExcelSettings
{
    public GridExcelExportFormat Format { get; set; }
}

public class GridExportSettings
{
    public bool IgnorePaging { get; set; }
    public bool ExportOnlyData { get; set; }
    public bool OpenInNewWindow { get; set; }
    public GridExcelSettings Excel { get; } = new GridExcelSettings();
}

/// <summary>A GridView whose columns are declared directly under it, with Telerik's names.</summary>
public class RadGrid : GridView
{
    public RadGrid() => MasterTableView = new GridTableView(this);

    public event EventHandler<GridNeedDataSourceEventArgs> NeedDataSource;
    public event EventHandler<GridCommandEventArgs> ItemCommand;

    public GridTableView MasterTableView { get; }
    public GridExportSettings ExportSettings { get; } = new GridExportSettings();

    public void Rebind()
    {
        NeedDataSource?.Invoke(this, new GridNeedDataSourceEventArgs());
        DataBind();
    }

    protected override void OnRowCommand(GridViewCommandEventArgs e)
    {
        ItemCommand?.Invoke(this, new GridCommandEventArgs(e));
        base.OnRowCommand(e);
    }
}

public class GridTableView
{
    private readonly RadGrid grid;

    internal GridTableView(RadGrid owner) => grid = owner;

    public TableItemStyle ItemStyle => grid.RowStyle;

    public DataControlField GetColumn(string uniqueName) => grid.Columns.Cast<DataControlField>()
        .First(c => uniqueName == ((c as GridBoundColumn)?.UniqueName ?? (c as GridTemplateColumn)?.UniqueName));

    /// <summary>Sends every row of the data source, visible bound columns only, as an .xlsx attachment.</summary>
    public void ExportToExcel()
    {
        // ExportSettings is never read here. The stub exports every item of DataSource regardless
        // of IgnorePaging, ExportOnlyData or OpenInNewWindow, whereas Telerik honours those
        // settings.
        List<BoundField> columns = grid.Columns.OfType<BoundField>().Where(c => c.Visible).ToList();
        DataTable table = new DataTable();
        columns.ForEach(c => table.Columns.Add(c.HeaderText));
        foreach (object item in (IEnumerable)grid.DataSource)
            table.Rows.Add(columns.Select(c => DataBinder.Eval(item, c.DataField)).ToArray());
        MemoryStream stream = new MemoryStream();
        MiniExcel.SaveAs(stream, table);

        HttpResponse response = grid.Page.Response;
        response.Clear();
        response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        response.AddHeader("Content-Disposition", "attachment; filename=" + grid.ID + ".xlsx");
        response.BinaryWrite(stream.ToArray());
        response.End();
    }
}
