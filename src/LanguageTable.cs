/*
 * Table of language strings keyed by integer id.
 */
using System;

[Serializable]
public class LanguageInfo
{
	public int id;
	public string language;
}

[Serializable]
public class LanguageTable : TableAsset<int, LanguageInfo>
{
	
}
