/// <summary>
/// Implementers expose a read-only string path for an editor icon.
/// </summary>
public interface IFHierarchyIcon
{
    string EditorIconPath { get; }
}
