namespace WmsTree2
{
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Resources;
	using System.Runtime.CompilerServices;

	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[CompilerGenerated]
	internal class Resource1
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(Resource1.resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("WmsTree2.Resource1", typeof(Resource1).Assembly);
					Resource1.resourceMan = resourceManager;
				}
				return Resource1.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return Resource1.resourceCulture;
			}
			set
			{
				Resource1.resourceCulture = value;
			}
		}

		internal static string allTilesWarn1
		{
			get
			{
				return Resource1.ResourceManager.GetString("allTilesWarn1", Resource1.resourceCulture);
			}
		}

		internal static string allTilesWarn2
		{
			get
			{
				return Resource1.ResourceManager.GetString("allTilesWarn2", Resource1.resourceCulture);
			}
		}

		internal static string allTilesWarn3
		{
			get
			{
				return Resource1.ResourceManager.GetString("allTilesWarn3", Resource1.resourceCulture);
			}
		}

		internal static string allTilesWarn4
		{
			get
			{
				return Resource1.ResourceManager.GetString("allTilesWarn4", Resource1.resourceCulture);
			}
		}

		internal static string cannotDownl
		{
			get
			{
				return Resource1.ResourceManager.GetString("cannotDownl", Resource1.resourceCulture);
			}
		}

		internal static string capCannotLoad
		{
			get
			{
				return Resource1.ResourceManager.GetString("capCannotLoad", Resource1.resourceCulture);
			}
		}

		internal static string deleteService
		{
			get
			{
				return Resource1.ResourceManager.GetString("deleteService", Resource1.resourceCulture);
			}
		}

		internal static string deletingActCache
		{
			get
			{
				return Resource1.ResourceManager.GetString("deletingActCache", Resource1.resourceCulture);
			}
		}

		internal static string deletingCache
		{
			get
			{
				return Resource1.ResourceManager.GetString("deletingCache", Resource1.resourceCulture);
			}
		}

		internal static string enterFileName
		{
			get
			{
				return Resource1.ResourceManager.GetString("enterFileName", Resource1.resourceCulture);
			}
		}

		internal static string formatInfoNotFound
		{
			get
			{
				return Resource1.ResourceManager.GetString("formatInfoNotFound", Resource1.resourceCulture);
			}
		}

		internal static string formNovaSluzbaStr1
		{
			get
			{
				return Resource1.ResourceManager.GetString("formNovaSluzbaStr1", Resource1.resourceCulture);
			}
		}

		internal static string formNovaSluzbaStr2
		{
			get
			{
				return Resource1.ResourceManager.GetString("formNovaSluzbaStr2", Resource1.resourceCulture);
			}
		}

		internal static string formSettingsStr1
		{
			get
			{
				return Resource1.ResourceManager.GetString("formSettingsStr1", Resource1.resourceCulture);
			}
		}

		internal static string formSettingsStr2
		{
			get
			{
				return Resource1.ResourceManager.GetString("formSettingsStr2", Resource1.resourceCulture);
			}
		}

		internal static string formStr1
		{
			get
			{
				return Resource1.ResourceManager.GetString("formStr1", Resource1.resourceCulture);
			}
		}

		internal static string formStr2
		{
			get
			{
				return Resource1.ResourceManager.GetString("formStr2", Resource1.resourceCulture);
			}
		}

		internal static string formStr3
		{
			get
			{
				return Resource1.ResourceManager.GetString("formStr3", Resource1.resourceCulture);
			}
		}

		internal static string formStr4
		{
			get
			{
				return Resource1.ResourceManager.GetString("formStr4", Resource1.resourceCulture);
			}
		}

		internal static string formStr5
		{
			get
			{
				return Resource1.ResourceManager.GetString("formStr5", Resource1.resourceCulture);
			}
		}

		internal static string iniFailed
		{
			get
			{
				return Resource1.ResourceManager.GetString("iniFailed", Resource1.resourceCulture);
			}
		}

		internal static string mustPositive
		{
			get
			{
				return Resource1.ResourceManager.GetString("mustPositive", Resource1.resourceCulture);
			}
		}

		internal static string programStr1
		{
			get
			{
				return Resource1.ResourceManager.GetString("programStr1", Resource1.resourceCulture);
			}
		}

		internal Resource1()
		{
		}
	}
}
