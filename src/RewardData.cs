/*
 * Holds one reward: a spawned object, an item with its count, or a pet item. The constructor
 * leaves every reference null and sets the count to 1.
 */
using UnityEngine;

public class RewardData
{
    // Field -----------------------------------------------------------------
    public GameObject      rewardObj;
    public ItemData        rewardItemData;
    public int             rewardItemCount;
    public PetItem         rewardPetItem;
    
    // Constructor ------------------------------------------------------------
    public RewardData()
    {
        rewardObj       = null;
        rewardItemData  = null;
        rewardItemCount = 1;
        rewardPetItem   = null;
    }
    
}
