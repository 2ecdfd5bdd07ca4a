namespace FendaTo.Properties {
	/// <summary>
	///      Trída prostredku pro carovne zadavane reteze atd.
	/// </summary>
	// Tato trída byla vygenerována trídou nástroje StronglyTypedResourceBuilder
	// prostrednictvím nástroje, jako je ResGen nebo Visual Studio.
	// Pro pridani nebo odebrani clena upravte soubor .ResX a spusteste
	// ResGen s prepinacem /str nebo soubor zkompilujte sami ve Visual Studiu.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
		
		/// <summary>
		///      Vrací ukládanou tridu ResourceManager pouzitou touto tridou.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FendaTo.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///      Prepisuje vlastnost CurrentUICulture aktualniho vlakna pro vsechna
		///      prohledavani prostredku pomoci teto tridy ResourceClass.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
	}
}
