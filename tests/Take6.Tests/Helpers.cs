using System;
using System.IO;
using System.Reflection;
using System.Resources;
using Take6.Client;
using Xunit;

// The forms share one display and the thread's culture, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Take6.Tests {
	/// <summary>
	/// What the tests share: the program's texts, validated settings and access to the forms'
	/// private controls and handlers.
	/// </summary>
	internal class Helpers {
		internal static readonly ResourceManager Texts = new ResourceManager("Take6.Client.Texts", typeof(Take6Form).Assembly);

		/// <summary>
		/// Settings as the program starts with them, saved in a new temporary file.
		/// </summary>
		internal static Settings NewSettings(out string file) {
			file = Path.GetTempFileName();
			Settings settings = new Settings();
			SettingsForm.ValidateSettings(settings, file);
			return settings;
		}

		internal static object Field(object target, string name) {
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		internal static void SetField(object target, string name, object value) {
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// Run a private method, e.g. an event handler with its sender.
		/// </summary>
		internal static void Call(object target, string name, params object[] args) {
			target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}
	}
}
