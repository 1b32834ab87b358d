/*
 * Same save contract as SaveableClass for MonoBehaviour components, with every member virtual so
 * subclasses can override it. MarkAsChanged sets DataModel.dataModelChanged, then saves locally
 * under keyToSave.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SaveableMonobehaviour : MonoBehaviour, ISaveable, ISerializable 
{
    public abstract string keyToSave { get; }
    public virtual string SaveLocal()
    {
        return this.SaveLocal(keyToSave);
    }

    public virtual void LoadFromLocal()
    {
        this.LoadFromLocal(keyToSave);           
    }

    public virtual void MarkAsChanged()
    {
        DataModel.dataModelChanged = true;
        SaveLocal();
    }

    public virtual Dictionary<string, object> Save()
    {
        return this.SimpleSerialize();
    }

    public virtual void Load(Dictionary<string, object> data)
    {
        this.LoadFromDictionary(data);
    }
}
