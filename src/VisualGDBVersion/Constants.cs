namespace VisualGDBVersion
{
	class Constants
	{
		public const string Copyright = "Copyright (c) 2012-2026 Dravidor Software Inc.";
		public const string CompanyName = "Dravidor Software Inc.";
		public const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100459d8608b8c0f31e25d41c0cc17647a3cc2c1abff07411b71349302fca1520cd05a2929094d4bac22573457e9b94cd4160ce6deb4c048c0930ac001a99ce68de1c82dfbf5572c2e10e47ac04196731ac8f299492c9ad40e26b81382aef531cf52c57423967b60c532fd0deeb0405da6a3599d3d67f59ecfbbe9f26e61aa9c2a7";
		public const string ProductName = "VisualGDB";
		public const string UserFriendlyVisualGDBVersion = "6.2";
		public const string UserFriendlyVersion = "6.2";

		public const int LMVersionOffset = 1;
		public const string LMVersionOffsetText = ".1";
		public const string BetaInformation = "Internal Preview";
		public const int LMVersionInt = 100794369;  //6.2.0.1
		public const string VersionSuffix = null;
		public const string VisualGDBAssemblyVersion = "6.2.0.1";
		public const string AssemblyVersion = "6.2.0.1";

		public static string EngineVersion { get
			{
				string[] parsed = AssemblyVersion.Split('.');
				if (parsed.Length > 3)
					System.Array.Resize(ref parsed, 3);
				return string.Join(".", parsed);
			}
		}
		/// <summary>
		/// Concatenated at compile time into a comma-led PublicKey attribute in the form used by
		/// assembly display names.
		/// </summary>
		public const string OptionalPublicKey = ", PublicKey=" + PublicKey;
	}
}
