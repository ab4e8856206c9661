/*
 * Holds the keys passed to LocalizationManager.i.GetText, as Game and GameResult do with
 * BEST_SCORE; each grouped key's value equals its field name, so code and lookup tables use the
 * same text.
 */
using UnityEngine;

/// <summary>
/// Fields are static but neither const nor readonly, so any code can reassign a key at run time.
/// </summary>
public class LString
{
	// LANGUAGE ID
	public static string LANG_ID = "lang_id";

	// GLOBAL KEYS
	public static string SPEED 				= "SPEED";
	public static string BRAKE 				= "BRAKE";
	public static string LIVES 				= "LIVES";
	public static string RANK 				= "RANK";
	public static string YOUR_SCORE 		= "YOUR_SCORE";
	public static string NEW_RECORD 		= "NEW_RECORD";
	public static string BEST_SCORE 		= "BEST_SCORE";

	// RANKS
	public static string RANK_1 			= "RANK_1";
	public static string RANK_2 			= "RANK_2";
	public static string RANK_3 			= "RANK_3";
	public static string RANK_4 			= "RANK_4";
	public static string RANK_5 			= "RANK_5";
	public static string RANK_6 			= "RANK_6";

	// SHOP ITEMS
	public static string SHOP_ITEM_1 		= "SHOP_ITEM_1";
	public static string SHOP_ITEM_2 		= "SHOP_ITEM_2";
	public static string SHOP_ITEM_3 		= "SHOP_ITEM_3";

	// Buttons text
	public static string NEW_GAME		= "NEW_GAME";
	public static string MUSIC			= "MUSIC";
	public static string SOUNDS			= "SOUNDS";
	public static string CONTINUE		= "CONTINUE";
	public static string MAIN_MENU		= "MAIN_MENU";	
	public static string RETRY			= "RETRY";
	public static string BUY			= "BUY";
	public static string SPECIAL_OFFER	= "SPECIAL_OFFER";
	public static string PLAY			= "PLAY";
	public static string WATCH_VIDEO	= "WATCH_VIDEO";
	public static string EQUIP			= "EQUIP";
	public static string NO_ENOUGH_MONEY= "NO_ENOUGH_MONEY";
	public static string INSTRUCTIONS	= "INSTRUCTIONS";
	public static string WATCH_VIDEO_COINS = "WATCH_VIDEO_COINS";

	// Tutorial
	public static string SPEED_UP = "SPEED_UP";
	public static string SLOW_DOWN= "SLOW_DOWN";
	public static string AVOID_ENEMY= "AVOID_ENEMY";
}
