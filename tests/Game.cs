using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One run of the example host, as `dotnet run --project example` starts it, in an assembly
/// load context of its own, so that the engine's and the scripts' statics start fresh.
/// </summary>
public sealed class Game
{
	readonly object host;
	readonly MethodInfo run;
	readonly StringWriter output = new StringWriter();
	readonly Assembly scripts, engine;
	public readonly string DataPath = Directory.CreateTempSubdirectory("game-test").FullName;

	class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name) =>
			name.Name is "UnityEngine" or "Game" or "example" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}

	public Game(string scene = "StartScene", int seed = 1, string dataPath = null)
	{
		Context context = new Context();
		Assembly example = context.LoadFromAssemblyName(new AssemblyName("example"));
		engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
		scripts = context.LoadFromAssemblyName(new AssemblyName("Game"));
		engine.GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { seed });
		DataPath = dataPath ?? DataPath;
		engine.GetType("UnityEngine.Application").GetProperty("persistentDataPath").SetValue(null, DataPath);
		Type type = example.GetType("Host");
		host = Activator.CreateInstance(type, output);
		run = type.GetMethod("Run");
		type.GetMethod("Start").Invoke(host, new object[] { scene });
	}

	/// <summary>Runs the command lines and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines) run.Invoke(host, new object[] { line });
		return output.ToString().Substring(start);
	}

	/// <summary>A static field of the scripts, such as "PlayerScript.money", to set up a case.</summary>
	public object this[string field]
	{
		get => Field(field).GetValue(null);
		set => Field(field).SetValue(null, value);
	}

	/// <summary>The first component of that type on the live object of that name.</summary>
	public object Component(string objectName, string type)
	{
		Type engineType = engine.GetType("UnityEngine.Engine");
		foreach (object go in (System.Collections.IEnumerable)engineType.GetProperty("Objects").GetValue(null))
			if ((string)go.GetType().GetProperty("name").GetValue(go) == objectName)
			{
				Type t = scripts.GetType(type) ?? engine.GetType("UnityEngine." + type) ?? engine.GetType("UnityEngine.UI." + type);
				return go.GetType().GetMethod("GetComponent").MakeGenericMethod(t).Invoke(go, null);
			}
		return null;
	}

	/// <summary>Calls a method of a live component, as another script of the game would.</summary>
	public object Call(string objectName, string type, string method, params object[] args)
	{
		object component = Component(objectName, type);
		return component.GetType().GetMethod(method).Invoke(component, args);
	}

	FieldInfo Field(string name)
	{
		string[] parts = name.Split('.');
		return (scripts.GetType(parts[0]) ?? engine.GetType("UnityEngine." + parts[0])).GetField(parts[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
