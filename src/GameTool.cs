/*
 * Shared constants: PlayerPrefs key names for saved gold, spin counts, selected spin, best score
 * and background, plus default values.
 */
using UnityEngine;

public class GameTool
{
    //  ---------------------------ConstKey---------------------------
    public const int DEFAULT_SPIN_ID = 1;                            
    public const string SAVE_GOLD = "SAVE_GOLD";                    
    public const string SAVE_TOTAL_SPINS = "SAVE_TOTAL_SPINS";      
    public const string SAVE_USE_SPIN = "SAVE_USE_SPIN";            
    public const string SAVE_BEST = "SAVE_BEST";                                                
    /// <summary>
    /// A prefix, not a full key: an item id is appended, so id 3 gives SPINID_3.
    /// </summary>
    public const string SAVE_SPIN_LIST = "SPINID_";                
    public const string SAVE_BG_ID = "SAVE_BG_ID";                  
    public const int SPEED_EFFECT = 1000;                          
    public const int DEFAULT_GOLD = 0;
    //  ---------------------------ConstKey---------------------------
}
