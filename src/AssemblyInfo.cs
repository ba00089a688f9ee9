using System.Reflection;
using VisualGDBVersion;

[assembly: AssemblyVersion(Constants.AssemblyVersion)]
[assembly: AssemblyFileVersion(Constants.AssemblyVersion)]
[assembly: AssemblyCompany(Constants.CompanyName)]
[assembly: AssemblyCopyright(Constants.Copyright)]
[assembly: AssemblyProduct(Constants.ProductName)]
