using Sony.PS4.SaveData.FileOps;

/// <summary>
/// Carries the values a read request loads from the mounted save.
/// </summary>
public class ExampleReadFilesResponse : FileOperationResponse
{
    public string myTestData;
    public string myOtherTestData;
    public byte[] largeData;

    // these responses can contain whatever you need, just write or read files within FileOperationRequest objects and use responses to pass the data you need to retrieve
}
