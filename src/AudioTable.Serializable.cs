using System;

/// <summary>
/// Row type AudioInfo, keyed by an int id; adds nothing beyond TableAsset.
/// </summary>
[Serializable]
public partial class AudioTable : TableAsset<int, AudioInfo>
{
    
}
