/*
 * Carries the .txt paths found by the enumerate request back to its caller.
 */
using Sony.PS4.SaveData.FileOps;

public class ExampleEnumerateFilesResponse : FileOperationResponse
{
    public string[] files;
}
