using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Torlato.BaxiControlAddin.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Torlato.BaxiControlAddin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap Bicycle
        {
            get
            {
                object obj = ResourceManager.GetObject("Bicycle", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap cancel_size_110_110
        {
            get
            {
                object obj = ResourceManager.GetObject("cancel_size_110_110", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap close_size_110_110
        {
            get
            {
                object obj = ResourceManager.GetObject("close_size_110_110", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap open_size_110_110
        {
            get
            {
                object obj = ResourceManager.GetObject("open_size_110_110", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap paper
        {
            get
            {
                object obj = ResourceManager.GetObject("paper", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap reconcile_size_110_110
        {
            get
            {
                object obj = ResourceManager.GetObject("reconcile_size_110_110", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap send_size_110_110
        {
            get
            {
                object obj = ResourceManager.GetObject("send_size_110_110", resourceCulture);
                return (Bitmap)obj;
            }
        }
    }
}
