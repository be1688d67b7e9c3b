/*
 * Lists every .txt file anywhere under a mounted save's root and stores the full paths in the
 * paired response.
 */
using System.IO;
using Sony.PS4.SaveData.FileOps;
using Sony.PS4.SaveData.Mounting;

public class ExampleEnumerateFilesRequest : FileOperationRequest
{
    public override void DoFileOperations(MountPoint mp, FileOperationResponse response)
    {
        // The response must be an ExampleEnumerateFilesResponse; otherwise the as-cast gives null
        // and the assignment below throws.
        ExampleEnumerateFilesResponse exampleResponse = (response as ExampleEnumerateFilesResponse);
        string path = mp.PathName.Data;
        exampleResponse.files = Directory.GetFiles(path, "*.txt", SearchOption.AllDirectories);
    }
}
