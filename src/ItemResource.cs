/*
 * Shows the resource chosen by Id as text split across two labels through Carry.ConvertSplit, and
 * refreshes it when an UPDATE_RESOURCE event for that Id arrives.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemResource : MonoBehaviour, IListener
{
	public Text m_LbValue;
	public Text m_LbValue1;
	private ResourceData res;
	public int Id;
	private void Start ()
	{
		GetResourceData ();
		EventManager.Instance.AddListener (EVENT_TYPE.UPDATE_RESOURCE, this);
	}
	public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch (Event_Type) {
		case EVENT_TYPE.UPDATE_RESOURCE:
			ResourceData res = Pram as ResourceData;
			if (res.Id == Id) {
				// The event payload only picks the id; the text is read from the reference cached
				// in Start.
				MyString v = Carry.ConvertSplit (this.res.ValueCurrent);
				m_LbValue.text = v.s1;
				m_LbValue1.text = v.s2;
			}
			break;
		}
	}
	private void GetResourceData ()
	{
		res = ResourceManager.Instance.GetResource (Id);
		MyString v = Carry.ConvertSplit (res.ValueCurrent);
		m_LbValue.text = v.s1;
		m_LbValue1.text = v.s2;
	}
}
