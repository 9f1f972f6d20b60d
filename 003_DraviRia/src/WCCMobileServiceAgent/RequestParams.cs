using System.Collections.Generic;

namespace WCCMobileServiceAgent.Models
{
    /// <summary>The named values of one web-service request.</summary>
    public class RequestParams : Dictionary<string, string>
    {
    }
}
