/*
 * Drives one pooled enemy: PutToMap picks a target (player or castle) and starts a coroutine that
 * every 0.1 s turns it to face the target, walks toward it, or attacks once within horizontal
 * range. Bullets entering its trigger call Hurt, which either plays a hit reaction that steps the
 * body through damage states or, when power reaches the remaining health, kills it. Death spawns a
 * coin, reports to GameManager, and despawns the object two seconds later. The flags hitting,
 * isAttacking, isActive and isAlive are shared between these paths and gate movement and damage,
 * and ResetAll restores them before the object is reused.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Zombie : Charactor
{
	public float attackRange;
	/// <summary>
	/// Cooldown in seconds, added to Time.time after each attack.
	/// </summary>
	public float attakTime;
	public int coinReward;
	public BoneFollower headHitPoint;
	public BoneFollower neckHitPoint;
	
	Transform targetTrans;
	BodyState bodyState;
	Rigidbody2D rigidBody2D;
	Castle castle;
	Player player;
	float nextAttackTime;
	float distance;
	/// <summary>
	/// Count of non-lethal hits taken; 0, 1 and 2 or more map to BreakHand, BreakHandHead and
	/// BreakHandHeadBody.
	/// </summary>
	int hitCount;
	/// <summary>
	/// True from a non-lethal hit until the 0.65 s hit sequence ends; while set, CheckMovement
	/// neither turns, walks nor attacks.
	/// </summary>
	bool hitting;
	/// <summary>
	/// Set by the visibility callbacks; Hurt ignores bullets while false, and a lethal hit clears
	/// it so later bullets do nothing.
	/// </summary>
	bool isActive;
	Sequence hitBulletSequence;
	/// <summary>
	/// Set during a ranged zombie's wind-up and cleared 0.65 s after the attack lands; while set
	/// the zombie does not start walking.
	/// </summary>
	bool isAttacking;
	/// <summary>
	/// Chooses whether DoRealAttack damages the player or the castle.
	/// </summary>
	bool isAttackPlayer = true;
	
	string currentAnimation = "walk_normal";
	
	void Start()
	{
		
		rigidBody2D = GetComponent<Rigidbody2D>();
		// Random.Range with ints excludes the upper bound, so this adds 0.1 to 0.4; a range of 1.5
		// becomes 1.6 to 1.9.
		attackRange = attackRange + Random.Range(1,5)/10.0f;
	}
	
	void OnBecameVisible()
	{
		isActive = true;
	}
	
	void OnBecameInvisible()
	{
		isActive = false;
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Bullet")
		{
			Bullet bullet = col.gameObject.GetComponent<Bullet>();
			Hurt(bullet);
			bullet.DecreasePower();
		}
	}
	
	void OnHitAnimateFinish()
	{
		hitting = false;
	}
	
	/// <summary>
	/// The activeSelf check skips despawning an object that is already inactive.
	/// </summary>
	public void OnHitDieAnimateFinish()
	{
		if (gameObject.activeSelf)
			PoolUtil.Despawn("GamePool", this.myTransform);
	}
	
	public void OnStopMoveOnDeath()
	{
		rigidBody2D.velocity = Vector2.zero;
	}
	
	/// <summary>
	/// Must be called before the zombie acts, since CheckMovement reads targetTrans and
	/// DoRealAttack reads player or castle.
	/// </summary>
	public Zombie PutToMap()
	{
		player = GameManager.Instance.player;
		Level l = null;
		if (PrefManager.IsMakeMoneyMode)
			l = GameContext.Instance.MoneyLevel;
		else
			l = GameContext.Instance.Level;
		if (l.gameMode == GameMode.ProtectCastle)
		{
			isAttackPlayer = false;
			// Random.Range(0,5) returns 0..4, so about one zombie in five targets the player in
			// castle mode.
			if (Random.Range(0,5) == 1)
				isAttackPlayer = true;
			castle = FindObjectOfType<Castle>();
			// Without a castle in the scene, the player is the only possible target.
			if (castle == null)
			{
				isAttackPlayer = true;
				targetTrans = player.transform;
			}
			else
			{
				if (isAttackPlayer)
					targetTrans = player.transform;
				else
				{
					castle = FindObjectOfType<Castle>();
					targetTrans = castle.transform;
				}
			}
		}
		else
		{
			targetTrans = player.transform;
		}
		StartCoroutine(CheckMovement());
		return this;
	}
	
	IEnumerator CheckMovement()
	{
		while(true)
		{
			// Polling every 0.1 s rather than each frame; the yield at the loop's end adds one
			// more frame.
			yield return new WaitForSeconds(0.1f);
			
			if (!hitting && isAlive)
			{
				if (myTransform.position.x > targetTrans.position.x)
				{
					if (!faceLeft)
						skeletonAnimation.skeleton.flipX = true;
					faceLeft = true;
				}
				else
				{
					if (faceLeft)
						skeletonAnimation.skeleton.flipX = false;
					faceLeft = false;
				}
				
				// Only horizontal distance counts; vertical offset never affects range.
				distance = myTransform.position.x - targetTrans.position.x;
				if (distance < 0)
				{
					distance = -distance;
				}
				
				if (distance < attackRange)
				{
					if (Time.time >= nextAttackTime)
					{
						// With attakTime 1.5, an attack at t = 10 blocks the next one until t =
						// 11.5.
						nextAttackTime = Time.time + attakTime;
						Attack();
					}
				}
				else
				{
					if (!isAttacking)
					{
						if (myTransform.position.x > targetTrans.position.x)
						{
							// Animation and velocity are set only when the direction changes, so a
							// walking loop is not restarted on every tick.
							if (moveState != MoveState.MovingLeft)
							{
								moveState = MoveState.MovingLeft;
								
								currentAnimation = GetWalkAnimationByZombieState();
								skeletonAnimation.skeleton.flipX = faceLeft;
								skeletonAnimation.state.SetAnimation(0, currentAnimation, true);
								
								rigidBody2D.velocity = -speed * Vector2.right;
							}
						}
						else
						{
							if (moveState != MoveState.MovingRight)
							{
								moveState = MoveState.MovingRight;
								
								currentAnimation = GetWalkAnimationByZombieState();
								skeletonAnimation.skeleton.flipX = faceLeft;
								skeletonAnimation.state.SetAnimation(0, currentAnimation, true);
								
								rigidBody2D.velocity = speed * Vector2.right;
							}
						}
					}
				}
			}
			
			yield return null;
		}
	}
	
	public void Stop()
	{
		if (moveState != MoveState.Stop)
		{
			moveState = MoveState.Stop;
			
			currentAnimation = GetAttackAnimationByZombieState();
			skeletonAnimation.state.SetAnimation(0, currentAnimation, true);
			
			rigidBody2D.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Stops the zombie and plays the attack once; ranged zombies wait 0.6 s and hold isAttacking
	/// so CheckMovement does not walk them away during the wind-up.
	/// </summary>
	public void Attack()
	{
		moveState = MoveState.Stop;
		rigidBody2D.velocity = Vector3.zero;
		
		skeletonAnimation.skeleton.flipX = faceLeft;
		currentAnimation = GetAttackAnimationByZombieState();
		skeletonAnimation.state.SetAnimation(0, currentAnimation, false);
		
		float delay = 0;
		isAttacking = false;
		if (IsFarAttackZombie())
		{
			isAttacking = true;
			delay = 0.6f;
		}
		if (delay == 0)
		{
			DoRealAttack();
		}
		else
		{
			DOTween.Sequence()
				.AppendInterval(delay)
				.AppendCallback(()=>{
					DoRealAttack();
				});	
		}
	}
	
	bool IsFarAttackZombie()
	{
		// Ranged type is decided only by the object's name containing this substring.
		return myTransform.name.Contains("e5");
	}
	
	void DoRealAttack()
	{
		// A ranged attack is dropped if the zombie was hit during its wind-up.
		if (IsFarAttackZombie() && hitting)
		{
			return;
		}
		
		if (isAttackPlayer)
		{
			player.Hurt(this);
		}
		else
		{
			castle.Hurt(this);
		}
		// isAttacking is cleared 0.65 s later; for melee zombies it was already false.
		Invoke("AttackFinish", 0.65f);
	}
	
	void AttackFinish()
	{
		isAttacking = false;
	}
	
	public void Hurt(Bullet bullet)
	{
		// Hits register only while the zombie is visible and still active.
		if ((!hitting || isAlive) && isActive)
		{
			Vector3 explosionPosition = new Vector3(myTransform.position.x, bullet.transform.position.y, 0);
			Explosion explosion = PoolUtil.Spawn<Explosion>("GamePool", "Explosion", explosionPosition);
			explosion.Explode(true);
			
			hitting = true;
			isAttacking = false;
			moveState = MoveState.Stop;
			// Bonus is a percentage: a 20-power bullet with CurrentItemPower 50 deals 20 + 10 =
			// 30.
			float power = bullet.Power + (bullet.Power * player.CurrentItemPower/100.0f);
			// Equal damage kills: currentHp 30 and power 30 takes the death branch.
			if (power < currentHp)
			{
				// This weapon pushes the zombie back at 0.5 units per second, away from the way it
				// faces.
				if (bullet.Weapon.name == "GF-X0")
				{	
					float speed = 0.5f;
					if (faceLeft)
						rigidBody2D.velocity = speed * Vector2.right;
					else
						rigidBody2D.velocity = -speed * Vector2.right;
				}
				else
				{
					rigidBody2D.velocity = Vector2.zero;
				}
				
				// Advances bodyState and hitCount, so it must run before the walk animation is
				// chosen for the new state.
				currentAnimation = GetHitAnimationByBodyState(power);
				skeletonAnimation.state.SetAnimation(1, currentAnimation, false);
				
				currentAnimation = GetWalkAnimationByZombieState();
				// Walking resumes on track 0 after the track 1 hit animation's delay.
				skeletonAnimation.state.AddAnimation(0, currentAnimation, true, skeletonAnimation.state.GetCurrent(1).delay);
				
				if (hitBulletSequence != null && hitBulletSequence.IsActive())
				{
					// Killing the previous timer stops an earlier hit from clearing hitting too
					// soon.
					hitBulletSequence.Kill();
				}
				hitBulletSequence = DOTween.Sequence().AppendInterval(0.65f).AppendCallback(()=>{
						OnHitAnimateFinish();
					});
			}
			else
			{
				isActive = false;
				rigidBody2D.velocity = Vector2.zero;
				// Uses the player's current weapon's death type, and spawns debris as a side
				// effect.
				currentAnimation = GetDeathAnimationByWeapon(player.Weapon);
				skeletonAnimation.loop = false;
				skeletonAnimation.state.SetAnimation(0, currentAnimation, false);
				Death(bullet);
			}
			
			// Health drops in both branches, after the lethal check used its old value.
			currentHp -= power;
		}
	}
	
	public void Death(Bullet bullet)
	{
		Vector3 explosionPosition = new Vector3(myTransform.position.x, bullet.transform.position.y, 0);
		
		CoinSwing coinSwing = PoolUtil.Spawn<CoinSwing>("GamePool", "CoinSwing", explosionPosition);
		coinSwing.Swing(explosionPosition);
		
		StopCoroutine(CheckMovement());
		isAlive = false;
		GameManager.Instance.OnZombieKilled(this);
		
		// Disabling the collider stops further bullet triggers on the corpse.
		GetComponent<Collider2D>().enabled = false;
        
		// Other weapons leave the corpse still; FL-X3 and GF-X0 slide it for 0.5 s before
		// OnStopMoveOnDeath zeroes velocity.
		float speed = 0;
		if (bullet.Weapon.name == "FL-X3")
		{	
			speed = 1;
			Invoke("OnStopMoveOnDeath", 0.5f);
		}
		else if (bullet.Weapon.name == "GF-X0")
		{	
			speed = 0.5f;
			Invoke("OnStopMoveOnDeath", 0.5f);
		}
		
		if (faceLeft)
			rigidBody2D.velocity = speed * Vector2.right;
		else
			rigidBody2D.velocity = -speed * Vector2.right;
		
		// Returns the object to the pool two seconds after death.
		Invoke("OnHitDieAnimateFinish", 2);
	}
	
	void BreakHead()
	{
		// Lethal hits do not raise hitCount, so this reflects how many non-lethal hits came
		// before.
		if (hitCount == 0 || (hitCount == 1 && bodyState == BodyState.BreakHand))
		{
			PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(faceLeft);
			PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(!faceLeft);
		}
		else
		{
			PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(faceLeft);
			PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
		}
	}
	
	string GetWalkAnimationByZombieState()
	{
		// Any state outside the switch keeps the normal animation.
		string animation = "walk_normal";
		switch (bodyState)
		{
		case BodyState.Normal:
			animation = "walk_normal";
			break;
		case BodyState.BreakHand:
			animation = "walk_break_hand";
			break;
			
		case BodyState.BreakHandHead:
			animation = "walk_break_hand_head";
			break;
			
		case BodyState.BreakHandHeadBody:
			animation = "walk_break_hand_head_body";
			break;
		}
		return animation;
	}
	
	string GetAttackAnimationByZombieState()
	{
		string animation = "attack_normal";
		switch (bodyState)
		{
		case BodyState.Normal:
			animation = "attack_normal";
			break;
		case BodyState.BreakHand:
			animation = "attack_break_hand";
			break;
			
		case BodyState.BreakHandHead:
			animation = "attack_break_hand_head";
			break;
			
		case BodyState.BreakHandHeadBody:
			animation = "attack_break_hand_head_body";
			break;
		}
		return animation;
	}
	
	string GetDeathAnimationByWeapon(Weapon gun)
	{
		string animation = "death_break_body";
		switch (gun.deathType)
		{
		case WeaponDeathType.DeathBreakBody:
			animation = "death_break_body";
			BreakHead();
			break;
			
		case WeaponDeathType.DeathBreakHandHead:
			animation = "death_break_hand_head";
			BreakHead();
			break;
			
		case WeaponDeathType.DeathBreakHandHeadBody:
			animation = "death_break_hand_head_body";
			BreakHead();
			break;
			
		case WeaponDeathType.DeathNoBody:
			animation = "death_no_body";
			BreakHead();
			break;
			
		case WeaponDeathType.DeathNoHead:
			// States other than Normal use the fully broken variant.
			if (bodyState == BodyState.Normal)
				animation = "death_no_head";
			else
				animation = "death_no_head_break_hand_head_body";
			BreakHead();
			break;
			
		case WeaponDeathType.DeathOverAir:
			if (bodyState == BodyState.Normal)
			{
				animation = "death_over_air";
				PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
				PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
			}
			else
			{
				animation = "death_over_air_break_hand_head_body";
				PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(faceLeft);
				PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
			}
			break;
			
		case WeaponDeathType.DeathOverAirHandHeadBody:
			{
				animation = "death_over_air_break_hand_head_body";
				// With no prior hits, eye and hand pieces fly; otherwise two generic pieces.
				if (hitCount == 0)
				{
					PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(faceLeft);
					PoolUtil.Spawn<AutoRelease>("GamePool", "BeatHand", neckHitPoint.transform.position).Break(faceLeft);
				}
				else
				{
					PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
					PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
				}
			}
			break;
			
		case WeaponDeathType.DeathThroughBody:
			if (bodyState == BodyState.Normal)
				animation = "death_through_body";
			else
				animation = "death_through_body_break_hand_head_body";
			PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
			break;
			
		case WeaponDeathType.DeathCutBody:
			if (bodyState == BodyState.Normal)
				animation = "death_cut_body";
			else
				animation = "death_cut_body_break_hand_head_body";
			PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
			PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(!faceLeft);
			break;
		}
		return animation;
	}
	
	string GetHitAnimationByBodyState(float power)
	{
		if (hitCount == 0)
		{
			bodyState = BodyState.BreakHand;
		}
		else if (hitCount == 1)
		{
			bodyState = BodyState.BreakHandHead;
		}
		else
		{
			bodyState = BodyState.BreakHandHeadBody;
		}
		hitCount++;
		
		string animation = "hit_break_hand_head";
		// Integer truncation of max hp over power: hp 100 and power 30 gives r = 3, a one-in-three
		// chance of debris; power at or above hp gives r = 1, so debris always spawns.
		int r = (int)(hp/power);
		if (r < 1)
		{
			r = 1;
		}
		switch (bodyState)
		{
			
		case BodyState.BreakHand:
			animation = "hit_break_hand";
			if (Random.Range(0, r) == 0)
				PoolUtil.Spawn<AutoRelease>("GamePool", "BeatHand", neckHitPoint.transform.position).Break(faceLeft);
			break;
			
		case BodyState.BreakHandHead:
			animation = "hit_break_hand_head";
			if (Random.Range(0, r) == 0)
				PoolUtil.Spawn<AutoRelease>("GamePool", "BeatEye", neckHitPoint.transform.position).Break(faceLeft);
			break;
			
		case BodyState.BreakHandHeadBody:
			animation = "hit_break_hand_head_body";	
			if (Random.Range(0, r) == 0)
				PoolUtil.Spawn<AutoRelease>("GamePool", "Beat", neckHitPoint.transform.position).Break(faceLeft);
			break;
		}
		return animation;
	}
	
	/// <summary>
	/// Fixed coin value per zombie type; unlisted types fall back to 100.
	/// </summary>
	public static int ZombieReward(ZombieType type)
	{
		switch (type)
		{
		case ZombieType.Zombie1:
			return 100;
			
		case ZombieType.Zombie2:
			return 150;
			
		case ZombieType.Zombie3:
			return 200;
			
		case ZombieType.Zombie4:
			return 250;
			
		case ZombieType.Zombie5:
			return 600;
		}
		
		return 100;
	}
	
	/// <summary>
	/// Restores state for reuse from the pool; isActive stays false until the zombie becomes
	/// visible again, and health refills to hp.
	/// </summary>
	public override void ResetAll()
	{
		faceLeft = false;
		isAttackPlayer = true;
		hitCount = 0;
		
		bodyState = BodyState.Normal;
		GetComponent<Collider2D>().enabled = true;
		
		currentAnimation = "walk_normal";
		skeletonAnimation.Reset();
		skeletonAnimation.state.SetAnimation(0, currentAnimation, true);
		
		hitting = false;
		isAlive = true;
		
		nextAttackTime = 0;
		currentHp = hp;
		
		isActive = false;
	}
}
