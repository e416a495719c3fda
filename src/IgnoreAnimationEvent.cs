/*
 * Empty methods named SocialSkillReady and SocialSkillPlayer that do nothing when invoked.
 */
using UnityEngine;

public class IgnoreAnimationEvent : MonoBehaviour
{
    void SocialSkillReady()
    {

    }

    void SocialSkillPlayer()
    {
    }
}
