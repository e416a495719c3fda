/*
 * Stores one integer in _Button, readable and writable both directly and through the Button
 * property.
 */
using UnityEngine;

public class ButtonIndex : MonoBehaviour {

	public int    _Button;

    public int Button
    {
        get { return _Button; }
        set { _Button = value; }
    }
	
}
