// The options, key-config and language windows of the title, built as the editor would have saved them,
// and the game's Resources folder (src/Resources) the start program and the tests read text data from.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class Scenes
{
    // Walks up from the program's folder (or, for builds kept outside the checkout, from the caller's source file).
    public static string ResourcesFolder([CallerFilePath] string caller = "")
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(caller) })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "Resources");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
        }
        return null;
    }
}
