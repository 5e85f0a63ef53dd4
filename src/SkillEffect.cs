/*
 * Plays a skill's visuals in stages from one coroutine: a start effect at a spawn point, an
 * optional projectile that Update moves toward a landing point, then a finish effect, with sounds
 * attached along the way. Show must be called first, because it resolves the spawn point, landing
 * point and root that PlayEffects reads later. Each stage waits on its own delay or until its
 * spawned object is destroyed, and the last step destroys this component's own GameObject.
 */
using UnityEngine;
using System.Collections;

public class SkillEffect : MonoBehaviour
{
	public int id;							// 技能ID，0代表攻击
	public string name;					// 效果名称
	public int type;						// 0为发射类，一个Transform当中的每个子物体都发射，1为单一Bullet类，一个Transform当中只发射一个Bullet
	public string animation;				// 动作名称（动作或者是特效，统一命名，每个动作必须制作一个对应名称的特效，特效当中含有相应的动作或事件）
	public string parentTag;				// 出生点查找用的名称
	public bool startKeepRoot;			// 出生特效是否放置在搜索到的Transform.Position（true），还是根物体（false）。不过，如果是Attach模式，该参数无效
	public bool startAttach;				// 出生特效是否追加到Transform中（如果追加，则不允许改变父物体）
	public float startDelayTime;			// 出生特效延迟时间
	public GameObject startEffect;		// 触发特效
    public bool flyAttach;				// 飞行特效是否追加到Transform中（如果追加，则不允许改变父物体）
	public float flyDelayTime;			// 飞行延迟时间
	public float flySpeed;				// 飞行速度
	public GameObject flyEffect;			// 飞行特效
	public bool finishKeepRoot;			// 达到特效是否放置在搜索到的Transform.Position（true），还是根物体（false）。
	public GameObject finishEffect;		// 达到特效
	public bool shakeScreen;				// 震动开关
	public float shakeDelayTime;			// 震动开始的延迟时间
	public float shakeTime;				// 震动衰减时间
	public Vector3 shakeAmount;			// 震动范围
	private Transform startTag;			// 始发点
	private Vector3 finishPosition;		// 落地点坐标
	private Transform rootReference;		// 根物体指针
	private GameObject flyEffectObject;	// 飞行特效指针
	private bool shaking;					// 是否正在震动

	public void Show(GameObject parent, Vector3 finishPosition, Transform rootReference)
	{
		// 始发点查找
		startTag = Find(parent.transform, parentTag);
		// An empty parentTag or no match under parent falls back to rootReference, so later stages
		// use the root's position and forward.
		if(startTag == null)
			startTag = rootReference;
		// 落地点坐标
		if(finishKeepRoot)
			this.finishPosition = transform.position;
		else
			this.finishPosition = finishPosition;
		// 根物体指针
		this.rootReference = rootReference;
		// On an inactive object the coroutine is not started, so nothing plays and PlayEffects
		// never destroys this object.
		if(gameObject.activeInHierarchy)
			StartCoroutine(PlayEffects());
	}
	
