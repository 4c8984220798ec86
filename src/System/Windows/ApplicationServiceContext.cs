/*
 * Returns a new, empty dictionary of initialization parameters on each call and logs the call to
 * the Unity console.
 */
using System.Collections.Generic;

namespace System.Windows
{
    public class ApplicationServiceContext
    {
        public Dictionary<string, string> ApplicationInitParams()
        {
            UnityEngine.Debug.Log("ApplicationServiceContext.ApplicationInitParams");
            return new Dictionary<string, string>();
        }
    }
}
