using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new start of the program: every static of the game, the stand-ins and the
/// example goes back to its value at first load, and the save is a file of the test's own.
/// </summary>
public abstract class Fresh : IDisposable
{
	private static Dictionary<FieldInfo, object> _firstValues;
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Fresh()
	{
		// Before the first start the test may write its save through the game's own code.
		RestoreStatics();
		EngineHost.Reset();
		EngineHost.prefsFile = prefsFile;
		Directory.CreateDirectory(prefsFile + ".obb");
	}

	// A new start of the program on this test's save; a null folder is a device without storage.
	protected void Start(bool withStorage = true)
	{
		RestoreStatics();
		Device.Boot(prefsFile, withStorage ? prefsFile + ".obb" : null);
	}

	protected string Run(params string[] commands)
	{
		string output = "";
		foreach(string command in commands)
			output += Device.Run(command);
		return output;
	}

	// The scenes shown, in order, while the given seconds of frames run.
	protected List<string> ScenesWithin(float seconds)
	{
		List<string> scenes = new List<string>() {Application.loadedLevelName};
		for(float t = 0; t < seconds; t += Device.FRAME_TIME)
		{
			Device.Wait(Device.FRAME_TIME);
			if(scenes[scenes.Count - 1] != Application.loadedLevelName)
				scenes.Add(Application.loadedLevelName);
		}
		return scenes;
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
		Directory.Delete(prefsFile + ".obb", true);
	}

	private static void RestoreStatics()
	{
		if(_firstValues == null)
		{
			_firstValues = new Dictionary<FieldInfo, object>();
			foreach(Type type in StaticTypes())
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!field.IsLiteral && !field.IsInitOnly)
						_firstValues[field] = field.GetValue(null);
				}
			}
		}
		foreach(KeyValuePair<FieldInfo, object> first in _firstValues)
			first.Key.SetValue(null, first.Value);
	}

	// Every type of the three assemblies, and the closed singleton bases their types derive from.
	private static IEnumerable<Type> StaticTypes()
	{
		HashSet<Type> types = new HashSet<Type>();
		foreach(Assembly assembly in new[] {typeof(PopupManager).Assembly, typeof(GameObject).Assembly, typeof(Device).Assembly})
		{
			foreach(Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				for(Type t = type; t != null; t = t.BaseType)
				{
					if(t.Assembly == assembly || t.IsConstructedGenericType && !t.ContainsGenericParameters)
						types.Add(t);
				}
			}
		}
		return types;
	}
}
