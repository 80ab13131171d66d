// Stand-in for SimHub's plugin SDK (namespace SimHub.Plugins): the interfaces, attributes and
// PluginManager that the plugin uses, with only the members it calls. SimHub is the host program
// and is not rebuilt; this lets the plugin run under a small host such as example/.
// IWPFSettings declares no member: a WPF type in an interface member's signature keeps the plugin
// type from loading outside Windows, and only SimHub's own settings window calls GetWPFSettingsControl.
using System;
using System.Collections.Generic;
using System.IO;
using GameReaderCommon;
using Newtonsoft.Json;

namespace SimHub.Plugins
{
	public interface IPlugin
	{
		PluginManager PluginManager { get; set; }
		void Init(PluginManager pluginManager);
		void End(PluginManager pluginManager);
	}

	public interface IDataPlugin : IPlugin
	{
		void DataUpdate(PluginManager pluginManager, ref GameData data);
	}

	public interface IWPFSettings
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginDescriptionAttribute : Attribute
	{
		public PluginDescriptionAttribute(string description) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginAuthorAttribute : Attribute
	{
		public PluginAuthorAttribute(string author) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginNameAttribute : Attribute
	{
		public PluginNameAttribute(string name) { }
	}

	/// <summary>
	/// The host's property store (values of the game and of its other plugins) and action registry.
	/// </summary>
	public class PluginManager
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		private readonly Dictionary<string, Action<PluginManager, string>> actions = new Dictionary<string, Action<PluginManager, string>>();

		/// <summary>Value of a property, null when the host does not have it.</summary>
		public object GetPropertyValue(string propertyName)
		{
			object value;
			return properties.TryGetValue(propertyName, out value) ? value : null;
		}

		/// <summary>Host side: sets a property's value.</summary>
		public void SetPropertyValue(string propertyName, object value)
		{
			properties[propertyName] = value;
		}

		public void AddAction(string actionName, Type ownerType, Action<PluginManager, string> actionStart)
		{
			actions[actionName] = actionStart;
		}

		/// <summary>Host side: fires a registered action, as a mapped button does.</summary>
		public void TriggerAction(string actionName)
		{
			actions[actionName](this, actionName);
		}
	}

	/// <summary>
	/// A plugin's settings, saved as JSON in PluginsData/Common/&lt;plugin type&gt;.&lt;settings name&gt;.json
	/// under the working directory.
	/// </summary>
	public static class CommonSettingsExtensions
	{
		private static string SettingsPath(IPlugin plugin, string settingsName)
		{
			return Path.Combine("PluginsData", "Common", plugin.GetType().Name + "." + settingsName + ".json");
		}

		public static T ReadCommonSettings<T>(this IPlugin plugin, string settingsName, Func<T> valueFactory)
		{
			var path = SettingsPath(plugin, settingsName);
			if (!File.Exists(path))
				return valueFactory();
			Logging.Current.Info("Settings read from " + Path.GetFullPath(path));
			return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
		}

		public static void SaveCommonSettings<T>(this IPlugin plugin, string settingsName, T value)
		{
			var path = SettingsPath(plugin, settingsName);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
			Logging.Current.Info("Settings saved to " + Path.GetFullPath(path));
		}
	}
}
