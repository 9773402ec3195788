/*
 * Table of language strings keyed by integer id.
 */
using System;

[Serializable]
public class LanguagePutaoyayuInfo
{
	public int id;
	public string language;
}

[Serializable]
public class LanguagePutaoyayuTable : TableAsset<int, LanguagePutaoyayuInfo>
{
	
}
