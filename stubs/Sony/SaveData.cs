// Stand-in for Sony's PS4 SaveData plugin (Sony.PS4.SaveData): a mount point is a folder under
// Application.persistentDataPath; file operation requests read and write there.
using System.IO;
using UnityEngine;

namespace Sony.PS4.SaveData.Mounting
{
    public class MountPointName
    {
        public string Data;
    }

    public class MountPoint
    {
        public MountPointName PathName { get; }

        public MountPoint(string dirName)
        {
            PathName = new MountPointName { Data = Path.Combine(Application.persistentDataPath, dirName) };
            Directory.CreateDirectory(PathName.Data);
        }
    }
}

namespace Sony.PS4.SaveData.FileOps
{
    public class FileOperationResponse
    {
    }

    public abstract class FileOperationRequest
    {
        public abstract void DoFileOperations(Sony.PS4.SaveData.Mounting.MountPoint mp, FileOperationResponse response);
    }
}
