using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game as the engine would and plays a session file, or standard input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new Host(Console.Out);
        host.Run(args.Length > 0 ? File.ReadLines(args[0]) : ReadAll(Console.In));
        host.Quit();
        if (Engine.Errors > 0) Console.Error.WriteLine(Engine.Errors + " script exception(s)");
        return Engine.Errors > 0 ? 1 : 0;
    }

    static System.Collections.Generic.IEnumerable<string> ReadAll(TextReader reader)
    {
        for (string line; (line = reader.ReadLine()) != null;) yield return line;
    }
}
