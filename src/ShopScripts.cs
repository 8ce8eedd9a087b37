/*
 * Connects to the UM_InAppPurchaseManager billing client and fills the price labels once the
 * service responds. On a successful purchase it shows a gem burst, counts the purchase in
 * PlayerPrefs and notifies AdmobAdsManager. The handlers are attached in Awake so they are in
 * place before Start calls Connect. idProducts, lbCosts and lstBt are parallel arrays indexed by
 * product slot.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopScripts : MonoBehaviour
{
	#region singleton
	static ShopScripts instance = null;
	public static ShopScripts Instance {
		get {
			return instance;
		}
		set{ }
	}
	#endregion
	public GameObject[] lstBt;
	string KeyBuyNumber = "InAppPurchaseNum";
	[HideInInspector]
	public int totalBuy;
	public string[] idProducts;
	/// <summary>
	/// Gem amounts per slot; the index is the product id minus 1.
	/// </summary>
	int[] lstValue = {200, 550, 1250, 3300, 7000, 15000};
	public Text[] lbCosts;

	void Awake(){
		instance = this;
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnConnectFinished;
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
		if (PlayerPrefs.HasKey (KeyBuyNumber)) {
			totalBuy = PlayerPrefs.GetInt (KeyBuyNumber);
		} else {
			totalBuy = 0;
		}
	}
	private void SaveNumPurchase(){
		PlayerPrefs.SetInt (KeyBuyNumber, totalBuy);
	}
	// Use this for initialization
	void Start ()
	{
		
		lbCosts [0].text = string.Empty;
		UM_InAppPurchaseManager.Client.Connect();
	}

	private void OnConnectFinished(UM_BillingConnectionResult result) {
		if(result.isSuccess) {

		} else {
			
		}
	}

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		if(result.isSuccess) {
			// Product ids must parse as 1-based integers: id "3" shows 1250 gems at the position
			// of lstBt[2].
			PoolGem.Instance.Show (lstBt [int.Parse (result.product.id) - 1].transform.position, lstValue [int.Parse (result.product.id) - 1], false, 20);
			totalBuy++;
			SaveNumPurchase ();
			AdmobAdsManager.Instance.BuyShopItem ();
		} else {
			TopNotifi.Instance.ShowNotifi ("buy fail");
		}
	}


	void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		if(result.isSuccess){
			for (int i = 0; i < idProducts.Length; i++) {
				UM_InAppProduct product =  UM_InAppPurchaseManager.GetProductById(idProducts[i]);
				if(product != null) {
					lbCosts [i].text = product.AndroidTemplate.LocalizedPrice;
				}
			}

		}else {
			// Without a successful connection, labels fall back to a dollar sign plus the
			// product's ActualPrice.
			for (int i = 0; i < idProducts.Length; i++) {
				UM_InAppProduct product =  UM_InAppPurchaseManager.GetProductById(idProducts[i]);
				if(product != null) {
					lbCosts [i].text = "$" + product.ActualPrice;
				}
			}
		}

	}
	public void BuyItem(int id){
		UM_InAppPurchaseManager.Client.Purchase (idProducts [id]);
	}
}
