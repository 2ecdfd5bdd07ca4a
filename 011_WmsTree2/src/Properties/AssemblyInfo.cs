using System.Reflection;

// Application.ProductName skládá jméno prostředků "WmsTree2.Resource1".
[assembly: AssemblyTitle("WmsTree2")]
[assembly: AssemblyProduct("WmsTree2")]
[assembly: AssemblyVersion("24.4.1.0")]
