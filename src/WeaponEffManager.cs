/*
 * Keeps a list of particle systems: VillageEffSize hides them all and DungeonEffSize enlarges them
 * twentyfold.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponEffManager : MonoBehaviour
{
    public List<ParticleSystem> effect = new List<ParticleSystem>();

    void Start()
    {
    }

    void Update()
    {
    }

    public void VillageEffSize()
    {
        for (int i = 0; i < effect.Count; i++)
        {
            effect[i].gameObject.SetActive(false);
        }
    }

    public void DungeonEffSize()
    {
        for (int i = 0; i < effect.Count; i++)
        {
            // The multiplication compounds on each call, so calling it twice gives 400 times the
            // original size.
            effect[i].startSize *= 20;
        }
    }
}
