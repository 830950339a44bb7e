/*
 * Holds the skin currently selected, which is assigned from outside.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public Skin selected;
}
