using System;

namespace IXSALIA.TMWeb.TMWebModel.User
{
    /// <summary>
    /// Gives an enum value a tool tip that explains the function it stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FunctionToolTipAttribute : Attribute
    {
        public string Text { get; set; }
    }
}
