/// <summary>
/// A part of the player data; DataModel finds it in the cloud payload by keyToSave.
/// </summary>
public interface ISaveable
{
    string keyToSave { get; }
    string SaveLocal();
    void LoadFromLocal();
    void MarkAsChanged();
}
