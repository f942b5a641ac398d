/*
 * Code-behind for the policy form control. FormPolicy reads the form fields into a PolicyStruct.
 * The save button only raises PolicyAdded, so the page handling that event decides what is stored.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using LegatoVDI_Web.Model;

public class View_Page_ServicePlan_UserControl_PolicyDetail : UserControl
{
    protected HiddenField PolicyID;
    protected TextBox PolicyName;
    protected CheckBox ConnAuth;
    protected CheckBox DriveAuth;
    protected CheckBox AutoUpate;
    protected CheckBox ClipBoard;

    public event EventHandler PolicyAdded;

    /// <summary>True: the modify view of the picked policy; false: the add view.</summary>
    public bool isPageDetail
    {
        // An unset ViewState entry yields true, so the control starts in the modify view until
        // told otherwise.
        get { return (bool)(ViewState["isPageDetail"] ?? true); }
        set { ViewState["isPageDetail"] = value; }
    }

    public PolicyStruct FormPolicy
    {
        get
        {
            // int.Parse throws if the hidden PolicyID is empty or not a number. The tests post -1
            // when no policy is picked.
            return new PolicyStruct
            {
                PolicyID = int.Parse(PolicyID.Value),
                PolicyName = PolicyName.Text,
                ConnAuth = ConnAuth.Checked,
                DriveAuth = DriveAuth.Checked,
                AutoUpate = AutoUpate.Checked,
                ClipBoard = ClipBoard.Checked
            };
        }
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (PolicyAdded != null) PolicyAdded(this, e);
    }
}
