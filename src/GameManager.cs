/*
 * Holds references to the other managers, which are assigned from outside, and sets itself as
 * Instance on Awake. A later GameManager that wakes replaces it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public UIManager uiManager;
    public LevelManager levelManager;
    public ShopManager shopManager;
    public AnalyticsManager analyticsManager;
    public AdsManager adsManager;
    public ColorChanger colorChanger;

    void Awake()
    {
        Instance = this;
    }
}
