/*
 * Extends a dungeon list row with a key flag whose setter also shows or hides the key sprite.
 */
using UnityEngine;

public class BossDungeonListItemRenderer : DungeonListItemRenderer
{
    public UISprite spHaveKey;
    public bool isHaveKey = false;

    public void setHaveKey(bool b)
    {
        isHaveKey = b;
        spHaveKey.gameObject.SetActive(b);
    }

    public bool getHaveKey()
    {
        return isHaveKey;
    }
}
