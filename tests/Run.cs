using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OnePF;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start of the host with prefs of the test's own, in memory, and its output caught.</summary>
public class Run {
	public Host host;
	StringWriter log = new StringWriter();

	/// <summary>A new process: the game's static fields are at their defaults.</summary>
	public Run (params string[] prefs) {
		foreach (FieldInfo f in typeof(MissionSelector).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		PlayerPrefs.Load(null);
		foreach (string p in prefs) {
			PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
		}
		OpenIAB.paid.Clear();
		Console.SetOut(log);
		host = new Host();
	}

	/// <summary>Types the commands and returns what they printed.</summary>
	public string Do (params string[] commands) {
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands) {
			host.Command(c);
		}
		return log.ToString().Substring(from);
	}

	public string Look () { return host.Look(); }
	public string Log { get { return log.ToString(); } }

	/// <summary>From the start through Loading and the splash to the missions.</summary>
	public string Menu () { return Do("wait 3.1", "ExitSplash", "wait 0.5"); }

	/// <summary>From the missions through the weapon panel to the Loading screen.</summary>
	public string Play () { return Do("ContinueButton", "wait 0.1", "ContinueButton", "GotoLoadScreen", "wait 0.1"); }

	public static T One<T> () { return Engine.objects.SelectMany(o => o.GetComponents<T>()).First(); }
	public static GameObject Named (string name) { return Engine.objects.First(o => o.name == name); }
}
