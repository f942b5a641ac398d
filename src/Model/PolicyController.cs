/*
 * Stores the policies as one XML-serialized list. Every call reads the whole file, and a missing
 * file reads as an empty list. Each add or modify loads the list, changes it in memory and writes
 * the whole file back through Save.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace LegatoVDI_Web.Model;

/// <summary>
/// Keeps the policies in one XML file under the site's App_Data, created by the first write.
/// </summary>
public class PolicyController : IPolicyController
{
    private static readonly string StorePath = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "Policies.xml");
    private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(PolicyCollection));

    public PolicyCollection GetPolicyList()
    {
        if (!File.Exists(StorePath))
            return new PolicyCollection();
        using (FileStream stream = File.OpenRead(StorePath))
            return (PolicyCollection)Serializer.Deserialize(stream);
    }

    public void AddPolicy(PolicyStruct policy)
    {
        PolicyCollection policies = GetPolicyList();
        // The new ID is one more than the largest stored ID, or 1 when the store is empty. For
        // example, stored IDs 1 and 4 give 5. Any PolicyID the caller set is overwritten.
        policy.PolicyID = policies.Select(p => p.PolicyID).DefaultIfEmpty(0).Max() + 1;
        policies.Add(policy);
        Save(policies);
    }

    public void ModifyPolicy(string policyID, PolicyStruct policy)
    {
        PolicyCollection policies = GetPolicyList();
        // The ID is compared as text, so "07" does not match policy 7. The matched entry is
        // replaced by the argument as given, including the PolicyID the argument carries.
        int index = policies.FindIndex(p => p.PolicyID.ToString() == policyID);
        if (index < 0)
            throw new ArgumentException("ID가 " + policyID + "인 정책이 없습니다.");
        policies[index] = policy;
        Save(policies);
    }

    private void Save(PolicyCollection policies)
    {
        // This creates App_Data on the first write. File.Create truncates an existing file before
        // the new list is written.
        Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
        using (FileStream stream = File.Create(StorePath))
            Serializer.Serialize(stream, policies);
    }
}
