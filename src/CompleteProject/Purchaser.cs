using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so these references outlive this component and survive scene reloads; Start
        /// skips initialization while they are set.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
        public static int totalAmountOfCourses = 12;
        /// <summary>
        /// Slot 0 is never filled; the ids sit at indices 1..totalAmountOfCourses. With 12 courses
        /// there are 13 slots, and "unlocklevel12" is at index 12.
        /// </summary>
        public static string[] productUnlockLevel = new string[totalAmountOfCourses + 1];

        public static string productMonthlySub;
        public static string productUnlockAll;

        public Text alertText;
        public GameObject restoreButton;

        void Start() {
            // puts all level products id's in an array
            for (int i = 1; i <= totalAmountOfCourses; i++)
            {
                // The numeric suffix matches the index, and ProcessPurchase maps it to the
                // "purchasedCourse" + i key.
                productUnlockLevel[i] = "kidsvsphonics.unlocklevel" + i;
            }

            productMonthlySub = "kidsvsphonics.monthlysubscription";
            productUnlockAll = "kidsvsphonics.unlockalllevels";

            restoreButton.SetActive(false);

            // Another Purchaser created after a successful initialization reuses the existing
            // static store connection.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        void OutputLog(string output)
        {
            Debug.Log(String.Format(output));
            alertText.text = String.Format(output);
        }

        public void InitializePurchasing() 
        {
            if (IsInitialized())
            {
                return;
            }
            
            // Every product must be added to this builder before Initialize runs; products added
            // later are unknown to the controller.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(
                "YOUR_GOOGLE_PLAY_PUBLIC_KEY"
            );

            // level products
            for (int i = 1; i <= totalAmountOfCourses; i++)
            {
                builder.AddProduct(productUnlockLevel[i], ProductType.NonConsumable, new IDs
                {
                    { productUnlockLevel[i], AppleAppStore.Name },
                    { productUnlockLevel[i], GooglePlay.Name },
                });
            }

            // unlock all products
            builder.AddProduct(productUnlockAll, ProductType.NonConsumable, new IDs
            {
                { productUnlockAll, AppleAppStore.Name },
                { productUnlockAll, GooglePlay.Name },
            });

            // subscription for all products
            builder.AddProduct(productMonthlySub, ProductType.Subscription, new IDs
            {
                { productMonthlySub, AppleAppStore.Name },
                { productMonthlySub, GooglePlay.Name },
            });

            // This is asynchronous. The outcome arrives in OnInitialized or OnInitializeFailed,
            // and purchases fail with "no store connection" until then.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Both references are assigned together in OnInitialized.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyOneLevel()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a flag that was never written
            // counts as not purchased.
            if(PlayerPrefs.GetInt("purchasedSubscription") != 1 && PlayerPrefs.GetInt("purchasedAllLevels") != 1)
            {
                // "courseInterested" is written by PurchasesManager.PurchaseCourse and must be
                // 1..totalAmountOfCourses to pick a level id.
                BuyProductID(productUnlockLevel[PlayerPrefs.GetInt("courseInterested")]);
            }
            else
            {
                OutputLog ("You already have access to all the levels!");
            }
        }

        public void BuyAllLevels()
        {
            // Only the all-levels flag blocks this, so a subscriber can still buy the permanent
            // unlock.
            if(PlayerPrefs.GetInt("purchasedAllLevels") != 1)
            {
                BuyProductID(productUnlockAll);
            }
            else
            {
                OutputLog ("You already have access to all the levels!");
            }
        }

        public void BuySubscription()
        {
            if(PlayerPrefs.GetInt("purchasedSubscription") != 1 && PlayerPrefs.GetInt("purchasedAllLevels") != 1)
            {
                BuyProductID(productMonthlySub);
            }
            else
            {
                OutputLog ("You already have access to all the levels!");
            }
        }


        /// <summary>
        /// Any exception from the store call is shown to the user instead of propagating to the UI
        /// caller.
        /// </summary>
        void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {  
                    Product product = m_StoreController.products.WithID(productId);
										print("Initialised. Trying to purchase: " + productId);
                    // A product the store returned no listing for is not availableToPurchase.
                    if (product != null && product.availableToPurchase)
                    {
                        OutputLog(String.Format("Purchasing: '{0}'", product.definition.id));
                        // The result arrives later in ProcessPurchase or OnPurchaseFailed, not
                        // here.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        OutputLog("Purchase of product '" + productId + "' failed: it is not available for purchase");
                    }
                }
                else
                {
                    OutputLog("Purchase of product '" + productId + "' failed: no store connection.");
                }
            }
            catch (Exception e)
            {
                OutputLog("Exception during purchase. " + e);
            }
        }



        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // The value is saved and written back at the end. The no-store-connection return skips
            // that write-back, which leaves it at 0.
            int currentLevel = PlayerPrefs.GetInt("courseInterested");
            PlayerPrefs.SetInt("courseInterested", 0);

            if (!IsInitialized())
            {
                OutputLog("Restore failed: no store connection.");
                return;
            }

            // Restore purchases are available in iOS and OSX
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Fetch the Apple store-specific subsystem.
                Debug.Log("Restoring purchases ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    OutputLog("Restore succeeded!");
                });
            }
            else
            {
                OutputLog("Restore failed: not supported on this platform (" + Application.platform + ")");
            }

            PlayerPrefs.SetInt("courseInterested", currentLevel);
        }

 

        // This is called when Unity Purchasing is fully initialized. Save Unity Purchasing's references.
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            OutputLog("Store is ready for purchases");

            // Once both are set, IsInitialized returns true.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            OutputLog("Exception:" + error);
        }


        // A purchase has completed; unlock the matching content.
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // level products
            for (int i = 1; i <= totalAmountOfCourses; i++)
            {
                // Ordinal comparison, so an id must match exactly, including case.
                if (String.Equals(args.purchasedProduct.definition.id, productUnlockLevel[i], StringComparison.Ordinal))
                {
                    OutputLog(String.Format("Purchase of level " + i + " succeeded!"));
                    // unlock the course
                    PlayerPrefs.SetInt("purchasedCourse" + i, 1);

                    // A level match returns at once and skips the all-levels and subscription
                    // checks.
                    return PurchaseProcessingResult.Complete;
                }
            }

            // unlock all
            if (String.Equals(args.purchasedProduct.definition.id, productUnlockAll, StringComparison.Ordinal))
            {
                OutputLog(String.Format("Purchase of all levels succeeded"));

                // unlock all
                for (int i = 1; i <= totalAmountOfCourses; i++)
                {
                    PlayerPrefs.SetInt("purchasedCourse" + i, 1);
                    // The flag is rewritten on each pass; the end value is the same as writing it
                    // once.
                    PlayerPrefs.SetInt("purchasedAllLevels", 1);
                    print("Purchased course " + i);

                }
            }
            // subscription
            else if (String.Equals(args.purchasedProduct.definition.id, productMonthlySub, StringComparison.Ordinal))
            {
                OutputLog(String.Format("Subscribed and unlocked all levels"));

                // unlock all
                for (int i = 1; i <= totalAmountOfCourses; i++)
                {
                    PlayerPrefs.SetInt("purchasedCourse" + i, 1);
                    // This flag blocks BuyOneLevel and BuySubscription but not BuyAllLevels.
                    PlayerPrefs.SetInt("purchasedSubscription", 1);
                    print("Purchased course " + i);
                }
            }
            // unknown product
            else
            {
                // Unknown ids still fall through to Complete, so the store will not deliver them
                // again.
                OutputLog(String.Format("Cannot purchase '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// The log shows the store-specific id, which can differ from the generic id used by the
        /// Buy methods.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            OutputLog(String.Format("Failed to purchase: '{0}', Error: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
