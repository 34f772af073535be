/*
 * Drives Android in-app purchases from product registration through to crediting. Awake registers
 * every product and connects billing. Once connected, product details are fetched and purchases
 * still held in the inventory are queued. Successful purchases from the billing callbacks go into
 * m_pendingTransaction. Each frame, LateUpdate drains that queue: it gives each purchase a random
 * challenge, stores it in m_InProgressProducts under its purchase token, and sends a validation
 * request. The response coroutine matches the token, checks the status and the challenge, invokes
 * PurchaseResult, then consumes the purchase on the device and on the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using DefineStruct;
using LitJson;
using Model.IAP;


public class Purchaser: MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance; it is null until a Purchaser has woken.
    /// </summary>
    public static Purchaser s_instance;
    public static Purchaser Instance
    {
        get
        {
            return s_instance;
        }
    }

	/// <summary>
	/// Encodes to UTF-8 and decodes those bytes as ASCII, so only ASCII characters come through
	/// unchanged; each byte of a multi-byte character becomes a replacement character.
	/// </summary>
	public string Convert(string str)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(str);
		str = Encoding.ASCII.GetString(bytes);
		
		return str;
	}
	
	/// <summary>
	/// Decodes the Base64 text to bytes, then to a string in the given encoding, or UTF-8 when none
	/// is passed. The full name System.Convert is needed because this class declares its own
	/// Convert method, and malformed Base64 makes it throw FormatException.
	/// </summary>
	public static string Base64Decoding(string DecodingText, Encoding oEncoding = null)
	{
		if(oEncoding == null)
		{
			oEncoding = System.Text.Encoding.UTF8;
		}
		
		byte[] DecodingBytes = System.Convert.FromBase64String(DecodingText);
		
		return oEncoding.GetString(DecodingBytes);
	}
    
    /// <summary>
    /// The collections must exist before InitializePurchasing subscribes the billing callbacks,
    /// because those callbacks append to m_pendingTransaction.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        initStuffs();
    }
	
	void Start()
	{
        // The null check keeps the store handler from being attached twice; until it is attached,
        // ProcessTransaction leaves queued purchases untouched.
        if(PurchaseResult == null)
        {
            PurchaseResult += new PurchaseResultDelegator(HDStore.StoreManager.instance.PurchaseDelegator);
        }
        PriceList = new BetterList<string>();
	}

    /// <summary>
    /// Finds the inventory product whose SKU equals the item's purchase ID and returns its
    /// localized price text, skipping entries with an empty SKU or the title "New Product". Returns
    /// an empty string when the inventory is null or nothing matches; GetPurchaseID throws
    /// ArgumentException for an item with no pair.
    /// </summary>
    public string GetLocalizePrice(IAPProduct item)
    {
        if (AndroidInAppPurchaseManager.Client.Inventory != null)
        {
            for (int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Products.Count; i++)
            {
                if (string.IsNullOrEmpty(AndroidInAppPurchaseManager.Client.Inventory.Products[i].SKU) == false &&
                    AndroidInAppPurchaseManager.Client.Inventory.Products[i].Title.Equals("New Product") == false &&
                    AndroidInAppPurchaseManager.Client.Inventory.Products[i].SKU.Equals(IAPProductDesc.GetPurchaseID(item)) == true)
                {
                    return AndroidInAppPurchaseManager.Client.Inventory.Products[i].LocalizedPrice;                    
                }
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Same lookup as GetLocalizePrice, but it returns the numeric Price and does not skip the "New
    /// Product" title; 0 means no inventory or no match.
    /// </summary>
    public float GetLocalizePriceFloat(IAPProduct item)
    {
        if (AndroidInAppPurchaseManager.Client.Inventory != null)
        {
            for (int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Products.Count; i++)
            {
                if (string.IsNullOrEmpty(AndroidInAppPurchaseManager.Client.Inventory.Products[i].SKU) == false &&
                    AndroidInAppPurchaseManager.Client.Inventory.Products[i].SKU.Equals(IAPProductDesc.GetPurchaseID(item)) == true)
                {
                    return AndroidInAppPurchaseManager.Client.Inventory.Products[i].Price;
                }
            }
        }
        return 0;
    }

    #region Public Variables
    #endregion

    #region Public Methods
    /// <summary>
    /// Called only from Awake; creates the in-progress and pending collections before connecting.
    /// </summary>
    private void initStuffs()
    {
        m_InProgressProducts = new Dictionary<string, Transaction>();
        m_pendingTransaction = new List<BillingResult>();
        InitializePurchasing();
    }

    /// <summary>
    /// Registers one product with the billing client under the ID that IAPAndroidDesc.GetMarketID
    /// returns for it.
    /// </summary>
    void addProduct(IAPProduct product)
    {
        IAPAndroidDesc desc = new IAPAndroidDesc();
        string name = desc.GetMarketID(product);
        AndroidInAppPurchaseManager.Client.AddProduct(name);
    }

    public void InitializePurchasing()
	{
		// m_bIsInitialized becomes true only in OnBillingConnected, so this guard returns early
		// only after a successful connection.
		if (IsInitialized())
		{
			// ... we are already initialized.
			return;
		}

        Debug.Log("Purchaser : InitializePurchasing");
        // Registers every enum value from GEM_01 up to but not including NUMBER_OF_PRODUCTS, so
        // the enum order decides what is registered.
        for (int i = (int)IAPProduct.GEM_01; i < (int)IAPProduct.NUMBER_OF_PRODUCTS; ++i)
        {
            addProduct((IAPProduct)i);
        }

        // Handlers are attached before Connect so the setup-finished event raised by the
        // connection is caught.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        AndroidInAppPurchaseManager.Client.Connect ();        
	}

	public bool IsInitialized()
    {
        return m_bIsInitialized;
	}

    /// <summary>
    /// Maps the enum to its store SKU and starts a purchase; the outcome arrives later through
    /// OnProductPurchased, not as a return value.
    /// </summary>
    public void BuyProduct(IAPProduct product)
    {
        BuyProductID(IAPProductDesc.GetPurchaseID(product));
    }
    #endregion
    
    #region MonoBehaviour Methods
    #endregion

    #region Private Methods    
    /// <summary>
    /// Base address for the validation and consume endpoints; both request URLs are built by
    /// appending a path to it.
    /// </summary>
    private static string ValidationServer = "https://iap-validation.example";
    #region IAPManager Methods
    /// <summary>
    /// Pairs a billing result with the random challenge code sent in its validation request.
    /// </summary>
    class Transaction
    {
        public BillingResult product;
        public int validationCode;
        public Transaction(BillingResult p, int v)
        {
            product = p;
            validationCode = v;
        }

        /// <summary>
        /// Accepts a server code only when XORing it with the constant gives the stored challenge.
        /// Because XOR is its own inverse, the server must return the challenge XORed with that
        /// same constant.
        /// </summary>
        public bool isValidCode(int code)
        {
            return (code ^ 2015112803) == validationCode;
        }
    }

    /// <summary>
    /// Purchases only when billing is connected; otherwise, and on any exception, it only logs, so
    /// the caller gets no failure signal.
    /// </summary>
    private void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized ())
            {
                AndroidInAppPurchaseManager.Client.Purchase(productId);
            }
            else
            {
                Debug.Log (String.Format("Purchaser : Could not purchase Item because IAP is not initialized"));
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
    }

    IEnumerator WaitForValidationRequest(WWW www)
    {
        while (!www.isDone)
        {
            yield return www;
        }

        if (www.error == null)
        {
            // The response must carry validationCode, purchaseToken, status and consumption;
            // int.Parse throws if validationCode is not an integer, which ends this coroutine.
            JsonData result = JsonMapper.ToObject(www.text);
            int code = int.Parse (result ["validationCode"].ToString ());
            string token = result["purchaseToken"].ToString();
            // Only tokens that purchaseTransaction registered are handled; anything else is logged
            // as unknown.
            if (m_InProgressProducts.ContainsKey(token))
            {
                Transaction trans = m_InProgressProducts[token];
                
                Debug.Log (String.Format("Purchaser : Validation Response {0}", trans.product.ToString()));
                string productId = trans.product.Purchase.SKU;
                // Throws ArgumentException if the SKU has no entry in the product table.
                IAPProduct productItem = IAPProductDesc.GetProductByPurchaseID(productId);

                // Crediting requires status "1" and consumption "0"; on any other combination the
                // transaction stays in m_InProgressProducts.
                if (result["status"].ToString() == "1" && result["consumption"].ToString() == "0")
                {
                    if (trans.isValidCode (code))
                    {
                        Debug.Log (String.Format("Purchaser : Validation succeed"));
                        // The entry is removed before crediting, so a repeated response for the
                        // same token is treated as unknown and cannot credit twice.
                        m_InProgressProducts.Remove(token);
                        //STORE
                        if (PurchaseResult != null)
                        {
                            Debug.Log (String.Format("Purchaser : Calling Callback"));
                            PurchaseResult(productItem, true);
                        }
                            
                        Debug.Log (String.Format("Purchaser : Try Consume {0}",productId));
                        // The purchase is consumed on the device after crediting; the server is
                        // then notified through the consume endpoint with the same token and
                        // device ID.
                        AndroidInAppPurchaseManager.Client.Consume (productId);

                        var req = String.Format("{2}/iap/android/consume/?purchaseToken={0}&deviceId={1}", WWW.EscapeURL(token), WWW.EscapeURL(getUUID ()), ValidationServer);
                        this.Consume(req);   
                        
                    }
                    else
                    {
                        Debug.Log (String.Format("Purchaser : Incorrect validation code"));
                    }
                }
                else
                {
                    Debug.Log (String.Format("Purchaser : Validation failed. status={0}, consumption={1}",result["status"].ToString(), result["consumption"].ToString()));
                }
            }
            else
            {
                Debug.Log (String.Format("Purchaser : Unknown validation request"));
            }
        }
        else
        {
            Debug.Log("Purchaser : Validation request returns error\n\t" + www.error);
        }
    }

    /// <summary>
    /// Only waits for completion; the consume response is never read.
    /// </summary>
    IEnumerator WaitForConsumeRequest(WWW www)
    {
        while (!www.isDone)
        {
            yield return www;
        }
    }

    /// <summary>
    /// Sends a POST with the JSON body and explicit headers when data is given, otherwise a GET.
    /// Either way, WaitForValidationRequest handles the response, and the request object is also
    /// returned to the caller.
    /// </summary>
    public WWW Validation(string url, JsonData data = null)
    {
        WWW www;
        if (data != null)
        {
            Debug.Log (String.Format("Purchaser : Request Validation URL = {0}\n\tData = {1}", url, data.ToJson()));
            string json = data.ToJson();
            var encoding = new System.Text.UTF8Encoding();
            byte[] postBytes = encoding.GetBytes(json);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "text/json");
            headers.Add("Content-Length", postBytes.Length.ToString());
            
            www = new WWW(url, postBytes, headers);
        }
        else
        {
            Debug.Log (String.Format("Purchaser : Request Validation URL = {0}", url));
            www = new WWW(url);
        }
        StartCoroutine(WaitForValidationRequest(www));
        return www;
    }

    /// <summary>
    /// Issues a GET to the given URL and waits for it in a coroutine without reading the result.
    /// </summary>
    public WWW Consume(string url)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForConsumeRequest(www));
        return www;
    }

    /// <summary>
    /// Supplies the deviceId query value for both validation and consume requests.
    /// </summary>
    string getUUID()
    {
		return DataManager.instance.UniqueID;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, so a 16-byte MD5
    /// digest becomes a 32-character string.
    /// </summary>
    static string GetMd5Hash(MD5 md5Hash, String input)
    {
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sBuilder = new StringBuilder();

        for(int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }
    #endregion
    /// <summary>
    /// Runs once per frame on the main thread, so purchases queued by billing callbacks or by
    /// ApplyPendingPurchase are sent for validation at the next LateUpdate.
    /// </summary>
    public void LateUpdate()
    {
        ProcessTransaction();
    }

    void ProcessTransaction()
    {
        // Purchases wait in the queue until Start attaches the store handler.
        if(PurchaseResult == null)
        {
            return;
        }
        if(m_pendingTransaction == null || m_pendingTransaction.Count == 0)
        {
            return;
        }

        foreach(BillingResult item in m_pendingTransaction)
        {
            byte[] randomBytes = new byte[4];
            s_validationRng.GetBytes(randomBytes);
            // Masking the sign bit keeps the challenge non-negative; random bytes that read as -5
            // (0xFFFFFFFB) become 2147483643.
            int v = BitConverter.ToInt32(randomBytes, 0) & Int32.MaxValue;
            purchaseTransaction(item, v);
        }

        // The list is cleared after the loop rather than inside it, because changing a list while
        // foreach enumerates it throws.
        m_pendingTransaction.Clear();
    }

    void purchaseTransaction(BillingResult item, int v)
    {
        String token = item.Purchase.Token;
        String packageName = item.Purchase.PackageName;
        // Indexer assignment replaces any entry with the same token, so if a purchase is queued
        // twice only the newest challenge code is accepted.
        lock ( m_InProgressProducts )
        {
            m_InProgressProducts[token] = new Transaction(item, v);
        }

        string productId = item.Purchase.SKU;

        // Format slots 0 to 6 hold the package name, SKU, token, device ID, challenge, server base
        // and play time. Text values are URL-escaped; the challenge and the play time, truncated
        // to an int, are written as plain integers.
        var req = String.Format(
            "{5}/iap/android/validation/?packageName={0}&productId={1}&purchaseToken={2}&deviceId={3}&validationCode={4}&playtime={6}",
            WWW.EscapeURL(packageName),
            WWW.EscapeURL(productId),
            WWW.EscapeURL(token),
            WWW.EscapeURL(getUUID ()),
            v,
            ValidationServer,
            (int) DataManager.instance.TotalPlayTime
            );

        // Sent as a GET because no JSON data is passed.
        Validation(req);
    }
    #endregion
        
    private void OnProductPurchased(BillingResult result)
    {
        // Only successful purchases are queued; failures are logged and no other code is notified.
        if(result.IsSuccess)
        {
            Debug.Log (String.Format("Purchaser Sucees {0}, Token={1}, Signature={2}",result.Purchase.SKU,result.Purchase.Token,result.Purchase.Signature));
            m_pendingTransaction.Add(result);
        }
        else
        {
            Debug.Log (String.Format("Purchaser : Failed Purchase {0}", result.Message));
        }
    }

    private void OnProductConsumed(BillingResult obj)
    {
        Debug.Log("Purchaser Consumed " + obj.Purchase.SKU);
    }

    private void OnBillingConnected(BillingResult result)
    {
        // Unsubscribing first makes this handler run once per subscription, so a later setup event
        // does not fetch products again.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        
        if (result.IsSuccess)
        {
            // Purchases become possible from here, before product details arrive, so price lookups
            // can return empty or 0 until then.
            m_bIsInitialized = true;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        }
        else
        {
            Debug.Log ("Purchaser Connection failed");
        }
    }

    private void OnRetrieveProductsFinised(BillingResult result)
    {
        // Removed so that a later product refresh does not queue the inventory purchases a second
        // time.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        //When this event is raised, the product have beed udpated.
        StartCoroutine(ApplyPendingPurchase());
    }

    /// <summary>
    /// After a one-second delay, wraps every purchase still held in the inventory in a
    /// BillingResult with code 0 and an empty message, then queues it. Unconsumed purchases
    /// therefore go through the same validation and crediting path as new ones.
    /// </summary>
    IEnumerator ApplyPendingPurchase()
    {
        yield return new WaitForSeconds(1.0f);
        
        if (AndroidInAppPurchaseManager.Client.Inventory != null)
        {
            foreach(GooglePurchaseTemplate tpl in AndroidInAppPurchaseManager.Client.Inventory.Purchases)
            {
                Debug.Log(String.Format("Purchaser : Try Applying Pending Purchase {0}, token = {1}", tpl.SKU,tpl.Token));
                BillingResult br = new BillingResult(0, string.Empty, tpl);
                m_pendingTransaction.Add(br);
            }
        }
    }

    BetterList<string> PriceList;
    /// <summary>
    /// Receives each credited product with true; ProcessTransaction does nothing while this is
    /// null.
    /// </summary>
    public PurchaseResultDelegator PurchaseResult;
    public PurchaseFailedDelegator PurchaseFailedResult;
    private bool m_bIsInitialized = false;
    /// <summary>
    /// Keyed by purchase token; entries are added in purchaseTransaction and removed only after a
    /// successful validation.
    /// </summary>
    private Dictionary<string, Transaction> m_InProgressProducts;
    /// <summary>
    /// Purchases awaiting a challenge and a validation request; filled by OnProductPurchased and
    /// ApplyPendingPurchase, emptied by ProcessTransaction.
    /// </summary>
    private List<BillingResult> m_pendingTransaction;
    /// <summary>
    /// Cryptographic generator shared by all instances for challenge codes.
    /// </summary>
    private static readonly RandomNumberGenerator s_validationRng = RandomNumberGenerator.Create();

    #region Type
    public delegate void PurchaseResultDelegator(IAPProduct product, bool succeed);
    public delegate void PurchaseFailedDelegator(IAPProduct product, PurchaseFailureReason failureReason);
    
    /// <summary>
    /// Order matters: InitializePurchasing registers the values from GEM_01 up to
    /// NUMBER_OF_PRODUCTS. A new product must therefore go before NUMBER_OF_PRODUCTS and also needs
    /// a pair in IAPProductDesc.
    /// </summary>
    public enum IAPProduct
	{
        GEM_01,
        GEM_02,
        GEM_03,
        GEM_04,
        GEM_05,
        GEM_06,
        
        PACKAGE_ATT01,
        PACKAGE_ATT02,
        PACKAGE_ATT03,
        
        PACKAGE_DEF01,
        PACKAGE_DEF02,
        PACKAGE_DEF03,
        
        PACKAGE_GROW01,
        PACKAGE_GROW02,
        PACKAGE_GROW03,
        
        PACKAGE_DRONE01,
        PACKAGE_DRONE02,
        
        PACKAGE_BUFF01,
        PACKAGE_BUFF02,
        
        PACKAGE_GOLD,
        NUMBER_OF_PRODUCTS,
    }

    public abstract class IAPProductDesc
    {
        public abstract string GetMarketID(IAPProduct product);
        // Tuple here is DefineStruct.Tuple, not System.Tuple.
        private class Tuple<T1, T2> : DefineStruct.Tuple<T1, T2> { public Tuple(T1 first, T2 second) : base(first, second) { } }

        /// <summary>
        /// Builds a fresh array on every call, so each lookup is a linear scan over all pairs.
        /// </summary>
        private static Tuple<IAPProduct, string>[] Pairs()
        {
            return new Tuple<IAPProduct, string>[] {

                new Tuple<IAPProduct, string>( IAPProduct.GEM_01 ,  "zombie.gem.01"),
                new Tuple<IAPProduct, string>( IAPProduct.GEM_02 ,  "zombie.gem.02"),
                new Tuple<IAPProduct, string>( IAPProduct.GEM_03 ,  "zombie.gem.03"),
                new Tuple<IAPProduct, string>( IAPProduct.GEM_04 ,  "zombie.gem.04"),
                new Tuple<IAPProduct, string>( IAPProduct.GEM_05 ,  "zombie.gem.05"),
                new Tuple<IAPProduct, string>( IAPProduct.GEM_06 ,  "zombie.gem.06"),
                
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_ATT01, "zombie.package.att01"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_ATT02, "zombie.package.att02"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_ATT03, "zombie.package.att03"),
                
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_DEF01, "zombie.package.def01"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_DEF02, "zombie.package.def02"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_DEF03, "zombie.package.def03"),
                
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_GROW01, "zombie.package.grow01"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_GROW02, "zombie.package.grow02"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_GROW03, "zombie.package.grow03"),
                
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_DRONE01, "zombie.package.drone01"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_DRONE02, "zombie.package.drone02"),
                
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_BUFF01, "zombie.buff.01"),
                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_BUFF02, "zombie.buff.02"),

                new Tuple<IAPProduct, string>(IAPProduct.PACKAGE_GOLD, "zombie.gold.01"),

            };
        }

        /// <summary>
        /// Returns the store SKU for a product; throws ArgumentException when the product has no
        /// pair, for example NUMBER_OF_PRODUCTS.
        /// </summary>
        public static string GetPurchaseID(IAPProduct product)
        {
            var tuples = IAPProductDesc.Pairs();
            foreach(var p in tuples)
            {
                if(p.first == product)
                {
                    return p.second;
                }
            }
            throw new System.ArgumentException();
        }

        /// <summary>
        /// Reverse lookup by exact, case-sensitive string match; throws ArgumentException for an
        /// SKU that is not in the table.
        /// </summary>
        public static IAPProduct GetProductByPurchaseID(string name)
        {
            var tuples = IAPProductDesc.Pairs();
            foreach(var p in tuples)
            {
                if(p.second == name)
                {
                    return p.first;
                }
            }
            throw new System.ArgumentException();
        }
    }
		#endregion
}
