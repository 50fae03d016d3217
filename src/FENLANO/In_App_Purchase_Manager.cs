/*
 * Sells coin packs and a special offer through Unity IAP. Start begins store setup once per
 * process, and fills five price labels. UnityPurchasing then calls OnInitialized, which stores the
 * controller and extension provider in static fields; every other method checks these through
 * IsInitialized. BuyProductID starts an asynchronous purchase, and the store answers through
 * ProcessPurchase or OnPurchaseFailed. ProcessPurchase adds coins to the PlayerPrefs integer named
 * by moneyPlayerPref and shows the success prompt. The special offer also sets ADS_OFF, closes the
 * offer window and unlocks a bike, and F9 in Update sets ADS_OFF back to 0.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

namespace FENLANO
{
    public class In_App_Purchase_Manager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the store connection outlives this component, and a later instance's Start
        /// skips initialization once it is set.
        /// </summary>
        private static IStoreController m_StoreController;          
        private static IExtensionProvider m_StoreExtensionProvider; 

        /// <summary>
        /// Store product ids, registered in InitializePurchasing and matched in ProcessPurchase;
        /// the field name gives the coins granted, e.g. Coins_5000 adds 5000.
        /// </summary>
        public static string Coins_5000 = "pack1_standard";  
        public static string Coins_15000 = "pack2_touring";
        public static string Coins_20000 = "pack3_sports";
        public static string Coins_30000 = "pack4_cruiser";
        public static string Coins_45000 = "pack5_luxury";
        public static string Coins_Offer = "specialoffer_1";

        [Tooltip("If your app uses playerprefs to store money in game , enter its name here")]
        public string moneyPlayerPref;        

        //UI

		public Text product1PriceText;
		public Text product2PriceText;
		public Text product3PriceText;
		public Text product4PriceText;
		public Text product5PriceText;

        /// <summary>
        /// Used only for the special offer: ProcessPurchase reads specialOfferBike and closes the
        /// offer window through it.
        /// </summary>
        public Special_Offer_Manager som;

        public GameObject purchaseSuccessfulPrompt;

        public Text purchasePromptContents;

        void Start()
        {
            Debug.Log("Press F9 to clear special offer purchases");
            // Initialization finishes later through OnInitialized, so unless that has already
            // happened, GetLocalizedPrice returns an empty string for the labels set below.
            if (m_StoreController == null)
            {
                
                InitializePurchasing();
            }

			//assigning purchase prices in $ on buttons

			product1PriceText.text = GetLocalizedPrice ("pack1_standard");
			product2PriceText.text = GetLocalizedPrice ("pack2_touring");
			product3PriceText.text = GetLocalizedPrice ("pack3_sports");
			product4PriceText.text = GetLocalizedPrice ("pack4_cruiser");
			product5PriceText.text = GetLocalizedPrice ("pack5_luxury");
        }


        public void InitializePurchasing()
        {
            
            // Prevents a second Initialize call once the controller has been received.
            if (IsInitialized())
            {
                
                return;
            }
            
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			builder.AddProduct(Coins_5000, ProductType.Consumable);
			builder.AddProduct(Coins_15000, ProductType.Consumable);
			builder.AddProduct(Coins_20000, ProductType.Consumable);
			builder.AddProduct(Coins_30000, ProductType.Consumable);
			builder.AddProduct(Coins_45000, ProductType.Consumable);
			// Registered by literal; it is the same id as Coins_Offer. All six are consumables, so
			// each can be bought again.
			builder.AddProduct("specialoffer_1", ProductType.Consumable);

            // Passes this object as the listener, so the result comes back as OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            
            // Both fields are set together in OnInitialized, so either both are null or neither
            // is.
            return (m_StoreController != null && m_StoreExtensionProvider != null);
        }
        //Added Method
        public void BuyProductID(string productId)
        {
            
            if (IsInitialized())
            {
                
                // WithID gives null for an id that was not registered, which the next check turns
                // into a logged failure.
                Product product = m_StoreController.products.WithID(productId);

                
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    
                    // Returns at once; coins are only granted when the store later calls
                    // ProcessPurchase.
                    m_StoreController.InitiatePurchase(product);
                }
                
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        
        public void RestorePurchases()
        {
            
            if (!IsInitialized())
            {
                
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            
            // Restore is only attempted on iOS and macOS; the callback only logs the outcome, and
            // restored transactions come back through ProcessPurchase.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            
            // Stored statically so IsInitialized becomes true for this and any later instance.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            
            // The fields stay null, so buying and restoring only log a failure, and prices come
            // back empty.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {

            // Each branch compares the id ordinally, then reads, adds and saves the balance; e.g.
            // a balance of 1200 plus Coins_15000 becomes 16200. A missing key reads as 0.
            if (String.Equals(args.purchasedProduct.definition.id, Coins_5000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 5,000 coins!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 5000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);
                    

                EnablePrompt("Congratulations! You successfully purchased 5000 coins for 0.99$");

            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_15000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 15,000 coins!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 15000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);
                EnablePrompt("Congratulations! You successfully purchased 15000 coins for 1.99$");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_20000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 20,000 coins!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 20000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);

                EnablePrompt("Congratulations! You successfully purchased 20000 coins for 2.99$");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_30000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 30,000 coins!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 30000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);

                EnablePrompt("Congratulations! You successfully purchased 30000 coins for 3.99$");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_45000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 45,000 coins!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 45000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);

                EnablePrompt("Congratulations! You successfully purchased 45000 coins for 4.99$");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Offer, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased special offer!");

                int coins = PlayerPrefs.GetInt(moneyPlayerPref);
                coins += 5000;
                PlayerPrefs.SetInt(moneyPlayerPref, coins);

                //Also enable No Ads forever
                PlayerPrefs.SetInt("ADS_OFF", 1);

                //Disable special offer promotion if purchased
                som.SetOfferWindowOn(false);

                adMobManager.myAdmobInstance.SetAdsOnOff();

                EnablePrompt("Congratulations! You successfully availed the special offer for 3.99$");
                // specialOfferBike chooses which UL_ key is set to 1. "None" unlocks nothing, and
                // any other unknown value only logs an error; coins and the ad flag are already
                // applied in both cases.
                switch (som.specialOfferBike)
                {
                    case "None":
                        Debug.Log("Since all bikes are already unlocked by the user , none was unlocked in offer!");
                        break;
                    case "Harley":
                        PlayerPrefs.SetInt("UL_Harley", 1);
                        break;
                    case "Duke":
                        PlayerPrefs.SetInt("UL_Duke", 1);
                        break;
                    case "R1":
                        PlayerPrefs.SetInt("UL_R1", 1);
                        break;
                    default:
                        Debug.LogError("Something is wrong in the code here !");
                        break;
                }
            }
                    

            else
            {
                Debug.Log("Unknown Product Purchased!");
            }

            // Complete tells the store the purchase is finished, so it is not delivered again;
            // this is also returned for unknown ids.
            return PurchaseProcessingResult.Complete;
        }

        
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            
            // Logs the store-specific id, not the product id used in BuyProductID.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

		//added get price
		public string GetLocalizedPrice(string productID)
		{
			// An empty string stands for both "store not ready" and "unknown product".
			if (!IsInitialized())
			{
				return string.Empty;
			}
			Product product = m_StoreController.products.WithID (productID);
			if (product == null)
			{
				return string.Empty;
			}
			// localizedPrice is a decimal, so the text is the bare amount with no currency sign.
			return product.metadata.localizedPrice.ToString();
		}

        void Update()
        {
            // Only the ADS_OFF flag is reset; coins and bike unlocks stay.
            if (Input.GetKeyDown(KeyCode.F9))
            {
                PlayerPrefs.SetInt("ADS_OFF", 0);
                Debug.Log("Resetted Special offer purchase!");
            }
        }

        //Methods for enabling and disabling prompt on canvas
        public void EnablePrompt(bool flag)
        {
            // Public bool overload, which shows or hides the prompt without changing its text,
            // e.g. for a close button.
            purchaseSuccessfulPrompt.SetActive(flag);
            
        }

        /// <summary>
        /// Used by ProcessPurchase: shows the prompt and replaces its message.
        /// </summary>
        void EnablePrompt(string content)
        {
            purchaseSuccessfulPrompt.SetActive(true);
            purchasePromptContents.text = content;
            

        }
        
        }
}
