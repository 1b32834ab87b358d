/*
 * Base for plain classes saved under keyToSave, forwarding each operation to extension methods;
 * MarkAsChanged flags the data model dirty, then saves locally.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SaveableClass : ISaveable, ISerializable 
{
    public abstract string keyToSave { get; }
    public string SaveLocal()
    {
        // The this. qualifier lets C# find the extension overload that takes a key.
        return this.SaveLocal(keyToSave);
    }

    public void LoadFromLocal()
    {
        this.LoadFromLocal(keyToSave);           
    }

    public void MarkAsChanged()
    {
        DataModel.dataModelChanged = true;
        SaveLocal();
    }

    public Dictionary<string, object> Save()
    {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data)
    {
        this.LoadFromDictionary(data);
    }
}
