/*
 * Single-label form of the resource display: shows the resource with the given Id through
 * Carry.Convert, filled in Start and refreshed on each UPDATE_RESOURCE event for that Id.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemResource1 : MonoBehaviour, IListener
{
	public Text m_LbValue;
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
				string s = Carry.Convert (this.res.ValueCurrent);
				m_LbValue.text = s;
			}
			break;
		}
	}
	private void GetResourceData ()
	{
		// An Id absent from ResourceManager gives null here.
		res = ResourceManager.Instance.GetResource (Id);
		string s = Carry.Convert (res.ValueCurrent);
		m_LbValue.text = s;
	}
}
