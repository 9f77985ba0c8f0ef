/*
 * Reacts to store events. Init subscribes to IAPManager's purchase success and failure events and
 * to ShopManager's item selection events. On a successful purchase, the matching shop item is
 * marked purchased unless the product is consumable. The product ID then selects the reward:
 * salary cap cash, all plays unlocked, uniform UI refreshed, or unlimited energy. Failures and
 * rewards reach the player through Messenger notifications.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace SIS {
    public class IAPListener : MonoBehaviour {

        /// <summary>
        /// Each call adds another subscription to every event, so calling Init twice makes each
        /// handler run twice per event.
        /// </summary>
        public void Init()
        {
            IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
            IAPManager.purchaseFailedEvent += HandleFailedPurchase;
            ShopManager.itemSelectedEvent += HandleSelectedItem;
            ShopManager.itemDeselectedEvent += HandleDeselectedItem;
        }

        public void HandleSuccessfulPurchase(string id)
        {
            if (IAPManager.isDebug) 
            {
                Debug.Log("HandleSuccessfulPurchase: " + id);
            }

            IAPObject iap = IAPManager.GetIAPObject(id);
            IAPItem item = null;
            // The shop item is looked up only while a ShopManager instance exists; otherwise item
            // stays null and nothing is marked.
            if (ShopManager.GetInstance())
            {
                item = ShopManager.GetIAPItem(id);
            }
            // Consumable products, such as the cash packs, are left unmarked; other types need
            // both the IAP object and the shop item to be found.
            if (item != null && iap != null && iap.type != ProductType.Consumable)
            {
                item.Purchased(true);
            }

            // IDs not listed fall to default and get nothing beyond the marking above; the four
            // cash IDs and all uniform IDs share a helper each, with only the message text
            // differing.
            switch (id)
            {
                case "gt2_starter_cash":
                    CashPurchased(id);
                    break;
                case "gt2_pro_cash":
                    CashPurchased(id);
                    break;
                case "gt2_all_pro_cash":
                    CashPurchased(id);
                    break;
                case "gt2_platinum_cash":
                    CashPurchased(id);
                    break;
                case "gt2_playbook_all":
                    UIMenuController_Plays2.UnlockAllPlaysAndUpdateUI();
                    break;                
                case "gt2_uniform_pack_1":
                    UniformPurchased(id, "Uniform Pack 1 Purchased");
                    break;
                case "gt2_uniform_pack_2":
                    UniformPurchased(id, "Uniform Pack 2 Purchased");
                    break;
                case "gt2_uniform_pack_3":
                    UniformPurchased(id, "Uniform Pack 3 Purchased");
                    break;
                case "gt2_uniform_pack_4":
                    UniformPurchased(id, "Uniform Pack 4 Purchased");
                    break;
                case "gt2_uniform_pack_5":
                    UniformPurchased(id, "Uniform Pack 5 Purchased");
                    break;
                case "gt2_uniform_pack_6":
                    UniformPurchased(id, "Uniform Pack 6 Purchased");
                    break;
                case "gt2_uniform_pack_7":
                    UniformPurchased(id, "Uniform Pack 7 Purchased");
                    break;
                case "gt2_uniform_pack_8":
                    UniformPurchased(id, "Uniform Pack 8 Purchased");
                    break;
                case "gt2_uniform_pack_9":
                    UniformPurchased(id, "Uniform Pack 9 Purchased");
                    break;
                case "gt2_uniform_pack_10":
                    UniformPurchased(id, "Uniform Pack 10 Purchased");
                    break;
                case "gt2_uniform_pack_11":
                    UniformPurchased(id, "Uniform Pack 11 Purchased");
                    break;
                case "gt2_uniform_pack_12":
                    UniformPurchased(id, "Uniform Pack 12 Purchased");
                    break;
                case "gt2_uniform_pack_13":
                    UniformPurchased(id, "Uniform Pack 13 Purchased");
                    break;          
                case "gt2_uniform_pack_all":
                    UniformPurchased(id, "All Uniform Packs Unlocked");
                    break;    
                case "gt2_unlimited_energy":
                     // Energy is filled to its maximum before the unlimited flag is stored.
                     EnergyController.Instance.FillEnergyMax();
                     EnergyController.Instance.CheckIfUnlimitedEnergyPurchased();
                     EnergyController.Instance.SetUnlimitedPurchase(true);
                    break;
                case "restore":
                    // A restore only plays the unlock sound here.
                    AudioController.Play("Unlocked");
                    break;
                default:
                    break;
            }

        }

        private void CashPurchased(string iapID)
        {
            // The amount comes from an encrypted preference named after the product, e.g.
            // "gt2_pro_cash" reads "gt2_pro_cash_value".
            int cashAwarded = RCPrefs.GetEncryptedInt(iapID + "_value");
            AccountController.Instance.AddCash(cashAwarded);
            
            AudioController.Play("Unlocked");
            // The "#,###" format gives 25000 as "25,000", while a zero amount formats as an empty
            // string, leaving only the text after it.
            ShowMessage(cashAwarded.ToString("#,###") + " Salary Cap Cash Purchased");
        }

        private void UniformPurchased(string iapID, string message)
        {
            AudioController.Play("Unlocked");

            // The uniform screen reloads its purchase state, then the given message is shown.
            UIMenuController_Uniforms.ForceUpdateIAPUI();

           //transaction complete
            ShowMessage(message);
        }

        private void ShowMessage(string text)
        {
            Messenger.ReportNotification(text);
        }

        void HandleFailedInventory(string error)
        {
            Messenger.ReportNotification(error);
        }

        void HandleFailedPurchase(string error)
        {
            Messenger.ReportNotification(error);
        }

        void HandleSelectedItem(string id)
        {
            // Selection and deselection are only logged, and only while IAPManager's debug flag is
            // on.
            if (IAPManager.isDebug) 
            {
                Debug.Log("Selected: " + id);
            }
        }

        void HandleDeselectedItem(string id)
        {
            if (IAPManager.isDebug) 
            {
                Debug.Log("Deselected: " + id);
            }
        }
        
    }
}
