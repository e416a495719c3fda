/*
 * Holds a help page number on a UI object; AdviceSystem.OnClickHelpIndex reads it through
 * HelpIndex to pick the page.
 */
using UnityEngine;

public class AdviceIndex : MonoBehaviour {

   public int _HelpIndex;
	
    public int HelpIndex
    {
        get
        {
            return _HelpIndex;
        }
        set
        {
            _HelpIndex = value;
        }
    } 
}
