/*
 * Provides one synchronized shared settings instance through Default.
 */
using System.Configuration;

namespace ProcessDirective.Properties
{
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());
	}
}
