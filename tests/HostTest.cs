using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each from a fresh menu and empty prefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
	protected readonly List<string> output = new List<string>();

	protected HostTest()
	{
		Engine.Log = output.Add;
		Host.Start(null);
	}

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Host.Command(command);
	}

	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	protected static void RunUntil(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 5000, "condition not reached");
			Host.Run(1);
		}
	}
}
