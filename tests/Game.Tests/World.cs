using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, as the game's singletons and CONST are: tests run one
// at a time, and each starts from a fresh world booted by the player's own boot and scene table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
	private static Dictionary<FieldInfo, object> firstValues;
	protected readonly StringWriter output = new StringWriter();

	protected World()
	{
		Console.SetOut(output);
		Engine.Reset();
		GoogleIAB.Reset();
		// A fresh process: the game's static fields go back to their first values.
		if (firstValues == null) {
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(CONST).Assembly.GetTypes()) {
				if (type.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstValues) first.Key.SetValue(null, first.Value);
		Scenes.Boot();
		Engine.Step(Host.FRAME);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	protected static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.SceneObjects)
			if (go.name == name) return go;
		return null;
	}

	protected static T Find<T>(string name) where T : Component
	{
		GameObject go = Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	protected static string Text(string name) { return Find<SpriteText>(name).Text; }

	protected static bool Hidden(string name) { return Find<UIButton>(name).IsHidden(); }

	protected string Output { get { return output.ToString(); } }
}