	private IEnumerator PlayEffects()
	{
		// 始动延迟
		if(startDelayTime > 0)
			yield return new WaitForSeconds(startDelayTime);
		// 始发点特效开始
		if(startEffect != null)
		{
			GameObject startEffectObject = Instantiate(startEffect) as GameObject;
			// 始发特效
			if(startAttach)
			{
				startEffectObject.transform.parent = startTag;
				startEffectObject.transform.localPosition = Vector3.zero;
				startEffectObject.transform.localRotation = Quaternion.identity;
			}
			else
			{
				// 如果开启Keep Root开关，则出生特效坐标放置于Attack Root的位置
				if(startKeepRoot)
					startEffectObject.transform.position = transform.position;
				// 否则为Tag的位置（当未查找到Tag时，为Attack Root的位置）
				else
					startEffectObject.transform.position = startTag == null ? transform.position : startTag.position;
				// 朝向
				startEffectObject.transform.forward = startTag.forward;
			}
		}

		// Attacks (id 0) play their sound on the root, and so do skills with no finish effect. A
		// skill with a finish effect plays its sound on that effect instead. A negative id with no
		// finish effect plays no sound.
		if((finishEffect == null && id > 0) || (id == 0))
			AddAudioSource(rootReference.gameObject);
		
		// 飞行延迟
		if(flyDelayTime > 0)
			yield return new WaitForSeconds(flyDelayTime);
		// 飞行特效开始
		if(flyEffect != null)
		{
			// The target is moved to the spawn point's height so the projectile flies level; the
			// finish effect also spawns at this adjusted point.
			finishPosition.y = startTag.position.y;
			flyEffectObject = Instantiate(flyEffect) as GameObject;

			if(flyAttach)
			{
				flyEffectObject.transform.parent = startTag;
				flyEffectObject.transform.localPosition = Vector3.zero;
			}
			else
				flyEffectObject.transform.position = startTag.position;

			// The wait below ends only when the projectile is destroyed, which Update does on
			// arrival; with flySpeed zero or less, Update never moves it.
			flyEffectObject.transform.forward = rootReference.forward;
			// 如果不是固定特效，则一直等待飞行至目的地后
			while(flyEffectObject != null)
				yield return null;
		}

		// 如果移动特效为固定特效
		if(id != 0 && finishEffect != null)
		{
			GameObject finishEffectObject = Instantiate(finishEffect) as GameObject;
			finishEffectObject.transform.position = finishPosition;
			finishEffectObject.transform.forward = rootReference.forward;

			AddAudioSource(finishEffectObject);

			while(finishEffectObject != null)
				yield return null;
		}

		
		Destroy(gameObject);
	}
	
	private void AddAudioSource(GameObject parentObject)
	{
		if(Settings.allowSound)
		{
			AudioClip ac = null;
			// The serialized name field hides the inherited Object.name. Id 12 loads "Skill/12",
			// while a non-positive id uses the name field.
			if(id > 0)
				ac = AssetManager.GetAudio("Skill/" + id);
			else if(!string.IsNullOrEmpty(name))
				ac = AssetManager.GetAudio("Skill/" + name);

			if(ac != null)
			{
				AudioSource source = parentObject.GetComponent<AudioSource>();
				// An existing AudioSource is reused with its own settings; only a newly added one
				// gets the linear 0.1 to 50 rolloff.
				if(source == null)
				{
					source = parentObject.AddComponent<AudioSource>();
					source.rolloffMode = AudioRolloffMode.Linear;
					source.minDistance = 0.1f;
					source.maxDistance = 50f;
					source.playOnAwake = false;
				}

				source.clip = ac;
				source.Play();
			}
		}
	}
	
	void Update()
	{
		if(flyEffectObject != null && flySpeed > 0)
		{
			var step = flySpeed * Time.deltaTime;
			// 移动的方法是朝着目标逼近
			flyEffectObject.transform.position = Vector3.MoveTowards(flyEffectObject.transform.position, finishPosition, step);

			// MoveTowards never overshoots, so exact equality is reached: at flySpeed 20 and a
			// 0.05 s frame each step is 1 unit, and the last step is cut short.
			if(flyEffectObject.transform.position == finishPosition)
				Destroy(flyEffectObject);
		}
	}
	
	// 查找Tag点（递归查找，对于任意级的子物体都可以查找，但是不能根据路径查）
	private Transform Find(Transform parent, string name)
	{
		if(string.IsNullOrEmpty(name))
			return null;
		
		// The search is depth-first in child order and the first matching descendant wins; parent
		// itself is never compared.
		foreach(Transform child in parent)
		{
			if(child.name == name)
				return child;
			else if(child.childCount > 0)
			{
				Transform temp = Find(child, name);
				if(temp != null)
					return temp;
			}
		}
		return null;
	}
    
    /// <summary>
    /// 计算到技能命中时所消耗的延迟时间（用于判断子弹数量）
    /// </summary>
    /// <returns></returns>
    public float CalcDelayTime()
    {
        var delayTime = startDelayTime + flyDelayTime;
        if(flyEffectObject != null)
        {
            // Uses the full path from the spawn point rather than the distance left, and only
            // while a projectile exists: delays of 0.2 and 0.3 s plus 10 units at speed 20 give
            // 1.0 seconds.
            float distance = Vector3.Distance(startTag.transform.position, finishPosition);
            delayTime += distance / flySpeed;
        }
                
        return delayTime;
    }
}
