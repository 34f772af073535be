/*
 * Drives in-app purchases through a Java request adapter on Android, tracking one purchase at a
 * time with m_state and reporting outcomes through PurchasedCallback. A purchase first posts the
 * product's purchase ID and market ID to a server to obtain a transaction ID. It then asks the
 * adapter for payment and then for receipt verification, with each step advancing m_state while
 * the adapter's replies arrive through public string handlers such as PaymentResponse and
 * ReceiptVerificationResponse. Instance must exist and Init must run before any adapter call,
 * because the adapter object is only created there. Product queries store prices in PlayerPrefs
 * and report products with positive validity as pending, and every error handler returns the state
 * to None so a new request can start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvriRen;
using static Purchaser;
using Model.IAP;
using System;

namespace IAP
{
    /// <summary>
    /// Derives from MonoBehaviour so it can run the TID request as a coroutine on a GameObject that
    /// Init keeps across scene loads.
    /// </summary>
    public class OneStoreIapManager : MonoBehaviour
    {
        /// <summary>
        /// Phases of the current request; any value other than None makes BuyProduct return without
        /// acting, so each phase must end by resetting to None.
        /// </summary>
        private enum State
        {
            None,
            QueryProducts,
            CheckCount,
            RequestingTID,
            Purchasing,
            VerifyReciept         
        }

        private static OneStoreIapManager _instance;        
        private State m_state;
        /// <summary>
        /// Product of the purchase in progress, set by BuyProduct and read again when the TID
        /// arrives, when payment is requested and when the verified result is reported.
        /// </summary>
        private IAPProduct m_curProduct;
        /// <summary>
        /// Filled from the server's tid field, passed to requestPayment and back to
        /// PurchasedCallback on success, then cleared to empty.
        /// </summary>
        private string m_curTID; // 현재 진행중인 TID
        private AndroidJavaObject unityPlayerClass;
        private AndroidJavaObject currentActivity;
        /// <summary>
        /// Created only in Init and only when the current activity was found; CanWork reports
        /// whether it exists.
        /// </summary>
        private AndroidJavaObject iapRequestAdapter;

        /// <summary>
        /// Receives a success flag, a product and a string: the TID after verification, "pending"
        /// for products found with positive validity, and empty or null on failure, where the
        /// product is NUMBER_OF_PRODUCTS.
        /// </summary>
        public Action<bool, IAPProduct, string> PurchasedCallback;

        /// <summary>
        /// Passed as the last constructor argument of the Java adapter in Init.
        /// </summary>
        bool DEBUG_MODE = true;
        static string ServerURL = "http://games.example/iap/onestore/gentid";

        public static OneStoreIapManager Instance
        {
            get{
                // Creates a new GameObject carrying this component on first access; Init is not
                // called here, so callers must call it before using the adapter.
                if (_instance == null) { 
                    _instance = (new GameObject()).AddComponent<OneStoreIapManager>();
                    _instance.gameObject.name = "OneStoreIapManager";
                }               
                return OneStoreIapManager._instance;
            }
        }

        public static string AppId{
            get{
                return "YOUR_ONESTORE_APP_ID";
            }
        }

        public bool CanWork{
            get{
                // False while any phase is in progress or when Init did not create the adapter.
                return m_state == State.None && iapRequestAdapter != null;
            }
        }

        public void Init(){

            // Any exception is logged and the rest of the block is skipped, leaving the object
            // without DontDestroyOnLoad and the adapter possibly null.
            try{
                unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                if (currentActivity != null)
                {
                    // The name string matches the GameObject name set in Instance.
                    iapRequestAdapter = new AndroidJavaObject("com.onestore.iap.unity.RequestAdapter", "OneStoreIapManager", currentActivity, DEBUG_MODE);
                }

				Debug.LogFormat("Purchaser : Init Completed = {0}", CanWork.ToString ());

                UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
                m_state = State.None;
            }
            catch(Exception e)
            {
				Debug.LogFormat("Purchaser : {0}", e.Message);
            }
        }

        public string Price(IAPProduct item){
            // Fixed display prices per product; any product not listed falls through to "₩ 00".
            switch (item)
            {
                case IAPProduct.GEM_01: return "₩ 1200";
                case IAPProduct.GEM_02: return "₩ 5900";
                case IAPProduct.GEM_03: return "₩ 11900";
                case IAPProduct.GEM_04: return "₩ 23900";
                case IAPProduct.GEM_05: return "₩ 58900";
                case IAPProduct.GEM_06: return "₩ 117900";
                case IAPProduct.PACKAGE_ATT01: return "₩ 3600";
                case IAPProduct.PACKAGE_ATT02: return "₩ 9900";
                case IAPProduct.PACKAGE_ATT03: return "₩ 16900";
                case IAPProduct.PACKAGE_DEF01: return "₩ 3600";
                case IAPProduct.PACKAGE_DEF02: return "₩ 9900";
                case IAPProduct.PACKAGE_DEF03: return "₩ 16900";
                case IAPProduct.PACKAGE_GROW01: return "₩ 37900";
                case IAPProduct.PACKAGE_GROW02: return "₩ 53300";
                case IAPProduct.PACKAGE_GROW03: return "₩ 64900";
                case IAPProduct.PACKAGE_DRONE01: return "₩ 2300";
                case IAPProduct.PACKAGE_DRONE02: return "₩ 11900";
                case IAPProduct.PACKAGE_BUFF01: return "₩ 1200";
                case IAPProduct.PACKAGE_BUFF02: return "₩ 2400";
                case IAPProduct.PACKAGE_GOLD: return "₩ 1200";                
            }
            return "₩ 00";
        }



        public void BuyProduct(IAPProduct product)
        {
            Debug.LogFormat("Purchaser : current State = {0}", m_state.ToString());

            // A request made while another phase is running is dropped without invoking
            // PurchasedCallback.
            if (m_state != State.None)
            {
                return;
            }

            m_curProduct = product;
            // The state is set before the request is sent, so a second BuyProduct in the same
            // frame returns early.
            m_state = State.RequestingTID;
            IAPOneStoreDesc market = new IAPOneStoreDesc();
            
            // The server receives both the game's purchase ID and the store's market ID for the
            // same product.
            HDPostParameter parameter = new HDPostParameter();
            parameter.addValue("productId", IAPProductDesc.GetPurchaseID(m_curProduct));
            parameter.addValue("onestoreId", market.GetMarketID(m_curProduct));

			UnityEngine.WWW www = parameter.MakeRequest(ServerURL);
			Debug.LogFormat("Purchaser starting gen TID with Data : {0}", parameter.PostData);
            // The coroutine either continues the purchase or reports failure; this method returns
            // immediately.
            StartCoroutine(waitForGenerateTID(www));
        }

        /// <summary>
        /// Does not check or change m_state.
        /// </summary>
        public void RequestSubtractPoints(IAPProduct product){
            Debug.LogFormat("Purchaser : Subtract Point {0}", product.ToString());
            IAPOneStoreDesc market = new IAPOneStoreDesc();
            string[] items = new string[]{ market.GetMarketID(product)};
            iapRequestAdapter.Call("requestChangeProductProperties", false, "subtract_points", AppId, items);
        }

        //모든 제품 queryItem 요청
        public void QueryAllProducts(){
            // Blocks BuyProduct until CommandResponse or CommandError returns the state to None.
            m_state = State.QueryProducts;
			iapRequestAdapter.Call("requestProductInfo", false, AppId);
        }

        /// <summary>
        /// Releases whichever Java references exist; each is null-checked because Init may have
        /// stopped partway.
        /// </summary>
        void Destroy()
        {
            if (unityPlayerClass != null)
            {
                unityPlayerClass.Dispose();
            }

            if (currentActivity != null)
            {
                currentActivity.Dispose();
            }

            if (iapRequestAdapter != null)
            {
                iapRequestAdapter.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when the adapter is missing.
        /// </summary>
        void purchaseRequest(IAPProduct product, string tid)
        {
            if (iapRequestAdapter != null)
            {   
                Debug.LogFormat("Purchaser : Try purchase {0}", product.ToString());
				             
                IAPOneStoreDesc market = new IAPOneStoreDesc();
                // The market ID is sent as the payment payload.
                string payload = market.GetMarketID(product);

                iapRequestAdapter.Call("requestPayment", AppId, payload, string.Empty, tid, "X");
                
            }
        }


        /// <summary>
        /// Maps every product to its market ID in the same order; m_state is not changed.
        /// </summary>
        public void RequestCheckPurchasability(IAPProduct[] product)
        {
            IAPOneStoreDesc market = new IAPOneStoreDesc();
            string[] items = new string[product.Length];
            for (int i = 0; i < product.Length; i++)
            {
                string market_id = market.GetMarketID(product[i]);
                items[i] = market_id;
            }
            iapRequestAdapter.Call("requestCheckPurchasability", true, AppId, items);
        }

        /// <summary>
        /// Does nothing when the adapter is missing; otherwise maps products to market IDs in
        /// order, as RequestCheckPurchasability does.
        /// </summary>
        void queryPendingPurchases(IAPProduct[] product)
        {
            if (iapRequestAdapter != null)
            {
                Debug.LogFormat("Purchaser : Try request_purchase_history {0}", product.ToString());

                string[] items = new string[product.Length];
                IAPOneStoreDesc market = new IAPOneStoreDesc();
                for (int i = 0; i < product.Length; i++)
                {
                    items[i] = market.GetMarketID(product[i]);
                }
                iapRequestAdapter.Call("requestPurchaseHistory", false, AppId, items);

            }
        }

        // 각종 결과물들
        public void CommandResponse(string response)
        {
            Debug.Log("Purchaser : " + response);
            Model.IAP.Response data = UnityEngine.JsonUtility.FromJson<Model.IAP.Response>(response);
            printResponse(data);
            
            // Only the CheckCount and QueryProducts phases act on the reply; in any other state
            // the response is only logged.
            if (m_state == State.CheckCount)
            {
                checkCount(data);
            }
            else if(m_state == State.QueryProducts)
            {
                // The state is reset before parsing, so code run from PurchasedCallback during
                // parsing already sees the manager idle.
                m_state = State.None;
                parsingPrice(data);
            }
        }

        void parsingPrice(Model.IAP.Response data)
        {
            IAPOneStoreDesc market = new IAPOneStoreDesc();
            // Each price is stored under IAP_Price_ plus the product's purchase ID and cast to
            // int, so a price of 5900.5 is stored as "₩ 5900".
            foreach(OnestoreProduct p in data.result.product){

                IAPProduct prod = market.GetProduct(p.id);
                string add_id = IAPProductDesc.GetPurchaseID(prod);

                string pref_price_key = string.Format("IAP_Price_{0}", add_id);
                string pref_price_value = string.Format("₩ {0}", (int)p.price);
                PlayerPrefs.SetString(pref_price_key, pref_price_value);

                // Each product with positive validity is reported as pending, once per such
                // product in the reply.
                if (p.validity > 0 && PurchasedCallback != null)
                {
                    PurchasedCallback.Invoke(true, prod, "pending");
                } 

            }
        }

        void checkCount(Model.IAP.Response data)
        {
            // Only the first product in the result is examined, so the reply must contain at least
            // one.
            Debug.LogFormat("Purchaser checkCount: {0}", data.result.product[0].ToString());
            if (data.result.product[0].validity > 0)
            {
                OnestoreProduct p = data.result.product[0];
                IAPOneStoreDesc market = new IAPOneStoreDesc();
                IAPProduct prod = market.GetProduct(p.id);

                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    PurchasedCallback.Invoke(true, prod, "pending");
                }
                
            }
            else if(data.result.product[0].validity == 0)
            {
                // TID 생성 후 결제
                m_state = State.RequestingTID;
                
                // Repeats the TID request of BuyProduct for m_curProduct; a negative validity
                // takes neither branch and leaves the state as CheckCount.
                IAPOneStoreDesc market = new IAPOneStoreDesc();
                HDPostParameter parameter = new HDPostParameter();
                parameter.addValue("productId", IAPProductDesc.GetPurchaseID(m_curProduct));
                parameter.addValue("onestoreId", market.GetMarketID(m_curProduct));

                UnityEngine.WWW www = parameter.MakeRequest(ServerURL);
                Debug.LogFormat("Purchaser starting gen TID with Data : {0}", parameter.PostData);
                StartCoroutine(waitForGenerateTID(www));
            }            
        }


       /// <summary>
       /// Polls the request once per frame for about ten seconds of summed frame time; the check
       /// runs before Time.deltaTime is added, so the loop breaks on the first frame after the
       /// total reaches 10.
       /// </summary>
       IEnumerator waitForGenerateTID(UnityEngine.WWW www)
        {
            //10초가 지나면 탈출
            float waitTime = 0.0f;
            bool continuePurchasing = true;
            // Cleared only when the server answers with result 0, so timeouts, transport errors
            // and non-zero results all end in the failure path.
            bool hasError = true;
            while (!www.isDone)
            {
                yield return null;
                if (waitTime >= 10.0f)
                {
                    continuePurchasing = false;
                    
                    break;
                }
                waitTime += Time.deltaTime;
            }

            if (continuePurchasing &&  www.error == null)
            {
                Debug.LogFormat("Purchaser genTID response : {0}", www.text);
                Dictionary<string, object> dict = Util.parseJson(www.text);
                // A result of 0 means success; the tid is stored and payment is requested in the
                // same frame.
                if(Convert.ToInt32(dict["result"]) == 0){
                    m_curTID = Convert.ToString(dict["tid"]);
                    m_state = State.Purchasing;
                    purchaseRequest(m_curProduct, m_curTID);
                    hasError = false;
                }
            }

            if (www.error != null){
                Debug.LogFormat("Purchaser gen TID error : {0}", www.error);
            }

            // Failure reports NUMBER_OF_PRODUCTS instead of the product and resets the state so
            // BuyProduct works again.
            if(hasError){
                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    PurchasedCallback.Invoke(false, IAPProduct.NUMBER_OF_PRODUCTS, string.Empty);
                }
            }


        }

        
        public void CommandError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] CommandError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            Error response = JsonUtility.FromJson<Error>(message);
            Debug.Log(">>> " + response.ToString());           
            Debug.Log("--------------------------------------------------------");
            // Resets the state without invoking PurchasedCallback, so a failed query or count
            // check is only logged.
            m_state = State.None;
        }

        public void PaymentResponse(string response)
        {
            Model.IAP.Response data = UnityEngine.JsonUtility.FromJson<Model.IAP.Response>(response);
            printResponse(data);

            // Replies outside the Purchasing phase are only logged; a matching reply moves to
            // verification using the transaction ID and receipt from the result.
            if (m_state == State.Purchasing)
            {
                m_state = State.VerifyReciept;
                iapRequestAdapter.Call("verifyReceipt", AppId, data.result.txid, data.result.receipt);
            }
            
        }

        /// <summary>
        /// Logging only; it changes no state.
        /// </summary>
        void printResponse(Model.IAP.Response data)
        {            
            Debug.LogFormat("Purcahaser : {0}", data.method);
            Debug.LogFormat("Purchaser Result : {0}, {1}, {2}", data.result.code, data.result.message, data.result.txid);
            foreach (OnestoreProduct p in data.result.product)
            {
                Debug.LogFormat("Purchaser Result.Product : {0} ", p.ToString());
            }
        }


        public void PaymentError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] PaymentError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            Model.IAP.Error response = JsonUtility.FromJson<Model.IAP.Error>(message);
            Debug.Log(">>> " + response.ToString());
            Debug.Log("--------------------------------------------------------");
            // Ends any phase and reports failure with an empty string as the third argument.
            m_state = State.None;
            Debug.Log("Purchaser PurchasedCallback : " + (PurchasedCallback != null));

            if(PurchasedCallback != null){
                PurchasedCallback.Invoke(false, IAPProduct.NUMBER_OF_PRODUCTS, string.Empty);
            }
 
        }
        
        public void ReceiptVerificationResponse(string result)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationResponse >>> " + result);
            Debug.Log("--------------------------------------------------------");
            VerifyReceipt response = JsonUtility.FromJson<VerifyReceipt>(result);
            Debug.Log(">>> " + response.ToString());
            Debug.Log("--------------------------------------------------------");

            // Only status 0 completes the purchase; any other status leaves the state as it is and
            // invokes nothing.
            if(response.status == 0){
                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    // The callback receives the TID before it is cleared below.
                    PurchasedCallback.Invoke(true, m_curProduct, m_curTID);
                }

                m_curTID = string.Empty;
            }
        }

        public void ReceiptVerificationError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            Model.IAP.Error response = JsonUtility.FromJson<Model.IAP.Error>(message);
            Debug.Log(">>> " + response.ToString());
            Debug.Log("--------------------------------------------------------");
            m_state = State.None;

            if(PurchasedCallback != null){
                // Unlike PaymentError, the third argument here is null.
                PurchasedCallback.Invoke(false, IAPProduct.NUMBER_OF_PRODUCTS, null);
            }

        }

        /// <summary>
        /// Yields each frame until the request finishes, without reading its result.
        /// </summary>
        IEnumerator waitForSlack(UnityEngine.WWW msg)
        {
            while(!msg.isDone)
            {
                yield return null;
            }
        }

    }
}
