/*
 * Message entry whose text is returned unchanged through TextInterface.
 */
using UnityEngine;

public class WarringMsgData : TextInterface {
    public int WM_Index;
    public string WM_Msg;
    
    public string getText() {
        return WM_Msg;
    }
}
