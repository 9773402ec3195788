/// <summary>
/// A table that TableManager creates and loads: its Resources path, and Load(true) reads it at run
/// time. ListAsset implements it.
/// </summary>
public interface IDataCollection
{
	string Path { get; }

	void Load(bool isRunTime = false);
}
