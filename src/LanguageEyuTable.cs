/*
 * Table of language strings keyed by integer id.
 */
using System;

[Serializable]
public class LanguageEyuInfo
{
	public int id;
	public string language;
}

[Serializable]
public class LanguageEyuTable : TableAsset<int, LanguageEyuInfo>
{
	
}
