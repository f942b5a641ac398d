/*
 * Lists policies from a controller in a RadGrid, exports the grid to Excel, and adds or modifies
 * policies through a detail user control. Each request reloads the list into pCollection in
 * Page_Load, and NeedDataSource, the AJAX handler and the add/modify handler all feed the grid
 * from that field. The detail control's PolicyAdded event is attached on each load and routed by
 * the selected tab: index 1 adds and index 0 modifies. Results and errors reach the browser as
 * JavaScript alerts registered as startup scripts under one key.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using LegatoVDI_Web.Model;
using Telerik.Web.UI;
using System.Drawing;

public class View_Page_ServicePlan_PolicyManage : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// A new page object is built for each request, so each request also gets its own controller
    /// instance.
    /// </summary>
    IPolicyController policyController = new PolicyController();
    /// <summary>
    /// This request's list. Each page load, AJAX request, add or modify replaces it, and
    /// NeedDataSource rebinds from whatever was stored last.
    /// </summary>
    protected PolicyCollection pCollection = null;

    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    protected RadButton RadExportExcel;
    protected RadFormDecorator RadFormDecorator1;
    protected RadGrid PolicyGrid;
    protected RadTabStrip ViewChooser;
    protected View_Page_ServicePlan_UserControl_PolicyDetail policyDetails;
    protected Panel Content;
    protected RadAjaxLoadingPanel ContentLoadingPanel;

    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
    private const string ViewsFolder = "~/View/Page/ServicePlan/Usercontrol/";
    private const string DefaultContentControl = "PolicyDetail.ascx";
    /// <summary>
    /// Holds the view value last loaded, in ViewState so it survives postbacks. Before any tab
    /// change it reads PolicyDetail.ascx, and UpdateSelectedView compares tab values against it.
    /// </summary>
    private string LoadedControlName
    {
        get { return (string)(ViewState["LoadedControlName"] ?? DefaultContentControl); }
        set { ViewState["LoadedControlName"] = value; }
    }

    /// <summary>
    /// Static, so it is shared by every request and page instance in the app domain. Once any grid
    /// load clears it, no later request sets it back.
    /// </summary>
    static private volatile bool initFlag = true;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Event subscriptions do not survive between requests, so the handler is attached again on
        // each load, before the postback event phase can raise PolicyAdded.
        policyDetails.PolicyAdded += policyDetails_PolicyAdded;

        // Re-read from the controller on every request, including postbacks. The page is bound on
        // the first request only, so a postback keeps its posted values and the grid's state.
        pCollection = policyController.GetPolicyList();
        PolicyGrid.DataSource = pCollection;
        if (!IsPostBack) this.Page.DataBind();
    }

    /// <summary>
    /// Telerik raises this when the grid needs data, for example on paging, sorting or Rebind. It
    /// hands back whatever pCollection holds at that moment.
    /// </summary>
    protected void PolicyGrid_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        PolicyGrid.DataSource = pCollection;
    }

    /// <summary>
    /// Clearing first keeps a repeated Init from doubling the list, which always holds the ten
    /// items "0" through "9".
    /// </summary>
    protected void RadComboBoxDrive_Init(object sender, EventArgs e)
    {
        RadComboBox r = (RadComboBox)sender;
        r.Items.Clear();
        for (int i = 0; i < 10; ++i)
        {
            r.Items.Add(new RadComboBoxItem(i.ToString()));
        }
    }

    protected void ButtonAddPolicy_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Gives five column headers a light yellow colour and a 250px width. It hides the ModifyPolicy
    /// and DetailButton columns so they stay out of the sheet, then exports every page of data as
    /// Xlsx.
    /// </summary>
    protected void RadExportExcel_Click(object sender, EventArgs e)
    {
        PolicyGrid.MasterTableView.GetColumn("PolicyName").HeaderStyle.BackColor = Color.LightYellow;
        PolicyGrid.MasterTableView.GetColumn("ConnAuth").HeaderStyle.BackColor = Color.LightYellow;
        PolicyGrid.MasterTableView.GetColumn("DriveAuth").HeaderStyle.BackColor = Color.LightYellow;
        PolicyGrid.MasterTableView.GetColumn("AutoUpate").HeaderStyle.BackColor = Color.LightYellow;
        PolicyGrid.MasterTableView.GetColumn("ClipBoard").HeaderStyle.BackColor = Color.LightYellow;

        PolicyGrid.MasterTableView.GetColumn("PolicyName").HeaderStyle.Width = Unit.Pixel(250);
        PolicyGrid.MasterTableView.GetColumn("ConnAuth").HeaderStyle.Width = Unit.Pixel(250);
        PolicyGrid.MasterTableView.GetColumn("DriveAuth").HeaderStyle.Width = Unit.Pixel(250);
        PolicyGrid.MasterTableView.GetColumn("AutoUpate").HeaderStyle.Width = Unit.Pixel(250);
        PolicyGrid.MasterTableView.GetColumn("ClipBoard").HeaderStyle.Width = Unit.Pixel(250);
        PolicyGrid.MasterTableView.GetColumn("ConnAuth").HeaderStyle.Width = Unit.Pixel(250);

        PolicyGrid.MasterTableView.GetColumn("ModifyPolicy").Visible = false;
        PolicyGrid.MasterTableView.GetColumn("DetailButton").Visible = false;

        PolicyGrid.MasterTableView.ItemStyle.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        PolicyGrid.ExportSettings.Excel.Format = GridExcelExportFormat.Xlsx;
        PolicyGrid.ExportSettings.IgnorePaging = true;
        PolicyGrid.ExportSettings.ExportOnlyData = true;
        PolicyGrid.ExportSettings.OpenInNewWindow = true;
        PolicyGrid.MasterTableView.ExportToExcel();
    }

    /// <summary>
    /// Sets the same export options as RadExportExcel_Click but starts no export itself.
    /// </summary>
    protected void PolicyGrid_SelectedIndexChanged(object sender, EventArgs e)
    {
        PolicyGrid.ExportSettings.IgnorePaging = true;
        PolicyGrid.ExportSettings.ExportOnlyData = true;
        PolicyGrid.ExportSettings.OpenInNewWindow = true;
    }

    protected void PolicyGrid_SelectedCellChanged(object sender, EventArgs e)
    {
        PolicyGrid.ExportSettings.IgnorePaging = true;
        PolicyGrid.ExportSettings.ExportOnlyData = true;
        PolicyGrid.ExportSettings.OpenInNewWindow = true;
    }

    /// <summary>
    /// Reloads only when the tab's Value differs from the stored name, so clicking the tab that is
    /// already loaded does nothing. LoadContent rebinds the whole page.
    /// </summary>
    protected void UpdateSelectedView()
    {
        string selectedView = ViewChooser.SelectedTab.Value;

        if (selectedView != LoadedControlName)
        {
            LoadedControlName = selectedView;
            LoadContent();
        }
    }

    protected void ViewChooser_TabClick(object sender, RadTabStripEventArgs e)
    {
        // Tab index 0 is the modify view and index 1 is the add view. policyDetails_PolicyAdded uses
        // the same indexes.
        policyDetails.isPageDetail = ViewChooser.SelectedIndex == 0;

        UpdateSelectedView();
    }

    private void LoadContent()
    {
        this.Page.DataBind();
    }

    protected void PolicyGrid_DataBound(object sender, EventArgs e)
    {
    }

    protected void PolicyGrid_Load(object sender, EventArgs e)
    {
        // Binds the whole page only while initFlag is still true and on no postback. The flag is
        // static, so only the first grid load in the app domain takes this branch.
        if( initFlag && !IsPostBack)
        {
            this.Page.DataBind();
        }

        // Cleared on every grid load, on postbacks as well.
        initFlag = false;
    }

    /// <summary>
    /// Adds through the controller without refreshing the grid. JavaScriptStringEncode escapes
    /// quotes and control characters, so the exception message stays inside the double-quoted alert
    /// literal.
    /// </summary>
    public void AddPolicy(PolicyStruct policy)
    {
        try
        {
            policyController.AddPolicy(policy);
        }
        catch (Exception PolException)
        {
            string alertScript = "alert(\"" + HttpUtility.JavaScriptStringEncode(PolException.Message) + "\")";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "ServerControlScript", alertScript, true);
        }
    }

    protected void policyDetails_PolicyAdded(object sender, EventArgs e)
    {
        try
        {
            // Reads the form values before the tab decides between add and modify, so an error
            // from FormPolicy also lands in the catch below.
            PolicyStruct policy = policyDetails.FormPolicy;

            if (ViewChooser.SelectedIndex == 1)
            {
                policyController.AddPolicy(policy);

                // The list is re-read after the write and stored before Rebind. Rebind raises
                // NeedDataSource, which reads pCollection, so the new row appears only if the
                // field is updated first.
                pCollection = policyController.GetPolicyList();
                PolicyGrid.DataSource = pCollection;
                PolicyGrid.Rebind();

                // Alert text: policy addition is complete.
                string alertScript = "alert(\"정책추가가 완료되었습니다.\");";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "ServerControlScript", alertScript, true);
            }
            else
            {
                // On the modify tab, a PolicyID of -1 or 0 means no policy was picked, and the
                // user is asked to select one. For any index other than 0 or 1, this check is
                // skipped and ModifyPolicy runs directly.
                if (ViewChooser.SelectedIndex == 0 && (policy.PolicyID == -1 || policy.PolicyID == 0))
                {
                    string alertScript = "alert(\"수정하실 정책을 선택하여주세요.\");";
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "ServerControlScript", alertScript, true);
                    return;
                }
                // The ID is passed as text, for example 7 becomes "7".
                policyController.ModifyPolicy(policy.PolicyID.ToString(), policy);

                pCollection = policyController.GetPolicyList();
                PolicyGrid.DataSource = pCollection;
                PolicyGrid.Rebind();

                // Alert text: the modification of this policy is complete.
                string alertScript1 = "alert(\"해당정책의 수정이 완료되었습니다.\");";
                ScriptManager.RegisterStartupScript(this, this.GetType(), "ServerControlScript", alertScript1, true);
            }
        }
        catch (Exception PolException)
        { 
            // Controller and form errors end here. They use the same script key as the success
            // alerts, so a single alert is registered per response.
            string alertScript = "alert(\"" + HttpUtility.JavaScriptStringEncode(PolException.Message) + "\");";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "ServerControlScript", alertScript, true);

            return;
        }
    }

    /// <summary>
    /// Runs on a client-side AJAX request. It reloads the list and binds with DataBind directly
    /// rather than going through Rebind and NeedDataSource.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        pCollection = policyController.GetPolicyList();
        PolicyGrid.DataSource = pCollection;
        PolicyGrid.DataBind();
    }

    protected void PolicyGrid_ItemCommand(object sender, GridCommandEventArgs e)
    {
    }
}
