/*
 * Holds one lazily created manager that builds game tables by reflection. Init(index) scans the
 * public properties whose type implements IDataCollection and keeps those whose Category matches
 * the index, treating untagged ones as category 2. It creates and assigns an instance of each kept
 * property and returns their Resources paths. DownloadTables loads each table created by the most
 * recent Init at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.ComponentModel;
using System.IO;

public class TableManager {
	private static TableManager m_instance;
	
	public TableManager(){
		
	}
	public static TableManager GetInstance(){
		if(m_instance==null){
			m_instance = new TableManager();
		}
		return m_instance;
	}

   /// <summary>
   /// Only audioTable is tagged with category 0; the properties below carry no tag.
   /// </summary>
   [Category("0")]
	public AudioTable audioTable {get; private set;}
	public ItemTable itemTable {get; private set;}
	public LanguageTable languageTable {get; private set;}
	public LanguageEyuTable languageEyuTable {get; private set;}
	public LanguageFayuTable languageFayuTable {get; private set;}
	public LanguagePutaoyayuTable languagePutaoyayuTable {get; private set;}
	public LanguageXibanyayuTable languageXibanyayuTable {get; private set;}
	public LanguageYingyuTable languageYingyuTable {get; private set;}
	public MiscTable miscTable {get; private set;}
	public List<IDataCollection> TableList {get;set;}

    private List<string> Init(int index)
	{
        var properties = this.GetType().GetProperties().Where(p => p.PropertyType.GetInterfaces().Contains(typeof(IDataCollection)));
        var list = new List<IDataCollection>();
        foreach (PropertyInfo propertyInfo in properties)
        {
            var attrs =
                (CategoryAttribute[])
                    propertyInfo.GetCustomAttributes(typeof(CategoryAttribute), true);
            // Untagged properties count as category 2, so Init(2) selects the untagged properties
            // and Init(0) selects audioTable.
            var attr = attrs.Length == 0 ? new CategoryAttribute("2") : attrs[0];
            if (index.ToString() != attr.Category)
            {
                continue;
            }
            var instance =
                (IDataCollection)
                    (propertyInfo.PropertyType.IsSubclassOf(typeof(ScriptableObject))
                        ? ScriptableObject.CreateInstance(propertyInfo.PropertyType)
                        : Activator.CreateInstance(propertyInfo.PropertyType));
            propertyInfo.SetValue(this, instance, null);
            list.Add(instance);
        }
        // TableList is replaced rather than extended, so DownloadTables loads only the latest
        // index's tables.
        TableList = list;
        return TableList.Select(p => p.Path).ToList();
    }
	
	internal void Init(List<string> pathList,int index)
	{
        // Adds this category's paths to the caller's list.
        pathList.AddRange(Init(index));
	}
	
	internal IEnumerator DownloadTables(bool isIEnumerator = false)
	{
		foreach(IDataCollection table in this.TableList)
		{
            // With true the coroutine yields a frame before each table, spreading the loads across
            // frames; with false every table loads on the first MoveNext.
            if (isIEnumerator)
            {
                yield return null;
            }
			table.Load(true);
		}
		
	}
}
