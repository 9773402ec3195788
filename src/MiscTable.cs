/*
 * Table keyed by string id, each row holding two integer parameters.
 */
using System;

[Serializable]
public class MiscInfo
{
	public string id;
	public int parameterA;
	public int parameterB;
}

[Serializable]
public class MiscTable : TableAsset<string, MiscInfo>
{
	
}
