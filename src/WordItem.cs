/*
 * Shows one localized word in a Text, looked up once by m_Id in Awake and redrawn in the current
 * language on every UPDATE_WORD event.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordItem : MonoBehaviour, IListener
{
	#region ui
	[SerializeField]
	Text LbContent;
	#endregion
	[SerializeField]
	int m_Id;
	[SerializeField]
	int m_Class;
	[SerializeField]
	int m_IdClass;
	void Awake()
	{
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
		GetWord();
		LbContent.text = WordManager.GetText(m_Word);
	}
	
	private Word m_Word;
	
	void GetWord()
	{
		// An m_Id of 0 skips the lookup and leaves m_Word at its default.
		if(m_Id != 0) {
			m_Word = WordManager.GetWordById(m_Id);
		}
	}
	
	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch(Event_Type) {
			case EVENT_TYPE.UPDATE_WORD:
				LbContent.text = WordManager.GetText(m_Word);
				break;
		}
	}
	
	
	
}
