/// <summary>
/// Three log levels, log, warning and error, with fixed values 0 to 2.
/// </summary>
internal enum eLogType
{
    iLOG = 0,
    iWARNING = 1,
    iERROR = 2
}
