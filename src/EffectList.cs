/*
 * Inspector data for EffectManager: a list of named effect prefabs and how many copies of each to
 * pool, 5 by default.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectList : MonoBehaviour {

    public List<EffectList.Effect> Effects;
    public int effectPooling = 5;

    [System.Serializable]
    public class Effect
    {
        public string name;
        public GameObject effect;
    }
}
