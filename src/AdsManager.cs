/*
 * Holds the rate popup object and shows it when asked.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public GameObject ratePopup;

    public void ShowRatePopup()
    {
        ratePopup.SetActive(true);
    }
}
