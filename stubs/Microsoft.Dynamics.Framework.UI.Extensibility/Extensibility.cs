// Stand-in for the ERP client's add-in framework (Microsoft.Dynamics.Framework.UI.Extensibility),
// which is part of the client and served by no registry. It holds only what the add-in uses: the
// export and visibility attributes, and the base class through which the host gets the control.
using System;
using System.Windows.Forms;

namespace Microsoft.Dynamics.Framework.UI.Extensibility
{
    /// <summary>
    /// Names the add-in class that the client looks up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ControlAddInExportAttribute : Attribute
    {
        public ControlAddInExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Marks the members that the application may call or subscribe to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public sealed class ApplicationVisibleAttribute : Attribute
    {
    }
}

namespace Microsoft.Dynamics.Framework.UI.Extensibility.WinForms
{
    /// <summary>
    /// Base of a Windows Forms add-in: the host takes the add-in's control from Control.
    /// </summary>
    public abstract class WinFormsControlAddInBase
    {
        private Control _control;

        /// <summary>
        /// The add-in's control, created on first use.
        /// </summary>
        public Control Control => _control ?? (_control = CreateControl());

        protected abstract Control CreateControl();
    }
}
