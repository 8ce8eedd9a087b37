/*
 * Shows a localized template whose [Num] token is replaced by a value. It keeps the last formatted
 * value, so a language change redraws the new template with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordItemValue : MonoBehaviour, IListener
{

	string valueText = string.Empty;
	string type1 = "[Num]";
	string type2 = "[Num]%";
	Text LbContent;
	[SerializeField]
	int m_Id;
	[SerializeField]
	int m_Class;
	[SerializeField]
	int m_IdClass;
	string valueNum ;
	void Awake()
	{
		LbContent = GetComponent<Text>();
		GetWord();
		valueText = WordManager.GetText(m_Word);
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
	}

	private Word m_Word;
	
	void GetWord()
	{
		if(m_Id != 0) {
			m_Word = WordManager.GetWordById(m_Id);
		}
	}
	
	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch(Event_Type) {
			case EVENT_TYPE.UPDATE_WORD:
				valueText = WordManager.GetText(m_Word);
				LbContent.text = valueText.Replace(type1, valueNum);
				break;
		}
	}

	public void SetText(double value)
	{
		// A template containing [Num]% gets percent formatting. Only [Num] is replaced, so the
		// percent sign comes from the template.
		if(valueText.Contains(type2)) {
			valueNum = Carry.ConvertToPercent(value);
		} else {
			valueNum = Carry.Convert(value);
		}
		if(LbContent != null)
			LbContent.text = valueText.Replace(type1, valueNum);
	}
	public void SetText(string value)
	{
		valueNum = value;
		LbContent.text = valueText.Replace(type1, valueNum);
	}
	/// <summary>
	/// Sets raw text without the template; the next UPDATE_WORD event overwrites it with the
	/// template and the last stored value.
	/// </summary>
	public void SetText(string value, bool isOnly)
	{
		LbContent.text = value;
	}
	public void SetEmpty()
	{
		LbContent.text = string.Empty;
	}
	
}
