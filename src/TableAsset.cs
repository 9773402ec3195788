/*
 * Adds a dictionary index over the list, keyed by each element's public id field, which is found
 * by reflection. Add and OnLoaded build the index, and GetById and HasKey read it. At runtime Load
 * copies elements from the Resources asset at Path, indexes them, then calls the Init hook.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

public class TableAsset<K, T> : ListAsset<T>{
	protected Dictionary<K, T> table = new Dictionary<K, T>();
	
	public override void Add(object data)
	{
		base.Add(data);
		var key_field = typeof(T).GetField("id");
		if(key_field != null){
			var key = key_field.GetValue (data);
			// The element is already in the list before this point; Dictionary.Add throws if its
			// id is already a key.
			table.Add((K)key, (T)data);
		}
		
	}
	
	public override void OnLoaded ()
	{
		// A non-empty index counts as already built, so repeat calls do nothing.
		if(table.Count > 0) return;
		
		var key_field = typeof(T).GetField("id");
		if(key_field != null){
			foreach( T element in elements){
				var key = key_field.GetValue(element);
				// Duplicate ids are logged, and the earlier element keeps the key.
				if(table.ContainsKey ((K)key)){
					Debug.LogError("table.ContainsKey: "+key);
				} else {
					table.Add((K)key, element);
				}
			}
		}
	}
	
	public bool HasKey(K id)
	{
		return table.ContainsKey(id);
	}
	
	public T GetById(K id)
	{
		T element;
		if(table.TryGetValue(id, out element)) return element;
		// An unknown id yields default(T), which is null for class rows such as AudioInfo.
		return default(T);
	}

	public override void Load(bool isRunTime = false){
		if(isRunTime){
			var res = Resources.Load<TableAsset<K,T>>(Path);
			this.elements = res.elements;
			OnLoaded();
			Init();
		}else{
		}
	}
	
	public virtual void Init() {}
}
