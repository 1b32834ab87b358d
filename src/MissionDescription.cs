/*
 * Serializable entry that maps a mission type and cops flag to display data.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionDescription
{
    public string TitleKey;
    public Constants.MissionType type;
    public string DescriptionKey;
    public Texture IconTexture;
    public bool copsEnabled;
}
