/*
 * Defines the policy record, a mutable struct holding an ID, a name and four flags. It also
 * defines the list type that is serialized to XML and the interface of the store.
 */
namespace LegatoVDI_Web.Model;

public struct PolicyStruct
{
    public int PolicyID { get; set; }
    public string PolicyName { get; set; }
    public bool ConnAuth { get; set; }
    public bool DriveAuth { get; set; }
    public bool AutoUpate { get; set; }
    public bool ClipBoard { get; set; }
}

public class PolicyCollection : System.Collections.Generic.List<PolicyStruct>
{
}

public interface IPolicyController
{
    PolicyCollection GetPolicyList();
    void AddPolicy(PolicyStruct policy);
    void ModifyPolicy(string policyID, PolicyStruct policy);
}
