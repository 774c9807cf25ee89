// Stand-in for AjaxPro: the attribute that marks a method callable from the client, and its session needs.
using System;

namespace AjaxPro
{
    public enum HttpSessionStateRequirement
    {
        None,
        Read,
        ReadWrite,
        Default,
        Required
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.None) { }

        public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState)
        {
            RequireSessionState = requireSessionState;
        }

        public HttpSessionStateRequirement RequireSessionState { get; private set; }
    }
}
