namespace QuaveZa.Agent.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuaveZa.Agent.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static System.Drawing.Bitmap Background_Transparent
        {
            get
            {
                object obj = ResourceManager.GetObject("Background_Transparent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static byte[] f1
        {
            get
            {
                object obj = ResourceManager.GetObject("f1", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f2
        {
            get
            {
                object obj = ResourceManager.GetObject("f2", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f3
        {
            get
            {
                object obj = ResourceManager.GetObject("f3", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f4
        {
            get
            {
                object obj = ResourceManager.GetObject("f4", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f5
        {
            get
            {
                object obj = ResourceManager.GetObject("f5", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f6
        {
            get
            {
                object obj = ResourceManager.GetObject("f6", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f7
        {
            get
            {
                object obj = ResourceManager.GetObject("f7", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] f8
        {
            get
            {
                object obj = ResourceManager.GetObject("f8", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap ToolBoxHeader_Body
        {
            get
            {
                object obj = ResourceManager.GetObject("ToolBoxHeader_Body", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ToolBoxHeader_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("ToolBoxHeader_Left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ToolBoxHeader_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("ToolBoxHeader_Right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static byte[] ump737
        {
            get
            {
                object obj = ResourceManager.GetObject("ump737", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump852
        {
            get
            {
                object obj = ResourceManager.GetObject("ump852", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump857
        {
            get
            {
                object obj = ResourceManager.GetObject("ump857", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump866
        {
            get
            {
                object obj = ResourceManager.GetObject("ump866", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump932
        {
            get
            {
                object obj = ResourceManager.GetObject("ump932", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump949
        {
            get
            {
                object obj = ResourceManager.GetObject("ump949", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ump950
        {
            get
            {
                object obj = ResourceManager.GetObject("ump950", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
