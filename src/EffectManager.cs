/*
 * Builds 15 pooled instances of each effect prefab at Start and hands out the first free one on
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, not Awake, so it is null until this component's Start has run.
    /// </summary>
    public static EffectManager Instance { get; set; }

    [SerializeField]
    private GameObject[] effectPrefabs;

    private Transform _transform;


    [SerializeField]
    private Dictionary<EffectType, List<EffectAbstract>> effectList = new Dictionary<EffectType, List<EffectAbstract>>();

    private void Start()
    {
        Instance = this;
        _transform = transform;
        Init();
    }

    /// <summary>
    /// Scans the pool in order and returns the first effect whose IsActive is false. It returns
    /// null when all 15 are busy, so callers must check, and a type that was never pooled throws
    /// KeyNotFoundException.
    /// </summary>
    public EffectAbstract GetEffect(EffectType type){
        List<EffectAbstract> effects = effectList[type];
        for (int i = 0; i < effects.Count; i++)
        {
            if(!effects[i].IsActive()){
                return effects[i];
            }
        }
        return null;
    }

    private void Init(){
        // thuc hien gan cho moi hat 1 mang
        InstantiateEffect(EffectType.Explode);
        InstantiateEffect(EffectType.ExplodeFirework);		
        InstantiateEffect(EffectType.StarPopUp);
	}

	private void InstantiateEffect (EffectType type)
	{
		List<EffectAbstract> effects = new List<EffectAbstract>();
		for (int i = 0; i < 15; i++) {
			// The prefab is picked by the enum's integer value, so effectPrefabs must follow
			// EffectType's order.
			GameObject go = Instantiate(effectPrefabs[(int)type], _transform);
			var effectAbstract = go.GetComponent<EffectAbstract>();
			effects.Add(effectAbstract);
			// Starts inactive so the base IsActive reports it free.
			go.active = false;
		}

		// Dictionary.Add throws on a repeated key, so each type can be pooled only once.
		effectList.Add(type, effects);
	}
}
