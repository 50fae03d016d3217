using UnityEngine;

namespace FENLANO
{
    /// <summary>
    /// The special offer: shown while it is not bought; its bike is the first still locked.
    /// </summary>
    public class Special_Offer_Manager : MonoBehaviour
    {
        public string specialOfferBike;
        public GameObject offerWindow;

        void Start()
        {
            specialOfferBike = "None";
            foreach (string bike in new string[] { "Harley", "Duke", "R1" })
            {
                if (PlayerPrefs.GetInt("UL_" + bike) != 1)
                {
                    specialOfferBike = bike;
                    break;
                }
            }
            SetOfferWindowOn(PlayerPrefs.GetInt("ADS_OFF") != 1);
        }

        public void SetOfferWindowOn(bool flag)
        {
            offerWindow.SetActive(flag);
        }
    }
}
