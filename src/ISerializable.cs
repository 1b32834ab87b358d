/*
 * Turns a data part into the dictionary form JSON payloads use, and back.
 */
using System.Collections.Generic;

public interface ISerializable
{
    Dictionary<string, object> Save();
    void Load(Dictionary<string, object> data);
}
