/*
 * Defines the audio table's rows. Each row's sound category is stored as text and parsed into the
 * enum on every read, and Material rows keep integer sound ids in their clip list.
 */
using System;
using System.Collections.Generic;

public enum SoundType
{
    BGM,
    SE,
    Actor,
    Material
};
[Serializable]
public class AudioInfo {
    public int id;
    public string type = SoundType.SE.ToString();
    public float playProb;
    public float minVolumeScale;
    public float maxVolumeScale;
    public List<string> clipPath;
    public string description;
    /// <summary>
    /// Trims the text and ignores case, so " se " maps to SE; a name outside the enum makes
    /// Enum.Parse throw.
    /// </summary>
    public SoundType soundType { get { return (SoundType) Enum.Parse(typeof (SoundType), type.Trim(), true); } }

    public int GetMaterialSound(int idx)
    {
        if (soundType != SoundType.Material)
        {
            return 0;
        }
        // Returns 0 for non-Material rows or an index past the list.
        return idx < clipPath.Count ? int.Parse(clipPath[idx]) : 0;
    }
}

public partial class AudioTable : TableAsset<int, AudioInfo> {
}
