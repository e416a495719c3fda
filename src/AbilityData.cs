/*
 * Plain data holder: a target type, level, index, a short named str and a pet item.
 */
using UnityEngine;

public class AbilityData
{
    public TargetType type;
    public int level;
    public int index;
    public short str;
    public PetItem pt;
}
