namespace App.Singletons
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal sealed class ImageResources
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal ImageResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceManager, null))
                {
                    ResourceManager manager = new ResourceManager(ResourceBytes.GetString(177), typeof(ImageResources).Assembly);
                    resourceManager = manager;
                }
                return resourceManager;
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

        internal static Bitmap CincoPuntos
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(184), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap CincoTangentes
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(207), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap CuatroTangentes
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(236), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap DosTangentes
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(267), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Elipse1
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(292), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Elipse2
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(307), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Hipérbola1
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(322), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Hipérbola2
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(343), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Parábola1
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(364), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Parábola2
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(383), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap TresTangentes
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(402), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap UnaTangente
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourceBytes.GetString(429), resourceCulture);
                return (Bitmap)obj;
            }
        }
    }
}
