/*
 * Shows an integer's digits as sprites on child images and can play a scale tween. Init collects
 * the children named Number0, Number1 and so on, and loads the digit sprites 0 to 9 from
 * Resources. StartNumber hides every image, shows one image per digit, and sets m_isInAni while
 * the tween runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NumberObjectScript : MonoBehaviour {

	private List<Image> m_numberImageList;
	private List<Sprite> m_numberSpriteList;
	private bool m_isInited;
	private TweenScale m_tweenScale;
	public bool m_isInAni;
	
	void Start () {
		m_tweenScale = GetComponent<TweenScale>();
		m_isInited = false;
		m_isInAni = false;
		Init();
	}
	public void Init () {
		m_numberSpriteList = new List<Sprite>();
		m_numberImageList = new List<Image>();
		for(int i=0;i<transform.childCount;i++){
			// Expects each child to be named Number plus its index, counting up to childCount.
			m_numberImageList.Add(transform.FindChild("Number"+i).GetComponent<Image>());
		}
		for(int i=0;i<=9;i++){
			Sprite _sprite = Resources.Load ("Image/Number1/"+i,typeof(Sprite)) as Sprite;
			m_numberSpriteList.Add(_sprite);
		}
		CloseAllNumber();
		m_isInited = true;
	}
	void Update () {
	
	}
	public void StartNumber(int _value){
		// 还没初始化,返回
		if(!m_isInited){
			return;
		}
		CloseAllNumber();
		// For 507 the characters are '5','0','7'; image 0 gets 7, image 1 gets 0 and image 2 gets
		// 5, so Number0 always shows the units digit.
		char[] _charArray = _value.ToString().ToCharArray();
		for(int i=0;i<_charArray.Length;i++){
			m_numberImageList[i].gameObject.SetActive(true);
			char _char = _charArray[_charArray.Length-1-i];
			m_numberImageList[i].overrideSprite = GetSprite(int.Parse(_char.ToString()));
		}
		if(m_tweenScale!=null){
			// m_isInAni goes back to false only when the tween reports it has finished.
			m_tweenScale.AddOnFinished(delegate() {
				m_isInAni = false;
			});
			m_tweenScale.ResetToBeginning();
			m_tweenScale.Play();
			m_isInAni = true;
		}
	}
	private Sprite GetSprite(int _value){
		for(int i=0;i<m_numberSpriteList.Count;i++){
			// Matches by sprite asset name, which Init loaded from files named 0 to 9; returns
			// null if no name matches.
			int _spriteValue = int.Parse(m_numberSpriteList[i].name);
			if(_value == _spriteValue){
				return m_numberSpriteList[i];
			}
		}
		return null;
	}
	public void CloseAllNumber(){
		for(int i=0;i<m_numberImageList.Count;i++){
			m_numberImageList[i].gameObject.SetActive(false);
		}
	}
}
