using System;
using Sony.PS4.SaveData.FileOps;

/// <summary>
/// Reports the write time and total bytes back from a write request.
/// </summary>
public class ExampleWriteFilesResponse : FileOperationResponse
{
    public DateTime lastWriteTime;
    public long totalFileSizeWritten;
    // these responses can contain whatever you need, just write or read files within FileOperationRequest objects and use responses to pass the data you need to retrieve
}
