/*
 * Exposes the executing assembly's version string and the "ProcessDirective" connection string
 * read from the application configuration file.
 */
using System.Configuration;
using System.Reflection;

namespace CommonClassLib.Globals
{
	public static class InitParam
	{
		public static readonly string VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString();

		public static string ConnectionString
		{
			get { return ConfigurationManager.ConnectionStrings["ProcessDirective"].ConnectionString; }
		}
	}
}
