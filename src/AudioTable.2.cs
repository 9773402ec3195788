using System;

/// <summary>
/// Row type AudioInfo, keyed by an int id; adds nothing beyond TableAsset.
/// </summary>
[Serializable]
public class AudioTable : TableAsset<int, AudioInfo>
{
    
}
