/*
 * Keeps a static list of directory names and a current index that starts at -1.
 */
using System.Collections.Generic;

public static class SaveDataDirNames
{
    private static List<string> dirNames = new List<string>();

    static int currentIndex = -1;
}
