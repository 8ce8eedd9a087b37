/*
 * Keeps the chosen bulk-buy multiplier (x1, x10, x100 or Max) in the public static m_Buy. It loads
 * the multiplier from PlayerPrefs in Awake and labels the button in Start. OnChangeTypeBuy updates
 * the label, closes the picker animation, posts UPDATE_TYPEBUY with the new value and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
public class TypeBuyScripts : MonoBehaviour
{
	[SerializeField]private WordItemValue m_LbTypeBuy;
	[SerializeField]private Animator aniBtBuy;
	public static TYPE_BUY m_Buy;
	private string KeySaveBuy = "BuyType";
	private bool isCloseBtBuy = true;

	private void Awake ()
	{
		LoadTypeBuy ();
	}
	private void SaveTypeBuy ()
	{
		PlayerPrefs.SetInt (KeySaveBuy, (int)m_Buy);
	}
	// Use this for initialization
	private void Start ()
	{
		ChangeTypeBuy (m_Buy);
	}
	private void LoadTypeBuy ()
	{
		if (PlayerPrefs.HasKey (KeySaveBuy)) {
			m_Buy = (TYPE_BUY)PlayerPrefs.GetInt (KeySaveBuy);
		} else {
			m_Buy = TYPE_BUY.Buy1;
		}
	}
	private void ChangeTypeBuy (TYPE_BUY type)
	{
		m_Buy = type;
		switch (m_Buy) {
		case TYPE_BUY.Buy1:
			m_LbTypeBuy.SetText ("x1");
			break;
		case TYPE_BUY.Buy10:
			m_LbTypeBuy.SetText ("x10");
			break;
		case TYPE_BUY.Buy100:
			m_LbTypeBuy.SetText ("x100");
			break;
		case TYPE_BUY.BuyMax:
			m_LbTypeBuy.SetText ("Max");
			break;
		}
	}
	public void OnChangeTypeBuy (int x)
	{
		// The int from the UI is cast straight to TYPE_BUY, so callers pass the enum's numeric
		// value.
		TYPE_BUY type = (TYPE_BUY)x;
		ChangeTypeBuy (type);
		aniBtBuy.Play ("aniBtBuyClose", -1, 0);
		isCloseBtBuy = true;
		EventManager.Instance.PostNotification (EVENT_TYPE.UPDATE_TYPEBUY, this, m_Buy);
		SaveTypeBuy ();
		SoundScripts.Instance.PlayOpen ();
	}

	public void OpenBtBuy ()
	{
		// Toggles the picker between open and closed; OnEnable resets the flag so the first press
		// after re-enabling opens it.
		isCloseBtBuy = !isCloseBtBuy;
		if (isCloseBtBuy == false) {
			aniBtBuy.Play ("aniBtBuy", -1, 0);
		} else {
			aniBtBuy.Play ("aniBtBuyClose", -1, 0);
		}
		SoundScripts.Instance.PlayOpen ();
	}

	private void OnEnable ()
	{
		isCloseBtBuy = true;
	}

}
