/*
 * An empty menu type; all of its behaviour comes from ELEZ_Menu.
 */
using UnityEngine;

public class Dialog_PurchaseGem : ELEZ_Menu
{
}
