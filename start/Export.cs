// The start's export command: what the editor's menu does to write the tables in their binary form.
using System;
using System.IO;
using UnityEngine;

public static class Export
{
	/// <summary>Runs the game's XMLExporter to its end; true when it ended within maxSeconds.</summary>
	public static bool Run(float maxSeconds = 60f)
	{
		// in the editor this folder exists under Assets; the exporter does not make it
		string folder = Application.dataPath + "/Resources/XMLExport/";
		Directory.CreateDirectory(folder);
		XMLExporter exporter = Singleton<XMLExporter>.Instance;
		exporter.Execute();
		// the exporter destroys itself when it is done, and also when a table fails (its exception is logged)
		bool ended = Host.RunUntil(() => exporter == null, maxSeconds);
		Console.WriteLine(ended ? "export ended, the files are in " + folder : "export did not end in " + maxSeconds + " s");
		return ended;
	}
}
