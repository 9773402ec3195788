/*
 * Returns a word by id from the table manager's language table.
 */
using UnityEngine;

public class LocalLanguageTool
{
    private string m_localId;
    public LocalLanguageTool()
    {
        m_localId = Application.systemLanguage.ToString();
    }
    public string Word(int _id)
    {
        return TableManager.GetInstance().languageYingyuTable.GetById(_id).language;
    }
}
