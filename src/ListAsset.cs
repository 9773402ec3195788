/*
 * Holds a serializable ScriptableObject list of one element type behind IDataCollection.
 * Subclasses override Add, OnLoaded and Load, and Path builds the Resources location from the
 * runtime class name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListAsset<T> : ScriptableObject ,IDataCollection{
	
	public List<T> elements = new List<T>();

	public virtual void Add(object data){
		// The cast throws if data is not a T.
		elements.Add((T) data);
	}
	
	public virtual void Clear()
	{
		if(elements != null && elements.Count != 0){
			elements.Clear();
		}
	}

	public T this[int idx] {
		get{
			return elements[idx];
		}
	}
	
	public IEnumerable GetEnumerator()
	{
		return elements;
	}

	public virtual void OnLoaded (){}

	public void Load(string txt) { }

	public virtual void Load(bool isRunTime = false) { }
	public string Path{
		get{
			// An AudioTable instance gives TableAssets/AudioTable.
			return "TableAssets/"+this.GetType().Name;
		}
	}

	public void Slim(){}
}
