/*
 * Holds a product index as a public field on a GameObject.
 */
using UnityEngine;
public class ProductIndex : MonoBehaviour
{
    public int _ProductIndex;   
}
