/*
 * ShopItem is dr.ShopItem under a global name, adding no members.
 */
using UnityEngine;

public class ShopItem : dr.ShopItem
{
}
