/*
 * Pools particle-effect instances per effect name so that any code can play one by name through a
 * static call. Start builds the pool from the EffectList on the same object: for each entry it
 * instantiates effectPooling copies under this object, collects their ParticleSystems and
 * deactivates them. _PlayParticleEffect activates the first inactive copy, positions it and plays
 * it. The Disabler coroutine then returns the copy to the pool once it stops playing or its parent
 * goes inactive. All state is static and is set by whichever instance last runs Awake and Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(EffectList))]
public class EffectManager : MonoBehaviour {

    public class Effect 
    {
        public Transform _transform;
        public List<ParticleSystem> _particleSystem;

        public Effect(Transform T, List<ParticleSystem> PS)
        {
            _transform = T;
            _particleSystem = PS;
        }
    }

    static Dictionary<string, List<Effect>> Effects;
    static EffectList inspectorList;
    static Transform objectSelf;
    static EffectManager scriptSelf;
    static int pooling;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        inspectorList = GetComponent<EffectList>();
        scriptSelf = GetComponent<EffectManager>();
        objectSelf = GetComponent<Transform>();
    }
	// Use this for initialization
	void Start () {
        Effects = new Dictionary<string, List<Effect>>();
        pooling = inspectorList.effectPooling;
        INIT();
	}
	
	void INIT()
    {
        foreach (EffectList.Effect eff in inspectorList.Effects)  
        {
            // Dictionary.Add throws on a duplicate effect name, so each name in the list must be
            // unique.
            Effects.Add(eff.name, new List<Effect>());
            for (int i = 0; i < pooling; i++)
            {
                List<ParticleSystem> PSS = new List<ParticleSystem>();
                GameObject effect = Instantiate(eff.effect) as GameObject;
                effect.transform.parent = objectSelf;
                effect.transform.localPosition = Vector3.zero;
                
                // A prefab with children contributes only its children's systems, not one on its
                // root.
                if (effect.transform.childCount != 0)
                {
                    for (int j = 0; j < effect.transform.childCount; j++)
                    {
                        PSS.Add(effect.transform.GetChild(j).GetComponent<ParticleSystem>());
                    }
                }
                else
                {
                    PSS.Add(effect.GetComponent<ParticleSystem>());
                }
                Effects[eff.name].Add(new Effect(effect.transform, PSS));
                DontDestroyOnLoad(effect);
                effect.SetActive(false);
            }
        }
    }

    public static void _PlayParticleEffect(string name, Vector3 position, Transform parent = null)
    {
        // An unknown name throws KeyNotFoundException from the dictionary lookup. If every pooled
        // copy is already active, nothing plays.
        foreach (Effect eff in Effects[name])
        {
            if (!eff._transform.gameObject.activeSelf)
            {
                eff._transform.gameObject.SetActive(true);
                eff._transform.position = position;
                if (parent != null)
                {
                    eff._transform.parent = parent;
                }

                foreach (ParticleSystem PS in eff._particleSystem)
                {
                    PS.Play();
                }
                // Runs on the stored instance because the method is static. The string form passes
                // the Effect as the coroutine's single argument.
                scriptSelf.StartCoroutine("Disabler", eff);
                break;
            }
        }
    }

    IEnumerator Disabler(Effect e)
    {
        for (; ; )
        {
            // Polled once a second, so a finished effect can stay active for up to about a second.
            // Returning it to this object undoes any parent set while it was playing.
            if (!e._transform.parent.gameObject.activeSelf || !IsPlaying(e._particleSystem))
            {
                e._transform.parent = objectSelf;
                e._transform.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    bool IsPlaying(List<ParticleSystem> PSS)
    {
        foreach (ParticleSystem PS in PSS)
        {
            if (PS.isPlaying)
                return true;
        }
        return false;
    }
    void StopParticleSystems(List<ParticleSystem> PSS)
    {
        foreach (ParticleSystem PS in PSS)
        {
            PS.Stop();
        }
    }
}
