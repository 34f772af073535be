// Stand-in for Stan's Assets Google Play billing (AndroidInAppPurchaseManager, AndroidInventory, GoogleProductTemplate, GooglePurchaseTemplate, BillingResult): connects, lists the added products, and answers every purchase as a payment the user cancelled (the purchase screen pausing and resuming the game); only test code may set PurchaseAnswer to answer paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string Title = "New Product";
	public string LocalizedPrice = "";
	public float Price;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string PackageName;
	public string Token;
	public string Signature;
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
	public const int RESULT_OK = 0;
	public const int RESULT_USER_CANCELED = 1;
	public const int RESULT_ITEM_NOT_OWNED = 8;

	public int Response;
	public string Message;
	public GooglePurchaseTemplate Purchase;

	public BillingResult(int code, string message, GooglePurchaseTemplate purchase = null)
	{
		Response = code;
		Message = message;
		Purchase = purchase;
	}

	public bool IsSuccess { get { return Response == RESULT_OK; } }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	// 테스트 코드만 설정한다: 상품 ID 에 대한 결제 결과. 없으면 모든 결제는 사용자가 취소한 것으로 끝난다.
	public static Func<string, BillingResult> PurchaseAnswer;

	AndroidInventory mInventory;
	List<string> mProducts = new List<string>();

	public static AndroidInAppPurchaseManager Client { get { return Instance; } }

	public AndroidInventory Inventory { get { return mInventory; } }

	public void AddProduct(string sku)
	{
		if (!mProducts.Contains(sku)) mProducts.Add(sku);
	}

	// 결과는 플러그인이 그렇듯 다음 프레임에 온다.
	public void Connect()
	{
		Later(() => { if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(BillingResult.RESULT_OK, "Setup successful.")); });
	}

	// 스토어에 등록된 설명이 없으므로 상품은 추가된 ID 만 가진 채 목록에 오른다 (제목 "New Product", 가격 없음).
	public void RetrieveProducDetails()
	{
		if (mInventory == null) mInventory = new AndroidInventory();
		foreach (string sku in mProducts)
			if (mInventory.Products.Find(p => p.SKU == sku) == null) mInventory.Products.Add(new GoogleProductTemplate { SKU = sku });
		Later(() => { if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(BillingResult.RESULT_OK, "Inventory refresh done.")); });
	}

	public void Purchase(string sku)
	{
		BillingResult result = PurchaseAnswer != null ? PurchaseAnswer(sku) : null;
		if (result == null) result = new BillingResult(BillingResult.RESULT_USER_CANCELED, "User canceled.", new GooglePurchaseTemplate { SKU = sku });
		if (result.IsSuccess && result.Purchase != null && mInventory != null) mInventory.Purchases.Add(result.Purchase);
		// 결제 화면은 다른 액티비티라 게임은 그동안 멈췄다가 돌아온다.
		Later(() => { Engine.Pause(true); Engine.Pause(false); if (ActionProductPurchased != null) ActionProductPurchased(result); });
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate owned = mInventory == null ? null : mInventory.Purchases.Find(p => p.SKU == sku);
		if (owned != null) mInventory.Purchases.Remove(owned);
		BillingResult result = owned != null ? new BillingResult(BillingResult.RESULT_OK, "Consumed.", owned) : new BillingResult(BillingResult.RESULT_ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate { SKU = sku });
		Later(() => { if (ActionProductConsumed != null) ActionProductConsumed(result); });
	}

	void Later(Action action)
	{
		StartCoroutine(NextFrame(action));
	}

	IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
